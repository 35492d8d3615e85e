/*
 * Builds a top edge from two child nodes placed at the box collider's top corners and tests which
 * side of it a point lies on, as OneWayPlatform does. The edge's deltas are taken at awake and
 * again each time the level component becomes active, so later rotation changes are seen.
 */
using UnityEngine;

using Garlalor.WarriorMonk;

public class RotatablePlatform : MonoBehaviour
{
	[SerializeField] Transform _leftNode;
	[SerializeField] Transform _rightNode;

	Vector3 _colliderTopPosition;

	float _deltaX;
	float _deltaY;

	public Vector3 RightNodePosition
	{
		get { return _rightNode.position; }
	}

	public bool IsAbovePlatform(Vector3 pos)
	{
		// This is a 2D cross product of the edge and the point's offset, positive on the upper
		// side of the left-to-right edge. For edge (10,0) and a point 1 above, 10*1 - 0 = 10 > 0.
		return _deltaX * (pos.y - _leftNode.position.y) - _deltaY * (pos.x - _leftNode.position.x) > 0;
	}

	void Awake()
	{
		BoxCollider bc = GetComponent<BoxCollider>();
	    // Nodes sit at the box's left and right ends, 0.1 below its top face.
	    _leftNode.localPosition = new Vector3(bc.center.x - bc.size.x / 2, bc.center.y + bc.size.y / 2 - 0.1f, 0);
	    _rightNode.localPosition = new Vector3(bc.center.x + bc.size.x / 2, _leftNode.localPosition.y, 0);
	    OnBecomeActive();

		if (GetComponent<LevelComponentConfig>() != null)
		{
			GetComponent<LevelComponentConfig>().OnBecomeActive = OnBecomeActive;
		}
	}

	private void OnBecomeActive()
	{
		this._deltaX = this._rightNode.position.x - this._leftNode.position.x;
		this._deltaY = this._rightNode.position.y - this._leftNode.position.y;		
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		if (_leftNode != null && _rightNode != null)
		{
			Gizmos.DrawLine(_leftNode.position, _rightNode.position);
		}
		Gizmos.color = Color.white;
	}
}
