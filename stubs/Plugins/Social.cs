// Stand-in for Unity's social platform (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser), with
// only the members the game calls: the local user signs in, and achievements, scores and the
// achievements screen answer success. Callbacks run at once, on the caller's (main) thread.
// Tests: Social.Reset() (signed out, records cleared); records Social.Progress, Social.Scores,
// Social.AchievementsUIShown.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        static LocalUser user = new LocalUser();

        /// <summary>Test record: achievement progress reported (id, percent), oldest first.</summary>
        public static readonly List<KeyValuePair<string, double>> Progress = new List<KeyValuePair<string, double>>();
        /// <summary>Test record: scores reported (board id, score), oldest first.</summary>
        public static readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();
        /// <summary>Test record: how many times the achievements screen was opened.</summary>
        public static int AchievementsUIShown;
        /// <summary>Test control: the local user signed out, records cleared.</summary>
        public static void Reset() { user = new LocalUser(); Progress.Clear(); Scores.Clear(); AchievementsUIShown = 0; }

        public static ILocalUser localUser { get { return user; } }
        internal static void SignOut() { user.authenticated = false; }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Progress.Add(new KeyValuePair<string, double>(achievementID, progress));
            callback?.Invoke(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores.Add(new KeyValuePair<string, long>(board, score));
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI() { AchievementsUIShown++; }
    }
}
