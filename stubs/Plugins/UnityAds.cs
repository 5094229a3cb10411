// Stand-in for Unity Ads (UnityEngine.Advertisements): Advertisement, ShowOptions, ShowResult, with
// only the members the game calls. A show plays the ad to its end (Finished); while not initialised
// it fails (Failed), as the real service does. The result callback runs on the next host frame.
// Tests: Advertisement.SetInitialized(bool), Advertisement.Reset(); record Advertisement.Shown.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        /// <summary>Test record: placement ids of the shows asked for, with their results, since the last Reset.</summary>
        public static readonly List<KeyValuePair<string, ShowResult>> Shown = new List<KeyValuePair<string, ShowResult>>();
        /// <summary>Test control: initialised or not, as if Initialize had (or had not) been called.</summary>
        public static void SetInitialized(bool value) { initialized = value; }
        /// <summary>Test control: not initialised, records cleared.</summary>
        public static void Reset() { initialized = false; Shown.Clear(); }

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
            Shown.Add(new KeyValuePair<string, ShowResult>(placementId, result));
            Host.After(0f, () => options?.resultCallback?.Invoke(result));
        }
    }
}
