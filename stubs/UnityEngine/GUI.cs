// Plain stand-in for the engine's immediate-mode GUI. There is no renderer: each draw in the
// Repaint pass is recorded (Engine.drawn), and buttons answer to the press and release that
// Engine was given: the first button drawn under the press takes it, and only that one fires.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown,
		MouseUp,
		Repaint
	}

	public sealed class Event
	{
		public static Event current { get; } = new Event();

		public EventType type { get; internal set; } = EventType.Repaint;

		/// <summary>The pointer in GUI pixels, relative to the innermost group.</summary>
		public Vector2 mousePosition
		{
			get { return Engine.mouse - GUI.origin; }
		}
	}

	/// <summary>One control drawn in the Repaint pass, with its rect in screen pixels.</summary>
	public sealed class Drawn
	{
		public string kind, style, text, texture;
		public Rect rect;
		public float alpha, rotation;

		public override string ToString()
		{
			string line = kind + (style == null ? string.Empty : " [" + style + "]") + (text == null ? string.Empty : " \"" + text + "\"")
				+ string.Format(CultureInfo.InvariantCulture, " ({0:0},{1:0},{2:0},{3:0})", rect.x, rect.y, rect.width, rect.height);
			if (texture != null)
				line += " tex=" + texture;
			if (alpha < 1)
				line += string.Format(CultureInfo.InvariantCulture, " a={0:0.00}", alpha);
			if (rotation != 0)
				line += string.Format(CultureInfo.InvariantCulture, " rot={0:0}", rotation);
			return line;
		}
	}

	public struct Matrix4x4
	{
		internal float rotation;
	}

	public sealed class GUIContent
	{
		public string text, tooltip;

		public GUIContent(string text, string tooltip = "")
		{
			this.text = text;
			this.tooltip = tooltip;
		}
	}

	public sealed class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public sealed class RectOffset
	{
		public int left, right, top, bottom;
	}

	public sealed class GUIStyle
	{
		public string name;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public RectOffset margin = new RectOffset();

		public GUIStyle()
		{
		}

		/// <summary>A copy with states and margin of its own.</summary>
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			hover = new GUIStyleState { background = other.hover.background, textColor = other.hover.textColor };
			margin = new RectOffset { left = other.margin.left, right = other.margin.right, top = other.margin.top, bottom = other.margin.bottom };
		}

		// A style named in a call is looked up in the current skin.
		public static implicit operator GUIStyle(string name)
		{
			return GUI.skin.GetStyle(name);
		}
	}

	public sealed class GUISkin : Object
	{
		private readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string name)
		{
			if (!styles.TryGetValue(name, out GUIStyle style))
				styles[name] = style = new GUIStyle { name = name };
			return style;
		}
	}

	public static class GUI
	{
		private static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
		private static readonly Stack<Vector2> groups = new Stack<Vector2>();

		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix;
		public static GUISkin skin = defaultSkin;

		// A button is known by its script and its place in the order that script draws buttons in
		// a pass, as the engine's control ids are; the one that took the press is the hot control.
		private static Behaviour owner;
		private static int controlCount;
		internal static (Behaviour, int)? hotControl;

		internal static Vector2 origin
		{
			get { return groups.Count == 0 ? Vector2.zero : groups.Peek(); }
		}

		// Each script's OnGUI starts from the default state and its own control count.
		internal static void ResetState(Behaviour script)
		{
			owner = script;
			controlCount = 0;
			color = Color.white;
			matrix = default(Matrix4x4);
			skin = defaultSkin;
			groups.Clear();
		}

		internal static void PushOrigin(Vector2 at)
		{
			groups.Push(at);
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(origin + new Vector2(position.x, position.y));
		}

		public static void BeginGroup(Rect position, string text)
		{
			BeginGroup(position);
		}

		public static void EndGroup()
		{
			groups.Pop();
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image)
				Record("Texture", null, null, image, position);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, new GUIContent(text), style);
		}

		/// <summary>True in the MouseUp pass for the button that took the press, if the release fell inside.</summary>
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			(Behaviour, int) id = (owner, controlCount++);
			Record("Button", style, content.text, style.normal.background, position);
			Rect onScreen = new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height);
			if (Event.current.type == EventType.MouseDown && hotControl == null && onScreen.Contains(Engine.mouse))
				hotControl = id;
			return Event.current.type == EventType.MouseUp && hotControl == id && onScreen.Contains(Engine.mouse);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", style, text, null, position);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("Box", style, text, style.normal.background, position);
		}

		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
			Box(position, content.text, style);
		}

		private static void Record(string kind, GUIStyle style, string text, Texture image, Rect position)
		{
			if (Event.current.type != EventType.Repaint)
				return;
			Engine.drawn.Add(new Drawn
			{
				kind = kind,
				style = style?.name,
				text = text,
				texture = image ? image.name : null,
				rect = new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height),
				alpha = color.a,
				rotation = matrix.rotation % 360
			});
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix.rotation += angle;
		}
	}

	public sealed class GUILayoutOption
	{
		internal bool isWidth;
		internal float value;
	}

	public static class GUILayout
	{
		private static float next, contentHeight;
		internal static Rect last;

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption { isWidth = true, value = width };
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption { value = height };
		}

		/// <summary>
		/// Controls inside stack top-down from the scroll position, which stays between 0 and the
		/// content's height in the previous pass less the view's height.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			foreach (GUILayoutOption option in options)
				if (!option.isWidth)
					scrollPosition.y = System.Math.Clamp(scrollPosition.y, 0, System.Math.Max(0, contentHeight - option.value));
			GUI.PushOrigin(GUI.origin - scrollPosition);
			next = 0;
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			contentHeight = next;
			GUI.EndGroup();
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			float width = 0, height = 0;
			foreach (GUILayoutOption option in options)
				if (option.isWidth)
					width = option.value;
				else
					height = option.value;
			last = new Rect(style.margin.left, next + style.margin.top, width, height);
			next = last.y + height + style.margin.bottom;
			return GUI.Button(last, text, style);
		}
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect()
		{
			return GUILayout.last;
		}
	}
}
