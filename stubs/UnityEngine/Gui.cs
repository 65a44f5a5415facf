// Stand-in for the Unity engine's immediate-mode GUI: nothing is rendered, each call records what it
// would draw (text or texture name, screen rectangle, colour) into Host.Drawn. Buttons are never
// clicked and sliders keep their value, as no pointer is stood in.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly GUISkin defaultSkin = new GUISkin();
        static readonly Stack<Vector2> groups = new Stack<Vector2>();

        public static GUISkin skin { get; set; } = defaultSkin;
        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;

        // Each OnGUI starts from the default state.
        internal static void BeginCall()
        {
            skin = defaultSkin;
            color = Color.white;
            contentColor = Color.white;
            groups.Clear();
        }

        static void Record(Rect position, string text, Texture image, Color tint)
        {
            Vector2 offset = groups.Count > 0 ? groups.Peek() : new Vector2(0f, 0f);
            Host.Drawn.Add(new GUIDrawing
            {
                Text = text,
                Texture = image == null ? null : image.name,
                Rect = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height),
                Color = tint
            });
        }

        /// <summary>
        /// Groups here only shift later rectangles by the summed offset, and nothing outside the
        /// group is clipped, unlike in Unity.
        /// </summary>
        public static void BeginGroup(Rect position)
        {
            Vector2 offset = groups.Count > 0 ? groups.Peek() : new Vector2(0f, 0f);
            groups.Push(offset + new Vector2(position.x, position.y));
        }

        public static void EndGroup() { groups.Pop(); }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Record(position, text, null, style.normal.textColor * color * contentColor);
        }

        /// <summary>
        /// Unity's GUI.Box without a style draws with the skin's box style; this stub uses the
        /// skin's Label style instead.
        /// </summary>
        public static void Box(Rect position, string text) { Box(position, text, skin.GetStyle("Label")); }

        public static void Box(Rect position, string text, GUIStyle style) { Label(position, text, style); }

        public static bool Button(Rect position, Texture image)
        {
            Record(position, null, image, color);
            return false;
        }

        public static bool Button(Rect position, GUIContent content)
        {
            Record(position, content.text, null, color * contentColor);
            return false;
        }

        public static void DrawTexture(Rect position, Texture image) { Record(position, null, image, color); }

        /// <summary>
        /// texCoords is ignored here and only the texture name is recorded, whereas Unity draws
        /// just that part of the texture.
        /// </summary>
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { Record(position, null, image, color); }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Record(position, value.ToString("0.##"), null, color);
            return value;
        }
    }

    public class GUISkin : Object
    {
        readonly GUIStyle label = new GUIStyle { name = "Label" };
        public GUIStyle[] customStyles = new GUIStyle[0];

        public GUISkin() { label.normal.textColor = Color.white; }

        // The built-in "Label" style or a custom style of that name, else null.
        public GUIStyle GetStyle(string styleName)
        {
            if (styleName == label.name) return label;
            foreach (GUIStyle style in customStyles)
            {
                if (style.name == styleName) return style;
            }
            return null;
        }
    }

    public class GUIStyle
    {
        public string name;
        public int fontSize;
        public TextAnchor alignment;
        public Font font;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            fontSize = other.fontSize;
            alignment = other.alignment;
            font = other.font;
            normal.textColor = other.normal.textColor;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text, string tooltip) { this.text = text; }
    }

    public enum TextAnchor { MiddleCenter }

    // No pointer is stood in: the mouse stays at the origin.
    public class Event
    {
        public static Event current { get; } = new Event();
        public Vector2 mousePosition;
    }

    // No legacy input axes or buttons are stood in: the game reads pads through XInputDotNetPure.
    public static class Input
    {
        public static bool GetButtonDown(string buttonName) { return false; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public TextureWrapMode wrapMode;

        /// <summary>
        /// Width and height are ignored here, whereas Unity makes a texture of that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public enum TextureWrapMode { Clamp }

    public class Font : Object { }
}
