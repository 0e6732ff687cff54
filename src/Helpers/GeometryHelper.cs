using System;
using UnityEngine;

namespace Game.Helpers
{
    public static class GeometryHelper
    {
        /// <summary>
        /// Turns the vector counter-clockwise by angle degrees, the sense of Vector2.SignedAngle.
        /// </summary>
        public static Vector2 Rotate(Vector2 v, float angle)
        {
            float rad = angle * Mathf.Deg2Rad;
            float cos = MathF.Cos(rad);
            float sin = MathF.Sin(rad);
            return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
        }
    }
}
