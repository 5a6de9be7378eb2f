// Stand-in for the Unity engine (not Unity's code): the immediate-mode GUI, in GUI coordinates
// from the top-left. Nothing is drawn: what would be drawn is kept as text for Engine.ScreenText.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Font : Object { }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public int fontSize;
        public Font font;
        public GUIStyleState normal = new GUIStyleState();

        public static GUIStyle none => new GUIStyle();
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = Color.white;
        public Rect pixelInset;
    }

    public static class GUI
    {
        private static readonly Stack<Vector2> groups = new Stack<Vector2>();
        private static Vector2 offset;
        private static bool tapUsed;
        internal static readonly List<string> drawn = new List<string>();

        public static GUISkin skin = new GUISkin();

        internal static void BeginFrame()
        {
            drawn.Clear();
            groups.Clear();
            offset = Vector2.zero;
            tapUsed = false;
        }

        public static void BeginGroup(Rect position)
        {
            groups.Push(offset);
            offset = offset + new Vector2(position.x, position.y);
        }

        public static void EndGroup() => offset = groups.Count > 0 ? groups.Pop() : Vector2.zero;

        private static Rect OnScreen(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);

        private static bool Touched(Rect r, bool ended)
        {
            // Only the first touch is read, and the mouse never counts; Unity's GUI buttons also
            // answer mouse clicks.
            if (Input.touchCount == 0 || (Input.GetTouch(0).phase == TouchPhase.Ended) != ended)
                return false;
            Vector2 p = Input.GetTouch(0).position;
            return OnScreen(r).Contains(new Vector2(p.x, Screen.height - p.y));
        }

        // True in the frame a touch ends inside it; the first button that takes a tap uses it up.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            if (tapUsed || !Touched(position, true))
                return false;
            tapUsed = true;
            return true;
        }

        public static bool Button(Rect position, string text) => Button(position, text, GUIStyle.none);

        // True each frame a touch is down inside it.
        public static bool RepeatButton(Rect position, string text, GUIStyle style) => Touched(position, false);

        public static void Label(Rect position, string text, GUIStyle style) => drawn.Add($"label \"{text}\" at {OnScreen(position)} size {style.fontSize}");

        public static void Label(Rect position, string text) => Label(position, text, skin.label);

        public static void DrawTexture(Rect position, Texture image) => drawn.Add($"texture {image?.name} at {OnScreen(position)}");
    }
}
