// Stand-in of the Unity engine's UI (not Unity itself): buttons, texts and images. The host's click
// calls a button's onClick; look prints texts, images' sprite sizes and buttons that can't be clicked.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            internal void Invoke()
            {
                foreach (var call in listeners.ToArray()) call();
            }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        public Image image => GetComponent<Image>();

        internal override string Show() => interactable ? null : "not interactable";

        /// <summary>A copied button starts with its own, empty onClick.</summary>
        internal override Component Copy()
        {
            var copy = (Button)base.Copy();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }

    public class Text : Behaviour
    {
        public string text;

        internal override string Show() => $"text \"{text}\"";
    }

    public class Image : Behaviour
    {
        public enum Type
        {
            Simple,
        }

        public Sprite sprite;
        public Type type;

        internal override string Show() => sprite ? $"sprite {sprite.rect.width}x{sprite.rect.height}" : null;
    }

    public class ContentSizeFitter : Behaviour
    {
        public enum FitMode
        {
            PreferredSize,
        }

        public FitMode horizontalFit, verticalFit;
    }
}
