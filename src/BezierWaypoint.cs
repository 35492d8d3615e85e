/*
 * A path waypoint with one control point on each side. Moving one control point swings the other
 * to a given direction, and that other point keeps its own distance from the waypoint.
 */
using System;
using UnityEngine;

public class BezierWaypoint : MonoBehaviour
{

	#region member variables
	[UnityEngine.SerializeField]
	public BezierControlPoint LeftControlPoint;
	[UnityEngine.SerializeField]
	public BezierControlPoint RightControlPoint;
	#endregion

	#region public properties
	/// <summary>
	/// Both control points are required; FilterWaypoints in BezierCurve removes waypoints for which
	/// this is false.
	/// </summary>
	public bool IsValid { get { return LeftControlPoint != null && RightControlPoint != null; } }
	#endregion

	#region public methods
	public void SetPositionOfOther(BezierControlPoint controlPoint, Vector3 vectorToFootPoint)
	{
		// Does nothing when either control point is missing.
		if (RightControlPoint != null && LeftControlPoint != null)
		{
			// Only the direction is used. The opposite control point keeps its current distance: a
			// handle 2 units away stays 2 units away along the new direction.
			vectorToFootPoint.Normalize();
			if (controlPoint.Side == BezierControlPointSide.Left)
			{
				float distance = (CurrentPosition - RightControlPoint.CurrentPosition).magnitude;
				RightControlPoint.CurrentPosition = CurrentPosition + vectorToFootPoint*distance;
			}
			else
			{
				float distance = (CurrentPosition - LeftControlPoint.CurrentPosition).magnitude;
				LeftControlPoint.CurrentPosition = CurrentPosition + vectorToFootPoint*distance;
			}
		}
	}

	public Vector3 CurrentPosition
	{
		get{return transform.position;}
	}
	#endregion
}
