// Small working replacement of the script runtime's UnityScript.Lang helpers that the game's
// converted scripts call: the dynamic Array and the parse built-ins.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>A dynamic array of objects that grows when a slot past its end is set.</summary>
	public class Array
	{
		private readonly List<object> items = new List<object>();

		public Array()
		{
		}

		public Array(int length)
		{
			for (int i = 0; i < length; i++)
				items.Add(null);
		}

		public object this[int index]
		{
			get { return items[index]; }
			set
			{
				while (items.Count <= index)
					items.Add(null);
				items[index] = value;
			}
		}

		public int length
		{
			get { return items.Count; }
		}

		public void Push(object value)
		{
			items.Add(value);
		}

		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
				result.SetValue(items[i], i);
			return result;
		}

		public static implicit operator Array(System.Array builtin)
		{
			Array result = new Array();
			foreach (object item in builtin)
				result.Push(item);
			return result;
		}
	}

	public static class UnityBuiltins
	{
		/// <summary>Text that is not a number reads as 0.</summary>
		public static int parseInt(string value)
		{
			return int.TryParse(value, out int result) ? result : 0;
		}

		public static float parseFloat(string value)
		{
			return float.TryParse(value, out float result) ? result : 0;
		}
	}
}
