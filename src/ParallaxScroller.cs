/*
 * Drives the parallax scroller's layers from the movement of a target and a camera. Each frame it
 * turns the target's x offset from the start point, and the camera's height above the lowest
 * camera y, into a smoothed scroll delta and passes it to Parallax.Scroll. It also slowly tints
 * the background and middleground sprites. While the component is enabled, it replaces the
 * parallax camera's background colour and restores it on disable.
 */
using System.Collections.Generic;
using Garlalor.Utils;
using ThinksquirrelSoftware.Thinkscroller;
using UnityEngine;

public class ParallaxScroller : MonoBehaviour {
    [SerializeField] Color _cameraColor = Color.white;
    [SerializeField] Vector2 _scrollSpeed = new Vector2(0.2f, 0.05f);
    [SerializeField] Transform _target;
    [SerializeField] Transform _sceneCameraTransform;
    
    [SerializeField] Transform _backgroundGroup;
    [SerializeField] Transform _middlegroundGroup;
    [SerializeField] List<tk2dSprite> _backgrounds;
    [SerializeField] List<tk2dSprite> _middlegrounds;
    [SerializeField] Color _srcColor;
    [SerializeField] Color _destColor;
    
    Color _lastCameraColor;
    float _startX;
    float _curScrollX;
    float _curScrollY;
    float _lowestCameraY;
    Vector2 _scrollVector;
    
    /// <summary>
    /// Set by Reset so that the next frame scrolls only the vector Reset prepared, without
    /// smoothing from stale values.
    /// </summary>
    bool _skipUpdateScroll;
    
    public Transform Target {
        get { 
            return _target;
        }
        set {
            _target = value;
        }
    }

    public List<tk2dSprite> Backgrounds {
        get {
            return _backgrounds;
        }
    }

    public List<tk2dSprite> Middlegrounds {
        get {
            return _middlegrounds;
        }
    }

    public Transform BackgroundGroup {
        get { return _backgroundGroup; } 
    }

    public Transform MiddlegroundGroup {
        get { return _middlegroundGroup; } 
    }
    
    public void Reset(){
        // Restarts the scroll from zero at the target's current x. The y delta is applied
        // immediately, without lerp, so after the layers reset they jump straight to the camera's
        // current height.
        Parallax.ResetAllObjectLayers();
        _startX = _target.position.x;
        _curScrollX = 0;
        _scrollVector.x = 0;
        _curScrollY = 0;
        UpdateCurScrollY(false);
        _skipUpdateScroll = true;
    }
    
    void Awake () {
        if(_sceneCameraTransform == null){
            _sceneCameraTransform = Camera.main.transform;
        }
        if(_target == null){
            _target = _sceneCameraTransform;
        }
    }

    void Start () {
        // The camera clears only depth, so it draws over what has already been rendered instead of
        // filling its own colour.
        _sceneCameraTransform.camera.clearFlags = CameraClearFlags.Depth;
        // The scene camera must carry a PlayerCamera. Its lowest y is the baseline for vertical
        // scroll. This is read before Reset, which needs it.
        _lowestCameraY = _sceneCameraTransform.GetComponent<PlayerCamera>().LowestCameraY;
        Reset();
    }
    
    void OnEnable () {
        _lastCameraColor = Parallax.instance.camera.backgroundColor;
        Parallax.instance.camera.backgroundColor = _cameraColor;
    }
    
    void OnDisable () {
        if(Parallax.instance != null){
            Parallax.instance.camera.backgroundColor = _lastCameraColor;
        }
    }

    void Update () {
        if(!_skipUpdateScroll){
            UpdateCurScrollX();
            UpdateCurScrollY(true);
        }
        Parallax.Scroll(_scrollVector);
        _skipUpdateScroll = false;
        
        // PingPong at 0.02 per second moves from source to destination colour in 50 s and back in
        // another 50 s.
        Color newColor = Color.Lerp(_srcColor, _destColor, Mathf.PingPong(Time.time * 0.02f, 1));
        
        for(int i = 0; i < _backgrounds.Count; ++i){
            _backgrounds[i].color = newColor;
        }
        
        for(int i = 0; i < _middlegrounds.Count; ++i){
            _middlegrounds[i].color = newColor;
        }
    }
    
    /// <summary>
    /// Moves the scroll position toward the goal by a factor of deltaTime times 10, and passes on
    /// only the change. For example, with a start x of 0, a target at 100 and a speed of 0.2, the
    /// goal is 20. At deltaTime 0.02, one frame moves from 0 to 4, so the x delta is 4.
    /// </summary>
    void UpdateCurScrollX () {
        float thisScrollX = (_target.position.x - _startX);
        var deltaScrollX = Mathf.Lerp(_curScrollX, thisScrollX * _scrollSpeed.x, Time.deltaTime * 10);
        _scrollVector.x = deltaScrollX - _curScrollX;
        _curScrollX = deltaScrollX;
    }
    
    /// <summary>
    /// Same scheme as the x axis, but based on the camera's height above the lowest camera y.
    /// Without lerp, the position snaps to the goal, and the whole offset becomes this frame's
    /// delta.
    /// </summary>
    void UpdateCurScrollY (bool useLerp) {
        float y = _sceneCameraTransform.transform.position.y - _lowestCameraY;
        float thisScrollY = (y * _scrollSpeed.y);
        float curScrollY = useLerp?
            Mathf.Lerp(_curScrollY, thisScrollY, Time.deltaTime * 10)
            : thisScrollY;
        _scrollVector.y = curScrollY - _curScrollY;
        _curScrollY = curScrollY;
    }
}
