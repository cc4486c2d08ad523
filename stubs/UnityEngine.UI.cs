// Stand-in for Unity's UI, events and scene manager (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement): only the members that the scripts call.

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public override string ToString() => "Text \"" + text + "\"";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public override string ToString() => "Image " + (sprite == null ? "none" : sprite.name);
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public Image image => GetComponent<Image>();
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Any float is kept here, unlike Unity's Slider, which clamps the value to its minimum and
        /// maximum (0 to 1 by default).
        /// </summary>
        public float value;
        public override string ToString() => "Slider " + value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
    }
}
