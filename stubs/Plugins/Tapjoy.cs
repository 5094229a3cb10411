// Stand-in for the Tapjoy analytics plug-in (TapjoyUnity.Tapjoy.TrackEvent): records each tracked event.
// Tests: record Tapjoy.Tracked, cleared by Tapjoy.Reset().
using System.Collections.Generic;

namespace TapjoyUnity
{
    public class TrackedEvent
    {
        public string Category, Name, Parameter1, Parameter2;
        public long Value;
        public override string ToString() { return string.Join(" | ", Category, Name, Parameter1, Parameter2, Value); }
    }

    public static class Tapjoy
    {
        /// <summary>Test record: the events tracked since the last Reset, oldest first.</summary>
        public static readonly List<TrackedEvent> Tracked = new List<TrackedEvent>();
        /// <summary>Test control: clears the record.</summary>
        public static void Reset() { Tracked.Clear(); }

        public static void TrackEvent(string name) { TrackEvent(null, name, null, null, 0); }
        public static void TrackEvent(string name, long value) { TrackEvent(null, name, null, null, value); }
        public static void TrackEvent(string category, string name, string parameter1) { TrackEvent(category, name, parameter1, null, 0); }
        public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
        {
            Tracked.Add(new TrackedEvent { Category = category, Name = name, Parameter1 = parameter1, Parameter2 = parameter2, Value = value });
        }
    }
}
