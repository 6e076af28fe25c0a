/*
 * Lists five curve kinds: a straight line and four spline forms.
 */
using UnityEngine;


namespace Prime31.ZestKit
{
    public enum SplineType
    {
        StraightLine,
        QuadraticBezier,
        CubicBezier,
        CatmullRom,
        Bezier
    }
}
