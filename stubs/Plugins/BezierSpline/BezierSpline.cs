// Stand-in for the BezierSpline component and SplineWalkerMode (outside code no registry serves): cubic Bézier curves, written from their callers.
using UnityEngine;

/// <summary>How a walker goes on at the end of a spline.</summary>
public enum SplineWalkerMode
{
    Once,
    Loop,
    PingPong
}

/// <summary>
/// A chain of cubic Bézier curves. <see cref="points"/> holds the control points in the local space of
/// this transform: 1 + 3 * CurveCount of them (point 3i is where curve i starts, 3i+1 and 3i+2 are its
/// handles, 3i+3 where it ends). t in [0,1] runs over all curves; results are in world space.
/// </summary>
public class BezierSpline : MonoBehaviour
{
    /// <summary>Control points in local space (the inspector value).</summary>
    public Vector3[] points = { new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(3f, 0f, 0f), new Vector3(4f, 0f, 0f) };

    public int CurveCount { get { return points == null || points.Length < 4 ? 0 : (points.Length - 1) / 3; } }

    /// <summary>World-space point at t (clamped to [0,1]).</summary>
    public Vector3 GetPoint(float t)
    {
        int i;
        float u = Locate(t, out i);
        if (i < 0) return transform.TransformPoint(points != null && points.Length > 0 ? points[0] : Vector3.zero);
        return transform.TransformPoint(Point(points[i], points[i + 1], points[i + 2], points[i + 3], u));
    }

    /// <summary>World-space derivative of the position with respect to t.</summary>
    public Vector3 GetVelocity(float t)
    {
        int i;
        float u = Locate(t, out i);
        if (i < 0) return Vector3.zero;
        Vector3 local = FirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], u) * CurveCount;
        return transform.TransformPoint(local) - transform.position;
    }

    /// <summary>Normalized world-space direction of travel at t.</summary>
    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    /// <summary>Approximate world-space length: the polyline through <paramref name="steps"/> samples per curve.</summary>
    public float GetLength(int steps)
    {
        int count = CurveCount;
        if (count == 0) return 0f;
        int total = Mathf.Max(1, steps) * count;
        float length = 0f;
        Vector3 previous = GetPoint(0f);
        for (int s = 1; s <= total; s++)
        {
            Vector3 next = GetPoint((float)s / total);
            length += Vector3.Distance(previous, next);
            previous = next;
        }
        return length;
    }

    /// <summary>Finds the curve (index of its first point, -1 if none) and the parameter inside it.</summary>
    float Locate(float t, out int firstPoint)
    {
        int count = CurveCount;
        if (count == 0) { firstPoint = -1; return 0f; }
        t = Mathf.Clamp01(t);
        if (t >= 1f)
        {
            firstPoint = (count - 1) * 3;
            return 1f;
        }
        float scaled = t * count;
        int curve = (int)scaled;
        firstPoint = curve * 3;
        return scaled - curve;
    }

    static Vector3 Point(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float u = 1f - t;
        return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
    }

    static Vector3 FirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float u = 1f - t;
        return 3f * u * u * (p1 - p0) + 6f * u * t * (p2 - p1) + 3f * t * t * (p3 - p2);
    }
}
