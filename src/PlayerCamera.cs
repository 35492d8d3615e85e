/*
 * Wraps a camera whose following is done by a PlayerWindowedCamera on the same object, added if
 * missing. The target, tracing flag and lowest y are forwarded to it. The zoom is stored as a
 * multiple of the default orthographic size and can be animated with an eased float animation that
 * this component ticks each frame.
 */
using Garlalor.Utils;
using Garlalor.Utils.Animation;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PlayerCamera : MonoBehaviour {
    [SerializeField] Transform _target;
    
    Camera _camera;
    bool _isRunningMode;
    float _curCameraScale;
    
    FloatAnim _scaleAnim;
    
    public PlayerWindowedCamera RunCamera { get; private set; }
    
    public float LowestCameraY{
        get{
            return RunCamera.LowestCameraY;
        }
    }
    
    public float Scale {
        get { return _curCameraScale; }
        set {
            _curCameraScale = value;
            // For example, a value of 0.8 sets the orthographic size to 0.8 times the default.
            _camera.orthographicSize = CameraUtil.DefaultOrthographicSize * value;
        }
    }
    
    public Transform TraceTarget {
        get { 
            return _target;
        }
        set{
            _target = value;
            RunCamera.Target = _target;
        }
    }
    
    public bool IsTracing {
        get {
            return RunCamera.IsTracing;
        }
        set{
            RunCamera.IsTracing = value;
        }
    }

    void Awake () {
        RunCamera = gameObject.GetComponentAndCreateIfNonExist<PlayerWindowedCamera>();
        // With no target assigned in the inspector, the first Player found in the scene is used,
        // if there is one.
        if(_target == null){
            var player = FindObjectOfType(typeof(Player)) as Player;
            if(player != null){
                _target = player.transform;
            }
        }
        RunCamera.Target = _target;
        _camera = camera;
    }
    
    void OnDisable () {
        StopScaleAnim();
    }
    
	void Update () {
        if(_scaleAnim != null){
            _scaleAnim.Update();
        }
	}
    
    public void AnimToScale (float targetScale, float time) {
        // A new animation starts only when none exists, when the running one heads to a different
        // value, or when it is idle and the scale differs. For example, calling with 1.5 while
        // already animating to 1.5 does nothing, whereas calling with 2 restarts from the current
        // scale.
        if(_scaleAnim == null || (_scaleAnim.IsAnimating && _scaleAnim.TargetValue != targetScale || !_scaleAnim.IsAnimating && _curCameraScale != targetScale)){
            StopScaleAnim();
            _scaleAnim = new FloatAnim(_curCameraScale, targetScale, time, AnimEaseType.QuadEaseOut);
            _scaleAnim.OnUpdate = (value)=>{
                Scale = value;
            };
            _scaleAnim.Start();
        }
    }

    public void Shake () {
        Go.to(transform, 0.3f, new GoTweenConfig().shake(Vector3.up * 0.5f));
    }

    /// <summary>
    /// Stops the shake tween and any zoom animation before resetting the follow camera, so neither
    /// keeps running afterwards.
    /// </summary>
    public void Reset (bool isWindowMode = true) {
        Go.killAllTweensWithTarget(transform);
        StopScaleAnim();
        RunCamera.Reset(isWindowMode);
    }

    public void StopScaleAnim () {
        if(_scaleAnim != null){
            _scaleAnim.Stop();
        }
    }
}
