/*
 * Inspector data holder linking a finite level config to its Bezier waypoint and marker view.
 */
using UnityEngine;
using Garlalor.Kit;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class FiniteLevelMark : MonoBehaviour {
	
	[SerializeField] public FiniteLevelConfig Level;
	[SerializeField] public BezierWaypoint CurvePoint;
	[SerializeField] public FiniteLevelMarkView View;
}
