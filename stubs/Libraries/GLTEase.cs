// Stand-in for GLTEase (the maker's easing helpers outside src/): plain easing math.
using System;

public static class GLTEase
{
    /// <summary>Quadratic ease-out: 1 - (1 - t)^2, with t clamped to 0..1.</summary>
    public static float QuadOut(float t)
    {
        t = Math.Max(0f, Math.Min(1f, t));
        float rest = 1f - t;
        return 1f - rest * rest;
    }
}
