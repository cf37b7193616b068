// Part of the stand-in for the Unity engine: the immediate-mode GUI (there is no screen here).
namespace UnityEngine
{
    public class GUI
    {
        public static void Label(Rect position, string text)
        {
            // No screen: nothing is drawn.
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            // No screen: nothing is drawn.
        }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft = 0
    }
}
