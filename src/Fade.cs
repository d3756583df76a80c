using UnityEngine;
using System.Collections;

/// <summary>
/// Draws one texture over a screen rect from its own OnGUI, at an alpha that a GUIFade coroutine
/// moves from one value to another. Fade.use is the instance of the scene.
/// </summary>
[System.Serializable]
public class Fade : MonoBehaviour
{
	public static Fade use;

	private Rect fadeRect;
	private Texture2D fadeTexture;
	private float fadeFrom;
	private float fadeTo;
	private float fadeAlpha;
	private bool fading;
	private int fadeNumber;

	public virtual void Awake()
	{
		use = this;
	}

	/// <summary>
	/// The alpha goes from "from" to "to" over duration, eased, then stays at "to" until stopFade.
	/// Starting the same fade again while it runs leaves it running; another fade replaces it.
	/// </summary>
	public virtual IEnumerator GUIFade(Rect rect, Texture2D texture, float from, float to, float duration, EaseType ease)
	{
		if (fading && texture == fadeTexture && from == fadeFrom && to == fadeTo)
			yield break;
		// The number tells an older coroutine that its fade was replaced, so it ends.
		int number = ++fadeNumber;
		fading = true;
		fadeRect = rect;
		fadeTexture = texture;
		fadeFrom = from;
		fadeTo = to;
		float startTime = Time.time;
		while (fading && number == fadeNumber)
		{
			fadeAlpha = easedAlpha(from, to, duration, startTime, ease);
			yield return null;
		}
	}

	public virtual float easedAlpha(float from, float to, float duration, float startTime, EaseType ease)
	{
		switch (ease)
		{
		case EaseType.In:
			return Interpolation.cubicInterpolate(from, to, duration, startTime);
		case EaseType.Out:
			return Interpolation.sqrtInterpolate(from, to, duration, startTime);
		case EaseType.InOut:
			// Slow start over the first half, slow end over the second.
			float middle = (from + to) / 2;
			if (Time.time < startTime + duration / 2)
				return Interpolation.cubicInterpolate(from, middle, duration / 2, startTime);
			return Interpolation.sqrtInterpolate(middle, to, duration / 2, startTime + duration / 2);
		default:
			return Interpolation.linearInterpolate(from, to, duration, startTime);
		}
	}

	public virtual void stopFade()
	{
		fading = false;
	}

	public virtual void OnGUI()
	{
		if (fading)
		{
			Color c = GUI.color;
			c.a = fadeAlpha;
			GUI.color = c;
			GUI.DrawTexture(fadeRect, fadeTexture);
		}
	}
}
