// Stand-in for Unity's events and UI (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems): plain state, no drawing.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveListener(UnityAction a) { listeners.Remove(a); }
        public void RemoveAllListeners() { listeners.Clear(); }
        // Over a snapshot, so a listener may remove itself.
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
        internal override UnityEventBase Copy() { UnityEvent e = (UnityEvent)MemberwiseClone(); e.listeners = new List<UnityAction>(listeners); return e; }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Empty in this stub, unlike Unity's EventSystem, which dispatches input to UI.
    /// </summary>
    public class EventSystem : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        /// <summary>
        /// Starts black in this stub, unlike Unity's Text, which defaults to white.
        /// </summary>
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
