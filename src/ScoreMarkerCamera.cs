/*
 * Keeps this camera's x on TraceTarget's x each LateUpdate; y and z stay unchanged.
 */
using Garlalor.Utils;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ScoreMarkerCamera : MonoBehaviour {
    public Transform TraceTarget { get; set; }
    
    public void LateUpdate () {
        transform.SetPositionX(TraceTarget.position.x);
    }
}
