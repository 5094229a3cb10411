// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) and the namespaces the scripts import
// without using a member (UnityEngine.EventSystems, UnityEngine.Analytics).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

// A namespace with no type is not seen by the callers' compiler: each holds one empty marker.
namespace UnityEngine.EventSystems { internal static class Marker { } }
namespace UnityEngine.Analytics { internal static class Marker { } }
