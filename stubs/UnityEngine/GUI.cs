// Stand-in for UnityEngine's immediate-mode GUI; OnGUI is never called here, since nothing is drawn.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }
}
