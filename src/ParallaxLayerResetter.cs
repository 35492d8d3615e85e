/*
 * Leapfrogs one of two connected parallax layers so the background appears endless. Every 0.2 s it
 * checks this layer's local x. If the layer has drifted left past its trigger, it jumps to just
 * right of the connected layer. If it has drifted right past the left-side threshold, it jumps to
 * just left of the connected layer.
 */
using System.Collections;
using Garlalor.Utils;
using UnityEngine;

public class ParallaxLayerResetter : MonoBehaviour {
    [SerializeField] ParallaxLayerResetter _connectedLayer;
    [SerializeField] float _localXToTriggerReset;
    [SerializeField] float _distanceAfterToAppend;
    
    Transform _transform;
    
    public Transform Transform {
        get { return _transform; } 
    }
    
    public float DistanceAfterToAppend {
        get { return _distanceAfterToAppend; } 
        set { _distanceAfterToAppend = value; } 
    }

    public float LocalXToTriggerReset {
        get{ return _localXToTriggerReset; } 
        set{ _localXToTriggerReset = value; }
    }
    
    float _localXToTriggerResetToLeft;
    
    void Awake () {
        _transform = transform;
        // This is computed once, so later calls to either setter do not change it. For example,
        // with a trigger of 0 and append distances of 20 and 20, the left-side threshold is 40.
        _localXToTriggerResetToLeft = _localXToTriggerReset + _distanceAfterToAppend + _connectedLayer.DistanceAfterToAppend;
    }
    
    void OnEnable () {
        StartCoroutine(CheckIfCanTriggerReset());
    }

    IEnumerator CheckIfCanTriggerReset () {
        while(true){
            if(CanTriggerResetToRight()){
                // The checks use local x, but the move sets world x relative to the connected
                // layer.
                _transform.SetPositionX(_connectedLayer.Transform.position.x + _connectedLayer.DistanceAfterToAppend);
            }else if(CanTriggerResetToLeft()){
                _transform.SetPositionX(_connectedLayer.Transform.position.x - _distanceAfterToAppend);
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    bool CanTriggerResetToRight () {
        // The 0.5 margin keeps a layer sitting exactly on its threshold from jumping on every
        // check.
        return _transform.localPosition.x < _localXToTriggerReset - 0.5f;
    }
    
    bool CanTriggerResetToLeft () {
        return _transform.localPosition.x > _localXToTriggerResetToLeft + 0.5f;
    }
}
