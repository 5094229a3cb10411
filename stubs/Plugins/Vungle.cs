// Stand-in for the Vungle plug-in (global Vungle class and AdFinishedEventArgs), with only the
// members the game calls. init and loadAd load the placements, playAd plays an ad to its end
// (completed view) and the placement loads its next ad; every event is raised on the next host frame.
// Tests: Vungle.Available (false: no placement has an ad), Vungle.Reset(); record Vungle.Played.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool WasCallToActionClicked;
    public bool IsCompletedView;
}

public static class Vungle
{
    static readonly HashSet<string> loaded = new HashSet<string>();

    /// <summary>Test control: whether the network has ads to fill the placements (true by default).</summary>
    public static bool Available = true;
    /// <summary>Test record: placement ids played since the last Reset.</summary>
    public static readonly List<string> Played = new List<string>();
    /// <summary>Test control: nothing loaded, no handlers, Available true, records cleared.</summary>
    public static void Reset()
    {
        loaded.Clear(); Played.Clear(); Available = true;
        onAdStartedEvent = null; onAdFinishedEvent = null; adPlayableEvent = null; onLogEvent = null; onInitializeEvent = null;
    }

    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onLogEvent;
    public static event Action onInitializeEvent;

    public static void init(string appId, string[] placements)
    {
        Host.After(0f, () =>
        {
            onInitializeEvent?.Invoke();
            foreach (string p in placements) Load(p);
        });
    }

    public static void loadAd(string placementId) { Host.After(0f, () => Load(placementId)); }

    static void Load(string placementId)
    {
        if (!Available || loaded.Contains(placementId)) return;
        loaded.Add(placementId);
        adPlayableEvent?.Invoke(placementId, true);
    }

    public static bool isAdvertAvailable(string placementId) { return Available && loaded.Contains(placementId); }

    public static void playAd(string placementId)
    {
        if (!isAdvertAvailable(placementId)) { onLogEvent?.Invoke("no ad for " + placementId); return; }
        loaded.Remove(placementId);
        Played.Add(placementId);
        Host.After(0f, () =>
        {
            adPlayableEvent?.Invoke(placementId, false);
            onAdStartedEvent?.Invoke(placementId);
            onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = true });
            Load(placementId);
        });
    }

    public static void onPause() { }
    public static void onResume() { }
}
