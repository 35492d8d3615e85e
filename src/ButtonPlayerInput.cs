/*
 * Turns EasyTouch touches into the jump, stomp and glide events inherited from PlayerInputBase by
 * splitting the screen into left and right halves, each spanning y from 0 to 80% of the screen
 * height. The half chosen by _rightAreaForJump fires jump on touch start, glide start on long tap
 * and glide end on touch up. A touch start in the other half fires stomp and blocks a glide for
 * the rest of that touch. Touches over a UI collider are ignored, and Reset shows and fades the
 * two hint icons only when button control is on.
 */
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class ButtonPlayerInput : PlayerInputBase {
    [SerializeField]
    private tk2dSprite _leftIcon;
    [SerializeField]
    private tk2dSprite _rightIcon;

	[SerializeField]
	private bool _rightAreaForJump;

    /// <summary>
    /// Set when a touch fires stomp and cleared at every accepted touch start, so one touch cannot
    /// both stomp and start a glide.
    /// </summary>
    private bool _isAlreadyStompedThisTouch = false;
    /// <summary>
    /// Backs IsJumping: true from an accepted touch start until any touch ends.
    /// </summary>
    private bool _isTapping;
    private Rect _leftRect;
    private Rect _rightRect;

    public override bool IsJumping {
        get {
            return _isTapping;
        }
    }

    public bool IsRightAreaForJump {
        get {
            return _rightAreaForJump;
        }
        set {
            _rightAreaForJump = value;
        }
    }

    /// <summary>
    /// Shows or hides the whole object by the setting; when shown, both icons restart fully opaque
    /// and fade to transparent over 60 seconds.
    /// </summary>
    public override void Reset() {
        gameObject.SetActive(Settings.IsButtonControlEnabled);
        if (Settings.IsButtonControlEnabled) {
            _leftIcon.color = Color.white;
            _rightIcon.color = Color.white;
            // Killing running tweens first keeps repeated Reset calls from stacking competing
            // fades on the same icon.
            Go.killAllTweensWithTarget(_leftIcon);
            Go.killAllTweensWithTarget(_rightIcon);
            Go.to(_leftIcon, 60, new GoTweenConfig().colorProp("color", new Color(1, 1, 1, 0), false));
            Go.to(_rightIcon, 60, new GoTweenConfig().colorProp("color", new Color(1, 1, 1, 0), false));    
        }
    }

    void Awake() {
        // Computed once from the screen size, so a later resolution change is not picked up; for
        // example 1920x1080 gives left (0,0,960,864) and right (960,0,960,864), and integer
        // division makes an odd width lose one pixel.
        _leftRect = new Rect(0, 0, Screen.width / 2, Screen.height * 0.8f);
        _rightRect = new Rect(Screen.width / 2, 0, Screen.width / 2, Screen.height * 0.8f);

        // Pins each icon 0.3 world units inside the UI camera's left or right edge, offset by half
        // its width so the whole sprite stays on screen.
        float halfWidth = CameraUtil.GetCameraHalfWidth(CameraManager.Instance.UICamera);
        _leftIcon.transform.SetPositionX(-halfWidth + _leftIcon.GetBounds().size.x / 2 + 0.3f);
        _rightIcon.transform.SetPositionX(halfWidth - _rightIcon.GetBounds().size.x / 2 - 0.3f);
    }	

    void OnEnable() {
        EasyTouch.On_LongTap += OnLongTap;
        EasyTouch.On_TouchStart += OnTouchStart;
        EasyTouch.On_TouchUp += OnLongTapEnd;
    }

    void OnDisable() {
        EasyTouch.On_LongTap -= OnLongTap;
        EasyTouch.On_TouchStart -= OnTouchStart;
        EasyTouch.On_TouchUp -= OnLongTapEnd;
    }

    void OnLongTap(Gesture gesture) {
        // The stomp flag keeps a touch that already stomped from also starting a glide.
        if (!IsInputEnabled || IfHitGUI(gesture) || _isAlreadyStompedThisTouch) return;

		if (IsRightAreaForJump && gesture.IsInRect(_rightRect) || 
			!IsRightAreaForJump && gesture.IsInRect(_leftRect)) {
            if (OnGlideStartInputTrigger != null) {
                OnGlideStartInputTrigger();
            }
        }
    }

    void OnLongTapEnd(Gesture gesture) {
        // Cleared before the guard so IsJumping drops whenever any touch ends, even one over the
        // UI or while input is disabled.
        _isTapping = false;

        if (!IsInputEnabled || IfHitGUI(gesture)) return;

		if (IsRightAreaForJump && gesture.IsInRect(_rightRect) || 
			!IsRightAreaForJump && gesture.IsInRect(_leftRect)) {
            if (OnGlideEndInputTrigger != null) {
                OnGlideEndInputTrigger();
            }
        }
    }

    void OnTouchStart(Gesture gesture) {
        if (!IsInputEnabled || IfHitGUI(gesture)) return;

        _isTapping = true;

        // Each accepted touch starts with a fresh stomp state.
        _isAlreadyStompedThisTouch = false;

		if (IsRightAreaForJump) {
			if (gesture.IsInRect(_rightRect)) {
	            if (OnJumpInputTrigger != null) {
	                OnJumpInputTrigger();
	            }
	        } else if (gesture.IsInRect(_leftRect)) {
	            if (OnStompInputTrigger != null) {
	                OnStompInputTrigger();
	                // Only marked when a stomp handler exists, so with no subscriber a later long
	                // tap can still glide.
	                _isAlreadyStompedThisTouch = true;
	            }
			}
		} else {
			if (gesture.IsInRect(_leftRect)) {
	            if (OnJumpInputTrigger != null) {
	                OnJumpInputTrigger();
	            }
	        } else if (gesture.IsInRect(_rightRect)) {
	            if (OnStompInputTrigger != null) {
	                OnStompInputTrigger();
	                _isAlreadyStompedThisTouch = true;
	            }
			}
		}
    }

    /// <summary>
    /// Converts the touch into UI camera world space at depth -10, then casts along +z against the
    /// UI mask; true means a UI collider lies under the finger.
    /// </summary>
    private bool IfHitGUI(Gesture gesture) {
        var ray = CameraManager.Instance.UICamera.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, -10));
        return Physics.Raycast(
            ray,
            Vector3.forward,
            float.PositiveInfinity,
            UnityLayers.UIMask);
    }
}
