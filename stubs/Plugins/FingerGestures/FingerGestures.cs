// Stand-in for the FingerGestures input plugin: static gesture events, raised by the host's tap and swipe commands.
using System;
using UnityEngine;

public static class FingerGestures
{
    public enum SwipeDirection { None, Left, Right, Up, Down }

    public static event Action<Vector2, int> OnTap;
    public static event Action<int, Vector2, int> OnFingerTap;
    public static event Action<Vector2, Vector2> OnDragBegin, OnDragMove;
    public static event Action<Vector2> OnDragEnd;
    public static event Action<Vector2, SwipeDirection, float> OnSwipe;

    const float SwipeSeconds = 0.1f;

    static Vector2 Axis(SwipeDirection d)
    {
        switch (d)
        {
            case SwipeDirection.Left: return new Vector2(-1, 0);
            case SwipeDirection.Right: return new Vector2(1, 0);
            case SwipeDirection.Up: return new Vector2(0, 1);
            case SwipeDirection.Down: return new Vector2(0, -1);
        }
        return new Vector2(0, 0);
    }

    // The direction whose axis lies closest to dir, if within tolerance (1 - cosine of the angle); else None.
    public static SwipeDirection GetSwipeDirection(Vector2 dir, float tolerance)
    {
        var best = SwipeDirection.None;
        float bestDot = 1f - tolerance;
        foreach (SwipeDirection d in Enum.GetValues(typeof(SwipeDirection)))
        {
            Vector2 a = Axis(d);
            float dot = a.x * dir.x + a.y * dir.y;
            if (d != SwipeDirection.None && dot >= bestDot) { best = d; bestDot = dot; }
        }
        return best;
    }

    public static void RaiseTap(Vector2 pos)
    {
        if (OnTap != null) OnTap(pos, 1);
        if (OnFingerTap != null) OnFingerTap(0, pos, 1);
    }

    // A swipe is a short drag from start along dir at velocity (pixels per second), ending in the swipe gesture.
    public static void RaiseSwipe(Vector2 start, SwipeDirection dir, float velocity)
    {
        Vector2 delta = Axis(dir) * (velocity * SwipeSeconds);
        if (OnDragBegin != null) OnDragBegin(start, new Vector2(0, 0));
        if (OnDragMove != null) OnDragMove(start + delta, delta);
        if (OnDragEnd != null) OnDragEnd(start + delta);
        if (OnSwipe != null) OnSwipe(start, dir, velocity);
    }
}
