// Stand-in for UnityEngine.UI: the widgets the scripts use, as plain holders of their state.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        internal override Component Clone()
        {
            var copy = (Button)base.Clone();
            copy.onClick = (ButtonClickedEvent)onClick.Copy();
            return copy;
        }
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }

    public class Dropdown : Behaviour
    {
        public int value { get; set; }
    }

    public class CanvasScaler : Behaviour
    {
        /// <summary>
        /// This stub defaults to 720 by 1280, while Unity's CanvasScaler defaults to 800 by 600.
        /// </summary>
        public Vector2 referenceResolution { get; set; } = new Vector2(720, 1280);
    }
}
