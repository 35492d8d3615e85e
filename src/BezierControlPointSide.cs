/*
 * Which side of a Bezier anchor a control point lies on, or none.
 */
using UnityEngine;

public enum BezierControlPointSide
{
    None,
    Left,
    Right
}
