using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Wanted level (0 to 5 stars) and the count of police units CreateAI has out. Sits on the
    /// GameManager object, which calls Init from its Awake.
    /// </summary>
    public class PoliceManager : MonoBehaviour
    {
        public static PoliceManager inst;
        public int stars;
        public bool canStars = true; // false while a mission holds the stars a kill would bring
        public int curPolice; // police, SWAT and soldiers on the street or in their cars
        public int curPoliceCars;
        public float quietTime = 30f; // seconds without a new crime before one star drops
        float quiet;

        public void Init()
        {
            inst = this;
            stars = 0;
            ShowStars();
        }

        void Update()
        {
            if (stars == 0)
                return;
            quiet += Time.deltaTime;
            if (quiet >= quietTime)
                MinusStar(1, true);
        }

        public void PlusStar(int n)
        {
            stars += n;
            if (stars > 5)
                stars = 5;
            quiet = 0;
            ShowStars();
            AudioManager.inst.SirenSound(true);
            Radio();
        }

        /// <summary>
        /// Drops n stars, not below 0; radio plays the police radio (a star lost, not all cleared).
        /// </summary>
        public void MinusStar(int n, bool radio)
        {
            stars -= n;
            if (stars < 0)
                stars = 0;
            quiet = 0;
            ShowStars();
            if (stars == 0)
                AudioManager.inst.SirenSound(false);
            if (radio)
                Radio();
        }

        // One star icon a level: the first `stars` children of GameManager.Stars are shown.
        void ShowStars()
        {
            Transform t = GameManager.instance.Stars.transform;
            for (int i = 0; i < t.childCount; i++)
                t.GetChild(i).gameObject.SetActive(i < stars);
        }

        void Radio()
        {
            if (AudioManager.inst.policeRadio.Length > 0)
                AudioManager.inst.PoliceTalk(Random.Range(0, AudioManager.inst.policeRadio.Length));
        }
    }
}
