/*
 * Hides its GameObject once lifetime seconds of scaled time have passed since it was enabled;
 * disabling stops the countdown and resets it, so every re-enable waits the full lifetime again.
 */
using System.Collections;
using UnityEngine;

namespace MyTPS
{
    // Used for dialog menu buttons to disappear
    public class Deactivating : MonoBehaviour
    {
        public float lifetime;
        private float time;

        void OnEnable()
        {
            StartCoroutine(Deact());
        }

        IEnumerator Deact()
        {
            while (time < lifetime)
            {
                time += Time.deltaTime;
                yield return null;
            }
            gameObject.SetActive(false);
        }

        void OnDisable()
        {
            StopAllCoroutines();
            time = 0f;
        }
    }
}
