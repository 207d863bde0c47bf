using System.Collections;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// On the player: a hit flashes the blood overlay, which fades out over fadeTime.
    /// </summary>
    public class BloodScreen : MonoBehaviour
    {
        public CanvasGroup overlay;
        public float fadeTime = 0.6f;
        IEnumerator fade;

        public void Blood()
        {
            if (fade != null)
            {
                StopCoroutine(fade);
            }
            fade = Fade();
            StartCoroutine(fade);
        }

        IEnumerator Fade()
        {
            for (float a = 1; a > 0; a -= Time.deltaTime / fadeTime)
            {
                overlay.alpha = a;
                yield return null;
            }
            overlay.alpha = 0;
        }
    }
}
