// Stand-in for the Bezier path asset's BezierAlgorithm and BezierControlPoint: the curve through the waypoints is one cubic Bezier segment per pair of consecutive waypoints (from a waypoint, out by its right control point, in by the next one's left control point), each segment taking an equal share of time 0..1; distances along it are measured from samples.
// The asset works on the game's own BezierWaypoint and BezierControlPointSide, so this folder is compiled into the game's assembly (src/WarriorMonk.csproj), as Unity compiles such an asset with the game's scripts.
using System.Collections.Generic;
using UnityEngine;

public class BezierAlgorithm
{
	private const int SamplesPerSegment = 32;
	private readonly BezierWaypoint[] _waypoints;
	private readonly List<float> _times = new List<float>();
	private readonly List<float> _distances = new List<float>();
	private bool _loop;

	public BezierAlgorithm(BezierWaypoint[] waypoints)
	{
		_waypoints = waypoints;
	}

	// time 0..1 over the whole curve; with loop, a last segment returns to the first waypoint
	public Vector3 GetPointAtTime(float time, bool loop)
	{
		int count = _waypoints.Length;
		if (count == 0)
		{
			return Vector3.zero;
		}
		if (count == 1)
		{
			return _waypoints[0].transform.position;
		}
		int segments = loop ? count : count - 1;
		float scaled = (loop ? Mathf.Repeat(time, 1f) : Mathf.Clamp01(time)) * segments;
		int i = Mathf.Min(Mathf.FloorToInt(scaled), segments - 1);
		float u = scaled - i;
		BezierWaypoint from = _waypoints[i];
		BezierWaypoint to = _waypoints[(i + 1) % count];
		Vector3 p0 = from.transform.position;
		Vector3 p1 = from.RightControlPoint.CurrentPosition;
		Vector3 p2 = to.LeftControlPoint.CurrentPosition;
		Vector3 p3 = to.transform.position;
		float v = 1f - u;
		return p0 * (v * v * v) + p1 * (3f * v * v * u) + p2 * (3f * v * u * u) + p3 * (u * u * u);
	}

	public void SetUpDistanceLists(bool loop)
	{
		_loop = loop;
		_times.Clear();
		_distances.Clear();
		int count = _waypoints.Length;
		int samples = Mathf.Max(loop ? count : count - 1, 1) * SamplesPerSegment;
		float distance = 0f;
		Vector3 previous = GetPointAtTime(0f, loop);
		for (int k = 0; k <= samples; k++)
		{
			float time = (float)k / samples;
			Vector3 point = GetPointAtTime(time, loop);
			distance += (point - previous).magnitude;
			previous = point;
			_times.Add(time);
			_distances.Add(distance);
		}
	}

	// the distance along the curve from its start to the point at this time
	public float LookupDistanceOfExistingTime(float time)
	{
		if (_times.Count == 0)
		{
			return 0f;
		}
		time = _loop ? Mathf.Repeat(time, 1f) : Mathf.Clamp01(time);
		return Interpolate(_times, _distances, time);
	}

	// the time at which the curve is this far from its start; with loop, distances past the end wrap around
	public float FindTimePointAlongeSplineAtDistance(float distance)
	{
		if (_distances.Count == 0)
		{
			return 0f;
		}
		float total = _distances[_distances.Count - 1];
		if (total <= 0f)
		{
			return 0f;
		}
		distance = _loop ? Mathf.Repeat(distance, total) : Mathf.Clamp(distance, 0f, total);
		return Interpolate(_distances, _times, distance);
	}

	// the value of "to" where "from" (ascending) equals x, linear between samples
	private static float Interpolate(List<float> from, List<float> to, float x)
	{
		for (int k = 1; k < from.Count; k++)
		{
			if (x <= from[k])
			{
				float span = from[k] - from[k - 1];
				float f = span > 0f ? (x - from[k - 1]) / span : 0f;
				return to[k - 1] + (to[k] - to[k - 1]) * f;
			}
		}
		return to[to.Count - 1];
	}
}

public class BezierControlPoint : MonoBehaviour
{
	public BezierControlPointSide Side;

	public Vector3 CurrentPosition
	{
		get { return transform.position; }
		set { transform.position = value; }
	}
}
