// Stand-in of the Unity engine for this project: events and the UI components the scripts use.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }

        /// <summary>A UI field's setter: stores a new value and invokes the listeners, an unchanged one does nothing.</summary>
        internal void Set(ref T0 field, T0 value)
        {
            if (!EqualityComparer<T0>.Default.Equals(field, value))
            {
                field = value;
                Invoke(value);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite overrideSprite;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>Setting value to a new one invokes onValueChanged.</summary>
    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
        }

        public class OptionDataList
        {
            public List<OptionData> options = new List<OptionData>();
        }

        int selected;

        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => selected;
            // No clamp to the option count here, while Unity's Dropdown keeps the value within the
            // range of its options.
            set => onValueChanged.Set(ref selected, value);
        }

        public void ClearOptions() => options.Clear();
    }

    /// <summary>Setting isOn to a new value invokes onValueChanged.</summary>
    public class Toggle : MonoBehaviour
    {
        bool on;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set => onValueChanged.Set(ref on, value);
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public class BaseEventData
    {
    }

    public enum EventTriggerType { PointerEnter, PointerExit }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}
