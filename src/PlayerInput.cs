/*
 * Combines the touch scheme chosen by Settings.IsButtonControlEnabled with the pad input behind
 * one interface. Subscriptions, the enabled flag and IsJumping all go to both the current touch
 * input and the pad. CurrentTouchInput reads the setting on every access, so the setting must stay
 * the same between a Subscribe call and its matching Unsubscribe; otherwise handlers are removed
 * from the other component and stay on the old one. Reset enables only the matching touch
 * component.
 */
using System;
using UnityEngine;
using Garlalor.WarriorMonk;

public class PlayerInput : MonoBehaviour {

    [SerializeField]
    private GesturePlayerInput _gesturePlayerInput;

    [SerializeField]
    private ButtonPlayerInput _buttonPlayerInput;

    [SerializeField]
    private PadPlayerInput _padPlayerInput;

    public PlayerInputBase CurrentTouchInput {
        get {
            // The casts give both branches of the conditional the common type PlayerInputBase.
            return Settings.IsButtonControlEnabled ? (PlayerInputBase)_buttonPlayerInput : (PlayerInputBase)_gesturePlayerInput;
        }
    }

    public bool Enabled {
        set {
            // Only the touch input current at this moment and the pad are changed; the other touch
            // input keeps its old flag.
            CurrentTouchInput.IsInputEnabled = value;
            _padPlayerInput.IsInputEnabled = value;
        }
    }

    public bool IsJumping {
        get {
            // True if either the active touch input or the pad reports a held jump; the pad always
            // reports false.
            return CurrentTouchInput.IsJumping || _padPlayerInput.IsJumping;
        }
    }

    /// <summary>
    /// Toggling enabled runs each component's OnEnable or OnDisable, so only the chosen touch input
    /// keeps its EasyTouch handlers attached.
    /// </summary>
    public void Reset() {
        if (Settings.IsButtonControlEnabled) {
            _gesturePlayerInput.enabled = false;
            _buttonPlayerInput.enabled = true;
        } else {
            _gesturePlayerInput.enabled = true;
            _buttonPlayerInput.enabled = false;
        }
        // Runs after the enable switch so Reset acts on the component that is now active.
        CurrentTouchInput.Reset();
    }

    public void SubscribeJumpEvent(Action jump) {
        CurrentTouchInput.OnJumpInputTrigger += jump;
        _padPlayerInput.OnJumpInputTrigger += jump;
    }

    public void UnsubscribeJumpEvent(Action jump) {
        CurrentTouchInput.OnJumpInputTrigger -= jump;
        _padPlayerInput.OnJumpInputTrigger -= jump;
    }

    public void SubscribeGlideEvent(Action startGlide, Action stopGlide) {
        CurrentTouchInput.OnGlideStartInputTrigger += startGlide;
        CurrentTouchInput.OnGlideEndInputTrigger += stopGlide;
        _padPlayerInput.OnGlideStartInputTrigger += startGlide;
        _padPlayerInput.OnGlideEndInputTrigger += stopGlide;
    }

    public void UnsubscribeGlideEvent(Action startGlide, Action stopGlide) {
        CurrentTouchInput.OnGlideStartInputTrigger -= startGlide;
        CurrentTouchInput.OnGlideEndInputTrigger -= stopGlide;
        _padPlayerInput.OnGlideStartInputTrigger -= startGlide;
        _padPlayerInput.OnGlideEndInputTrigger -= stopGlide;
    }

    public void SubscribeStompEvent(Action stomp) {
        CurrentTouchInput.OnStompInputTrigger += stomp;
        _padPlayerInput.OnStompInputTrigger += stomp;
    }

    public void UnsubscribeStompEvent(Action stomp) {
        CurrentTouchInput.OnStompInputTrigger -= stomp;
        _padPlayerInput.OnStompInputTrigger -= stomp;
    }
}
