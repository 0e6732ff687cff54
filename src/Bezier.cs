/*
 * Evaluates a quadratic Bezier curve and its derivative from three control points. GetPoint clamps
 * t to 0..1 but GetFirstDerivative does not; for example, t = 0.5 gives 0.25·p0 + 0.5·p1 +
 * 0.25·p2.
 */
using UnityEngine;

public static class Bezier
{
    public static Vector2 GetPoint(Vector2 p0, Vector2 p1, Vector2 p2, float t)
    {
        t = Mathf.Clamp01(t);
        float OneMinusT = 1f - t;
        return
            OneMinusT * OneMinusT * p0 +
            2f * OneMinusT * t * p1 +
            t * t * p2;
    }

    public static Vector2 GetFirstDerivative(Vector2 p0, Vector2 p1, Vector2 p2, float t)
    {
        return
            2f * (1f - t) * (p1 - p0) +
            2f * t * (p2 - p1);
    }
}
