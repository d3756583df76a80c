// Plain stand-in for the engine's runtime loop, which is not rebuilt here: scenes registered by
// name, the frame loop that calls the scripts' messages, coroutines, input and the record of
// what the GUI drew. The start (host/) and the tests drive it; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal const float Step = 1f / 30;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static List<Component> loading;
		private static string pendingScene;
		private static AsyncOperation pendingLoad;
		private static int frameCount;

		internal static Vector2 mouse;
		internal static bool held, down, up, escape;
		internal static System.Random random = new System.Random(0);

		/// <summary>What the last Repaint pass drew, in call order.</summary>
		public static readonly List<Drawn> drawn = new List<Drawn>();

		/// <summary>Back to a fresh engine: no objects, scenes, assets or coroutines; time 0.</summary>
		public static void Reset()
		{
			objects.Clear();
			scenes.Clear();
			assets.Clear();
			routines.Clear();
			drawn.Clear();
			pendingScene = null;
			frameCount = 0;
			Time.time = 0;
			mouse = Vector2.zero;
			GUI.hotControl = null;
			held = down = up = escape = false;
			random = new System.Random(0);
			Screen.width = 1280;
			Screen.height = 720;
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Registers an asset that Resources.Load finds under path.</summary>
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
		}

		/// <summary>A GameObject kept as an asset (a prefab): outside the scene, never woken.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			objects.Remove(g);
			g.asset = true;
			return g;
		}

		/// <summary>Destroys what is not kept, builds the scene, then wakes every new component.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.keep)
					Destroy(g);
			loading = new List<Component>();
			scenes[name]();
			List<Component> created = loading;
			loading = null;
			// Only Awake is sent to the new components here, where Unity also sends OnEnable after
			// it.
			foreach (Component c in created)
				if (c)
					Call(c, "Awake");
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			pendingScene = name;
			return pendingLoad = new AsyncOperation();
		}

		public static void Press(float x, float y)
		{
			mouse = new Vector2(x, y);
			held = down = true;
		}

		public static void Move(float x, float y)
		{
			mouse = new Vector2(x, y);
		}

		public static void Release()
		{
			held = false;
			up = true;
		}

		public static void Escape()
		{
			escape = true;
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Frame();
		}

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, the OnGUI passes, end of frame.</summary>
		public static void Frame()
		{
			frameCount++;
			// Time moves a fixed 1/30 s a frame, so frame 30 is at time 1, where Unity uses real
			// elapsed time.
			Time.time = frameCount * Step;
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
				pendingLoad.isDone = true;
			}
			List<Behaviour> live = Behaviours();
			foreach (Behaviour b in live)
				if (b && b.enabled && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (Behaviour b in live)
				if (b && b.enabled && b.started)
					Call(b, "Update");
			RunRoutines(false);
			foreach (Behaviour b in Behaviours())
				if (b.enabled && b.started)
					Call(b, "LateUpdate");
			if (down)
				GUIPass(EventType.MouseDown);
			if (up)
				GUIPass(EventType.MouseUp);
			drawn.Clear();
			GUIPass(EventType.Repaint);
			RunRoutines(true);
			down = up = escape = false;
		}

		/// <summary>
		/// Only MouseDown, MouseUp and Repaint passes run. Unity also sends a Layout event before
		/// each and MouseDrag while the button is held, so GUILayout code gets no layout pass here.
		/// </summary>
		private static void GUIPass(EventType type)
		{
			Event.current.type = type;
			if (type == EventType.MouseDown)
				GUI.hotControl = null;
			foreach (Behaviour b in Behaviours())
				if (b && b.enabled)
				{
					GUI.ResetState(b);
					Call(b, "OnGUI");
				}
			if (type == EventType.MouseUp)
				GUI.hotControl = null;
			Event.current.type = EventType.Repaint;
		}

		private static List<Behaviour> Behaviours()
		{
			return objects.SelectMany(g => g.components).OfType<Behaviour>().ToList();
		}

		internal static void Call(Component c, string message, object[] args = null)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
				methods[(type, message)] = method;
			}
			if (method != null && c)
			{
				object[] parameters = method.GetParameters().Length == 0 ? null : args ?? new object[1];
				method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, parameters, null);
			}
		}

		internal static Component AddComponent(GameObject g, Type type)
		{
			Component c = (Component)New(type);
			c.gameObject = g;
			SerializerDefaults(c);
			g.components.Add(c);
			if (loading != null)
				loading.Add(c);
			else if (!g.asset)
				Call(c, "Awake");
			return c;
		}

		private static object New(Type type)
		{
			// Like the engine, a component is made even when it has no parameterless constructor.
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);
		}

		private static bool IsPlainSerializable(Type type)
		{
			return type.IsClass && !type.IsArray && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
				&& type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace?.StartsWith("System") != true;
		}

		private static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			// Only public fields count here. Unity also serializes private fields marked
			// SerializeField, which Instantiate here leaves as the copy's constructor set them.
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly);
		}

		// The serializer gives null public strings "" and null public fields of a serializable
		// plain class a new instance, recursively.
		private static void SerializerDefaults(object o)
		{
			foreach (FieldInfo f in SerializedFields(o.GetType()))
				if (f.GetValue(o) == null)
				{
					if (f.FieldType == typeof(string))
						f.SetValue(o, string.Empty);
					else if (IsPlainSerializable(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(f.FieldType);
						SerializerDefaults(value);
						f.SetValue(o, value);
					}
				}
		}

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [source] = copy };
			foreach (Component c in source.components)
			{
				Component cc = (Component)New(c.GetType());
				cc.gameObject = copy;
				if (c is Behaviour b)
					((Behaviour)cc).enabled = b.enabled;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Component c in source.components)
				CopyFields(c, map[c], map);
			foreach (Component c in copy.components.ToArray())
				if (loading != null)
					loading.Add(c);
				else
					Call(c, "Awake");
			return (Object)map[original];
		}

		private static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, Clone(f.GetValue(from), map));
		}

		// Serializable plain objects and arrays are copied, engine objects outside the copied
		// GameObject are shared, references into it point into the copy.
		private static object Clone(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			if (map.TryGetValue(value, out object mapped))
				return mapped;
			if (value is Object)
				return value;
			if (value is System.Array array)
			{
				System.Array result = System.Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				map[value] = result;
				for (int i = 0; i < array.Length; i++)
					result.SetValue(Clone(array.GetValue(i), map), i);
				return result;
			}
			if (!IsPlainSerializable(value.GetType()))
				return value;
			object copy = New(value.GetType());
			map[value] = copy;
			CopyFields(value, copy, map);
			return copy;
		}

		/// <summary>
		/// Takes effect at once and sends no OnDestroy, where Unity delays Destroy to the end of
		/// the frame and calls OnDestroy.
		/// </summary>
		internal static void Destroy(Object o)
		{
			if (o is null)
				return;
			o.destroyed = true;
			if (o is GameObject g)
			{
				objects.Remove(g);
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
		}

		private sealed class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public object wait;
			public float until;
			public int frame;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			if (Advance(r))
				routines.Add(r);
			return new Coroutine();
		}

		private static bool Advance(Routine r)
		{
			r.frame = frameCount;
			if (!r.steps.MoveNext())
				return false;
			r.wait = r.steps.Current;
			if (r.wait is WaitForSeconds w)
				r.until = Time.time + w.seconds;
			return true;
		}

		private static bool Ready(Routine r)
		{
			switch (r.wait)
			{
			case WaitForSeconds _:
				return Time.time >= r.until;
			case WaitForEndOfFrame _:
				return false;
			case AsyncOperation op:
				return op.isDone;
			case WWW www:
				return www.isDone;
			// Any other yield, including a Coroutine or a nested IEnumerator, resumes the next
			// frame, where Unity waits for a yielded coroutine to finish.
			default:
				return r.frame < frameCount;
			}
		}

		private static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner)
					routines.Remove(r);
				else if ((endOfFrame ? r.wait is WaitForEndOfFrame : Ready(r)) && !Advance(r))
					routines.Remove(r);
			}
		}
	}
}
