// Stand-in for the Audio Toolkit's AudioController (global namespace): nothing is heard; it keeps
// what was played, the music playing (and whether it is paused), and the category volumes, in
// static state that the host and tests read. Audio items are made on first use, with one sub-item.
using System.Collections.Generic;
using UnityEngine;

public class AudioSubItem
{
    public AudioClip Clip;
    public float ClipStartTime;
}

public class AudioItem
{
    public string Name;
    public AudioSubItem[] subItems = { new AudioSubItem() };
}

public static class AudioController
{
    /// <summary>Every id played with Play or PlayMusic, in order.</summary>
    public static readonly List<string> Played = new List<string>();
    /// <summary>The music playing (null when stopped) and whether it is paused.</summary>
    public static string Music;
    public static bool MusicPaused;
    public static readonly Dictionary<string, float> CategoryVolumes = new Dictionary<string, float>();
    static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();

    public static void Reset() { Played.Clear(); Music = null; MusicPaused = false; CategoryVolumes.Clear(); items.Clear(); }

    public static void Play(string audioID) { Played.Add(audioID); }
    public static void PlayMusic(string audioID) { Played.Add(audioID); Music = audioID; MusicPaused = false; }
    public static void StopMusic() { Music = null; MusicPaused = false; }
    public static void PauseMusic() { PauseMusic(0f); }
    public static void PauseMusic(float fadeOut) { if (Music != null) MusicPaused = true; }
    public static void UnpauseMusic() { UnpauseMusic(0f); }
    public static void UnpauseMusic(float fadeIn) { MusicPaused = false; }
    public static void Stop(string audioID) { Stop(audioID, 0f); }
    public static void Stop(string audioID, float fadeOut) { if (Music == audioID) StopMusic(); }
    /// <summary>True for the music playing and not paused (sound effects are not kept playing).</summary>
    public static bool IsPlaying(string audioID) { return Music == audioID && !MusicPaused; }
    public static void SetCategoryVolume(string name, float volume) { CategoryVolumes[name] = volume; }
    public static AudioItem GetAudioItem(string audioID)
    {
        if (!items.TryGetValue(audioID, out AudioItem item)) items[audioID] = item = new AudioItem { Name = audioID };
        return item;
    }
}
