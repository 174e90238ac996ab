using UnityEngine;
using System;

public class ArrowDetector_Methods : MonoBehaviour {

    public static Vector2 GetPos(Vector2 pos0, Vector2 vel0, float t)
    {
        // At t = 0.5 the drop term is 9.81 * 0.25 * 2.3 / 2 ≈ 2.82 units.
        return pos0 + vel0 * t + new Vector2(0, -9.81f * t * t * 2.3f / 2); // * 2.3f if you change percent gravity in Rigidbody2D
    }

    public static Vector3 GetDir(Vector3 pos0, Vector3 vel0, float t)
    {
        // Heading at time t, from a 0.01 s backward difference.
        return (GetPos(pos0, vel0, t) - GetPos(pos0, vel0, t - .01f)).normalized;
    }

    /// <summary>
    /// True when both segments cross, endpoints included; parallel or collinear segments return
    /// false.
    /// </summary>
    public static bool LineSegmentIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {

        Vector2 a = p2 - p1;
        Vector2 b = p3 - p4;
        Vector2 c = p1 - p3;

        float alphaNumerator = b.y * c.x - b.x * c.y;
        float denominator = a.y * b.x - a.x * b.y;
        float betaNumerator = a.x * c.y - a.y * c.x;

        bool doIntersect = true;

        if (denominator == 0)
        {
            doIntersect = false;
        }
        else
        {
            // Sign checks against the denominator keep each ratio within [0, 1] without dividing.
            if (denominator > 0)
            {
                if (alphaNumerator < 0 || alphaNumerator > denominator)
                    doIntersect = false;
            }
            else if (alphaNumerator > 0 || alphaNumerator < denominator)
                doIntersect = false;

            if (doIntersect && denominator > 0)
            {
                if (betaNumerator < 0 || betaNumerator > denominator)
                    doIntersect = false;
            }
            else if (betaNumerator > 0 || betaNumerator < denominator)
                doIntersect = false;
        }

        return doIntersect;
    }


    /// <summary>
    /// Intersection of the infinite lines, not the segments: (0,0)-(2,2) and (0,2)-(2,0) give
    /// (1,1).
    /// </summary>
    public static Vector2 LineIntersectionPoint(Vector2 ps1, Vector2 pe1, Vector2 ps2, Vector2 pe2)
    {
        // Get A,B,C of first line - points : ps1 to pe1
        float A1 = pe1.y - ps1.y;
        float B1 = ps1.x - pe1.x;
        float C1 = A1 * ps1.x + B1 * ps1.y;

        // Get A,B,C of second line - points : ps2 to pe2
        float A2 = pe2.y - ps2.y;
        float B2 = ps2.x - pe2.x;
        float C2 = A2 * ps2.x + B2 * ps2.y;

        // Get delta and check if the lines are parallel
        float delta = A1 * B2 - A2 * B1;
        if (delta == 0)
            throw new System.Exception("Lines are parallel");

        // now return the Vector2 intersection point
        return new Vector2(
            (B2 * C1 - B1 * C2) / delta,
            (A1 * C2 - A2 * C1) / delta
        );
    }

}
