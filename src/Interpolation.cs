/*
 * Static easing helpers that turn time elapsed since startTime, divided by duration, into a
 * fraction, reshape it (unchanged, cubed, square-rooted, or cubed and divided by three) and blend
 * from toward to.
 */
using System;
using UnityEngine;

[Serializable]
public class Interpolation : MonoBehaviour
{
    public static float linearInterpolate(float from, float to, float duration, float startTime)
    {
        // Lerp clamps t to 0..1, so the result stays at from before startTime and at to after
        // duration.
        var t = (Time.time - startTime) / duration;
        return Mathf.Lerp(from, to, t);
    }
    
    public static float cubicInterpolate(float from, float to, float duration, float startTime)
    {
        var t = Mathf.Pow((Time.time - startTime) / duration, 3);
        return Mathf.Lerp(from, to, t);
    }
    
    public static float sqrtInterpolate(float from, float to, float duration, float startTime)
    {
        var t = Mathf.Sqrt((Time.time - startTime) / duration);
        return Mathf.Lerp(from, to, t);
    }
    
    public static Rect cubicRectangleInterpolate(Rect from, Rect to, float duration, float startTime)
    {
        var t = Mathf.Pow((Time.time - startTime) / duration, 3);
        return new Rect(
            Mathf.Lerp(from.x, to.x, t),
            Mathf.Lerp(from.y, to.y, t),
            Mathf.Lerp(from.width, to.width, t),
            Mathf.Lerp(from.height, to.height, t)
        );
    }
    
    public static float oneThirdCubicInterpolate(float from, float to, float duration, float startTime)
    {
        // At elapsed = duration this gives only one third; half the duration gives 0.125/3 ≈
        // 0.042.
        var t = Mathf.Max(0, Mathf.Min(Mathf.Pow((Time.time - startTime) / duration, 3) / 3, 1f));
        return Mathf.Lerp(from, to, t);
    }
}
