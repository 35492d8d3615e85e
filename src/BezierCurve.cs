/*
 * Moves along a Bezier path through an ordered list of waypoint objects, and draws that path in
 * the editor. Awake drops null or incomplete waypoints from the list and builds the runtime
 * algorithm object from what remains. Start then builds the distance tables, but only when
 * distance calculations are enabled, so GetPositionAtDistance works only after both Awake and
 * Start have run. OnDrawGizmos builds a separate algorithm object on every call and samples it at
 * TimeDelta steps. TimeDelta is shared state, recomputed from the waypoint count and the clamped
 * segment setting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BezierCurve : MonoSingleton<BezierCurve>
{
	
	/// <summary>
	/// Times passed to the public methods are divided by this, so with 1.0 a time from 0 to 1 spans
	/// the whole curve.
	/// </summary>
	private const float SecondsForFullLoop = 1.0f;

	#region public properties
	/// <summary>
	/// The field stays 0 until UpdateTimeDelta has run, so the first read computes it.
	/// </summary>
	public float TimeDelta { get { if (_timeDelta <= 0.0f) { UpdateTimeDelta(); } return _timeDelta; } }
	public bool DrawGizmos { get { return _drawGizmos; } set { _drawGizmos = value; } }
	#endregion

	#region member variables
	[UnityEngine.SerializeField]
	public List<BezierWaypoint> WaypointList;
	[UnityEngine.SerializeField]
	bool _enableDistanceCalculations;
	[UnityEngine.SerializeField]
	bool _drawGizmos = true;
	[UnityEngine.SerializeField]
	int _numOfSegmentsBetweenWaypoints = 5;
	[UnityEngine.SerializeField]
	bool _drawControlPoints = true;
	[UnityEngine.SerializeField]
	bool _isFullLoop;
	BezierAlgorithm _bezier;
	float _timeDelta;


	#endregion

	#region public methods
	public Vector3 GetPositionAtTime(float time)
	{
		// _bezier is created in Awake, so calling this before Awake throws a null reference.
		time /= SecondsForFullLoop;
		return _bezier.GetPointAtTime(time, _isFullLoop);
	}

	public Vector3 GetPositionAtDistance(float distance, float time)
	{
		if (_enableDistanceCalculations) {
			time /= SecondsForFullLoop;
			// Finds the distance already covered at the given time, adds the requested distance,
			// and converts that total back into a curve time.
			float timestamp = _bezier.LookupDistanceOfExistingTime (time);
			float timePointAlongSpline = _bezier.FindTimePointAlongeSplineAtDistance (distance + timestamp);
			return _bezier.GetPointAtTime(timePointAlongSpline, _isFullLoop);
		} else {
			throw new Exception ("In order to use GetPositionAtDistance the EnableDistanceCalculation variable must be set to true at start up so the distance points can be pre-calculated");
		}
	}
	#endregion

	#region unity commands
	public void OnDrawGizmos()
	{
		// This removes entries from the serialized list itself, in the editor as well as at
		// runtime.
		FilterWaypoints ();
		//this will draw the control points and the waypoints
		if (_drawGizmos && WaypointList.Count > 0)
		{
			BezierAlgorithm displayBezier = new BezierAlgorithm (WaypointList.ToArray());

			foreach(BezierWaypoint point in WaypointList)
			{
				if (point != null && point.IsValid)
				{
					Gizmos.color = Color.red;
					Gizmos.DrawSphere(point.LeftControlPoint.CurrentPosition, 0.1f);
					Gizmos.DrawSphere(point.RightControlPoint.CurrentPosition, 0.1f);
					Gizmos.color = Color.white;
					Gizmos.color = Color.green;
					Gizmos.DrawSphere(point.transform.position, 0.1f);
					Gizmos.color = Color.white;
					if (_drawControlPoints)
					{
						Gizmos.DrawLine(point.RightControlPoint.CurrentPosition, point.LeftControlPoint.CurrentPosition);
					}
				}
			}
			// Recomputed on each draw so the sampling step follows inspector edits to the segment
			// count and the waypoint list.
			UpdateTimeDelta();
			//this will draw the curve
			float tempTime = 0.0f;
			// Example: 3 waypoints with 5 segments give a delta of 1/12, so points are drawn at 0,
			// 1/12, 2/12 and so on while the time stays below 1.
			while (tempTime < SecondsForFullLoop)
			{
				Gizmos.color = Color.yellow;
				Gizmos.DrawSphere(displayBezier.GetPointAtTime(tempTime, _isFullLoop), 0.1f);
				Gizmos.color = Color.white;
				tempTime += _timeDelta;
			}
		}
	}

	#endregion

	void Awake()
	{
		FilterWaypoints ();
		_bezier = new BezierAlgorithm (WaypointList.ToArray ());
	}
	

	#region private methods
	void FilterWaypoints() {
		// Walks backwards so that RemoveAt does not shift the indices that are still to be
		// visited.
		for (int i = WaypointList.Count - 1; i >= 0; i--) {
			BezierWaypoint waypoint = WaypointList[i];
			if (waypoint == null || !waypoint.IsValid) {
				WaypointList.RemoveAt (i);
			}
		}
	}

	void UpdateTimeDelta() {
		// Keeps the segment count within 1 to 10 and writes the clamped value back to the
		// serialized field.
		_numOfSegmentsBetweenWaypoints = Mathf.Clamp (_numOfSegmentsBetweenWaypoints, 1, 10);
		// There are (segments + 1) steps between each pair of waypoints, spread over the whole 0
		// to 1 range. Example: 4 waypoints with 2 segments give 1/(3*3) = 1/9. With 0 or 1
		// waypoints the step is 1.
		_timeDelta = WaypointList.Count > 1 ? 1.0f/((_numOfSegmentsBetweenWaypoints + 1) * (WaypointList.Count - 1)) : 1.0f;
	}

	void Start() {
		// Start runs after Awake, so _bezier already exists when the distance lists are built.
		if (_enableDistanceCalculations) {
			_bezier.SetUpDistanceLists (_isFullLoop);
		}
	}
	#endregion
}
