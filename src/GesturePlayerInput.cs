/*
 * Touch input for the gesture scheme. A touch start inside the input area and not over UI fires
 * jump, a long tap there fires glide start, and any touch up fires glide end. A downward swipe
 * fires stomp at most once per swipe. _isTapping backs IsJumping from an accepted touch start to
 * the next touch up.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class GesturePlayerInput : PlayerInputBase {

    /// <summary>
    /// Cleared at each swipe start and set once a stomp fires, limiting each swipe to one stomp.
    /// </summary>
    private bool _isSwipeUsed;	

    private bool _isTapping;

    private Rect _inputRect = new Rect(0, 0, Screen.width, Screen.height * 0.8f);

    public override bool IsJumping {
        get {
            return _isTapping;
        }
    }

    void Awake() {
        // The area is the full width and y from 0 to 80% of the screen height, recomputed from the
        // screen size at wake.
        _inputRect = new Rect(0, 0, Screen.width, Screen.height * 0.8f);
    }

    void OnEnable() {
        EasyTouch.On_LongTap += OnLongTap;
        EasyTouch.On_SwipeStart += OnSwipeStart;
        EasyTouch.On_Swipe += OnSwipe;
        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchUp += OnTouchUp;
    }

    void OnDisable() {
        EasyTouch.On_LongTap -= OnLongTap;
        EasyTouch.On_SwipeStart -= OnSwipeStart;
        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
    }

    void OnTouchUp(Gesture gesture) {
        // Not filtered by area or IsInputEnabled, so glide end fires on every finger lift.
        _isTapping = false;
        if (OnGlideEndInputTrigger != null) {
            OnGlideEndInputTrigger();
        }
    }

    void OnTouchStart(Gesture gesture) {
        if (IsInputEnabled && IsInValidTouchArea(gesture)) {
            _isTapping = true;
            if (OnJumpInputTrigger != null) {
                OnJumpInputTrigger();
            }    
        }
    }

    void OnSwipeStart(Gesture gesture) {
        _isSwipeUsed = false;
    }

    void OnSwipe(Gesture gesture) {
        // A swipe must be downward and have lasted more than 0.03 seconds; the used flag is only
        // set when a stomp handler exists.
        if (!_isSwipeUsed && IsInputEnabled && gesture.swipe == EasyTouch.SwipeType.Down && gesture.actionTime > 0.03f) {
        	if (OnStompInputTrigger != null) {
	            _isSwipeUsed = true;
	            OnStompInputTrigger();
	        }
        }
    }

    void OnLongTap(Gesture gesture) {
        if (IsInputEnabled && IsInValidTouchArea(gesture)) {
            if (OnGlideStartInputTrigger != null) {
                OnGlideStartInputTrigger();
            }
        }
    }

    /// <summary>
    /// Passes only when no UI collider is under the finger and the point lies within _inputRect.
    /// </summary>
    bool IsInValidTouchArea(Gesture gesture) {
        var ray = CameraManager.Instance.UICamera.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, -10));
        return !Physics.Raycast(
                ray,
                Vector3.forward,
                float.PositiveInfinity,
                UnityLayers.UIMask) && gesture.IsInRect(_inputRect);
    }
}
