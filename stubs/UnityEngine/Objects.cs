// Plain stand-in for the game engine's object model (GameObject, components, MonoBehaviour).
// No engine runs here: these classes keep the scene that Engine ticks, with only the members the
// game's scripts and the start call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public string name
		{
			get { return objectName ?? string.Empty; }
			set { objectName = value; }
		}

		// As in the engine, a destroyed object reads as false and compares equal to null.
		public static implicit operator bool(Object o)
		{
			return !(o is null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object o)
		{
			Engine.Destroy(o);
		}

		public static void DestroyImmediate(Object o)
		{
			Engine.Destroy(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g)
				g.keep = true;
		}

		/// <summary>
		/// Position and rotation are ignored in this stub; Unity places the copy at them.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Engine.objects)
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c))
						return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		internal bool asset;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}

		public Component AddComponent(Type type)
		{
			return Engine.AddComponent(this, type);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public void SendMessage(string method, object value = null)
		{
			foreach (Component c in components.ToArray())
				Engine.Call(c, method, value == null ? null : new[] { value });
		}

		/// <summary>
		/// A name with slashes is matched whole in this stub; Unity reads it as a path.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(g => g.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		// Kept inverted so that a component made without its constructor starts enabled.
		private bool disabled;
		internal bool started;

		public bool enabled
		{
			get { return !disabled; }
			set { disabled = !value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}
	}

	public sealed class Coroutine
	{
	}
}
