// Stand-in for the Unity engine: UI (canvas, events, text, images, buttons, toggles); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed partial class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    // The listeners sit in a plain list, so a cloned object keeps them, as the engine keeps
    // persistent listeners.
    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.RemoveAll(c => c == call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (UnityAction c in calls.ToList()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.RemoveAll(c => c == call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToList()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : MonoBehaviour
    {
        private static EventSystem currentSystem;
        // The one last set, else the first enabled one in the open scenes.
        public static EventSystem current
        {
            get
            {
                if (!currentSystem || !currentSystem.isActiveAndEnabled)
                    currentSystem = StandIn.Found<EventSystem>(false).FirstOrDefault(e => e.enabled);
                return currentSystem;
            }
            set { currentSystem = value; }
        }
    }
}

namespace UnityEngine.UI
{
    public partial class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public partial class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public partial class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public partial class Selectable : MonoBehaviour
    {
    }

    public partial class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public partial class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // A change of value tells the listeners.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // This stub has no toggle group and no graphic, so turning one toggle on never
                // turns another off and nothing is redrawn, unlike Unity's Toggle in a
                // ToggleGroup.
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
