// Stand-in for GoKit's GoSpline: a path through the given nodes, followed in straight pieces of equal time.
using UnityEngine;

public class GoSpline
{
	private readonly Vector3[] _nodes;

	public GoSpline(Vector3[] nodes, bool straightLines = false)
	{
		_nodes = nodes;
	}

	internal Vector3 GetPointOnPath(float t)
	{
		if (_nodes.Length == 1)
		{
			return _nodes[0];
		}
		int segments = _nodes.Length - 1;
		int i = Mathf.Clamp(Mathf.FloorToInt(t * segments), 0, segments - 1);
		float u = t * segments - i;
		return _nodes[i] + (_nodes[i + 1] - _nodes[i]) * u;
	}
}
