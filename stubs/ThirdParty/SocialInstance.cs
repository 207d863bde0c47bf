// Stands in for the game's sign-in/achievements service: nobody is signed in, so each request is only reported.
using UnityEngine;

namespace MyTPS
{
    public class SocialInstance : MonoBehaviour
    {
        public static SocialInstance Instance;

        /// <summary>Achievement id for a delivered cargo job.</summary>
        public string _achievement_cargo_mission_performed = "achievement_cargo_mission_performed";

        void Awake() { Instance = this; }

        public void ShowAchievements() { Engine.Log("Social: show achievements requested; not signed in"); }

        public void ShowLeaderboards() { Engine.Log("Social: show leaderboards requested; not signed in"); }

        public void UnlockAchievement(string id) { Engine.Log("Social: unlock achievement " + id + " requested; not signed in"); }

        public void ReportScore(string leaderboardId, long score)
        {
            Engine.Log("Social: report score " + score + " to " + leaderboardId + " requested; not signed in");
        }
    }
}
