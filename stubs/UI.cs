// A plain stand-in for Unity's engine: the UI components that src/ uses, with no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Nothing here turns pointer clicks into onClick calls, as Unity's event system does.
    /// </summary>
    public class Button : Component
    {
        public bool interactable = true;
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}
