// Stands in for the game's ad service: there is no ad network here, so there is never a video and every ad closes at once, unpaid.
using UnityEngine;

namespace MyTPS
{
    /// <summary>Ad placements.</summary>
    public enum Location
    {
        Death,
        MainMenu
    }

    public class AdsManager : MonoBehaviour
    {
        public static AdsManager Instance;

        void Awake() { Instance = this; }

        /// <summary>Whether a rewarded video can be shown: never, with no ad network.</summary>
        public bool CheckVideo() { return false; }

        /// <summary>Interstitial at a placement: closes at once, and a closed ad resumes the game.</summary>
        public void ShowAds(Location location)
        {
            Engine.Log("Ads: interstitial at " + location + " requested; no ad network, closed");
            Time.timeScale = 1f;
        }

        /// <summary>Rewarded video: none is available, so it closes at once with no reward.</summary>
        public void ShowAdsReward()
        {
            Engine.Log("Ads: rewarded video requested; no video, closed without reward");
            Time.timeScale = 1f;
        }
    }
}
