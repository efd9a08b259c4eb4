// Stand-in for LeanTween's LTSpline (a curve through points; the plug-in cannot run here).
using UnityEngine;

public class LTSpline
{
    private readonly Vector3[] pts;

    public LTSpline(params Vector3[] pts)
    {
        this.pts = pts;
    }

    /// <summary>
    /// The point at a ratio of the whole path (Catmull-Rom through every point).
    /// </summary>
    internal Vector3 point(float ratio)
    {
        int last = pts.Length - 1;
        float f = Mathf.Clamp01(ratio) * last;
        int i = Mathf.Min(Mathf.FloorToInt(f), Mathf.Max(last - 1, 0));
        float t = f - i;
        Vector3 p0 = pts[Mathf.Max(i - 1, 0)], p1 = pts[i], p2 = pts[Mathf.Min(i + 1, last)], p3 = pts[Mathf.Min(i + 2, last)];
        return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (t * t) + (p1 * 3f - p0 - p2 * 3f + p3) * (t * t * t)) * 0.5f;
    }
}
