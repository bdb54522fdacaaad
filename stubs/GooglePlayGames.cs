// Plain stand-in for the Google Play Games sign-in and games service: no server is reached. The
// local player is signed in, unlocked achievements and posted scores are kept in memory, and the
// achievements and leaderboards screens are printed.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>
        /// Every achievement reported complete, repeats included; the unlocked ones are these ids.
        /// </summary>
        public readonly List<string> achievementReports = new List<string>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        bool signedIn;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        /// <summary>
        /// Makes this platform the one Social's calls go to.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated
        {
            get { return signedIn; }
        }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Debug.Log("Play Games: signed in");
            callback(true);
        }

        public void SignOut()
        {
            signedIn = false;
        }

        /// <summary>
        /// Progress of 100 unlocks the achievement.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn && progress >= 100)
            {
                if (!achievementReports.Contains(achievementID))
                {
                    Debug.Log("Play Games: achievement unlocked " + achievementID);
                }
                achievementReports.Add(achievementID);
            }
            callback(signedIn);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn)
            {
                scores[board] = score;
            }
            callback(signedIn);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(achievementReports.Distinct().Select(id => (IAchievement)new Achievement(id)).ToArray());
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Play Games achievements: " + string.Join(", ", achievementReports.Distinct()));
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Play Games leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
        }

        class Achievement : IAchievement
        {
            public Achievement(string id)
            {
                this.id = id;
            }

            public string id { get; }

            public bool completed
            {
                get { return true; }
            }
        }
    }
}
