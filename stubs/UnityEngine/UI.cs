// Plain stand-in for the Unity engine, not the engine: the UI components and events the game's
// scripts use. Nothing is drawn; the host reads the texts and presses the buttons.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// Setting isOn to a new value raises onValueChanged.
    /// </summary>
    public class Toggle : Behaviour
    {
        bool on;
        public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
