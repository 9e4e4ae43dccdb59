// Stand-in for Unity's UI and event classes (namespaces UnityEngine.UI and UnityEngine.Events),
// written from what src/ calls of them: values only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    // Kept within 0..1, as a default slider is.
    public class Slider : Behaviour
    {
        float stored;
        public float value { get { return stored; } set { stored = Mathf.Clamp01(value); } }
    }
}
