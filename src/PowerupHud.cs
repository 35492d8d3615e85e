/*
 * Each frame, mirrors the player's power-up state onto HUD icons: lotus flight, coin magnet, coin
 * multiplier and walk on water. The three timed skills make their icons blink with a ping-pong
 * alpha animation during their last 1.5 seconds, and the icons return to white once blinking
 * stops. Nothing updates until SetPlayer has supplied a player.
 */
using Garlalor.Utils.Animation;
using UnityEngine;

public class PowerupHud : MonoBehaviour {
    [SerializeField]
    tk2dSprite _lotusIcon = null;
    [SerializeField]
    tk2dSprite _shellIcon = null;
    [SerializeField]
    tk2dSprite _prayerwheelIcon = null;
    [SerializeField]
    tk2dSprite _walkOnWaterIcon = null;
    [SerializeField]
    GameObject _canWalkOnWaterIcon = null;

    public GameObject CanWalkOnWaterIcon { get { return _canWalkOnWaterIcon; } }

    Player _player;
    ColorAnim _shellColorAnim;
    ColorAnim _prayerwheelColorAnim;
    ColorAnim _walkingOnWaterColorAnim;

    public void SetPlayer(Player player) { _player = player; }

	void Awake () {
        // Each animation ping-pongs over 0.3 s between the icon's colour at Awake time and
        // transparent white; OnUpdate writes every frame's colour back to the sprite.
        _shellColorAnim = new ColorAnim(_shellIcon.color, new Color(1f, 1f, 1f, 0f), 0.3f, AnimEaseType.Linear, AnimLoopType.PingPong);
        _shellColorAnim.OnUpdate = (color) => _shellIcon.color = color;

        _prayerwheelColorAnim = new ColorAnim(_prayerwheelIcon.color, new Color(1f, 1f, 1f, 0f), 0.3f, AnimEaseType.Linear, AnimLoopType.PingPong);
        _prayerwheelColorAnim.OnUpdate = (color) => _prayerwheelIcon.color = color;

        _walkingOnWaterColorAnim = new ColorAnim(_walkOnWaterIcon.color, new Color(1f, 1f, 1f, 0f), 0.3f, AnimEaseType.Linear, AnimLoopType.PingPong);
        _walkingOnWaterColorAnim.OnUpdate = (color) => _walkOnWaterIcon.color = color;
    }
	
	void Update () {
        if (_player != null) {
            _lotusIcon.gameObject.SetActive(_player.Model.IsFlyingOnLotus);
            _shellIcon.gameObject.SetActive(_player.Model.CoinMagnetSkill.IsActive);
            // Blinking begins below 1.5 s remaining. For example, at 1.2 s left the animation is
            // started once, then advanced every frame by Update.
            if (_player.Model.CoinMagnetSkill.IsActive && _player.Model.CoinMagnetSkill.RemainingTime < 1.5f) {
                if (!_shellColorAnim.IsAnimating) _shellColorAnim.Start();
                _shellColorAnim.Update();
            } else {
                // Stopping resets the colour to white, so the next activation does not begin
                // partly faded.
                if (_shellColorAnim.IsAnimating) {
                    _shellColorAnim.Stop();
                    _shellIcon.color = Color.white;
                }
            }

            _prayerwheelIcon.gameObject.SetActive(_player.Model.CoinMultiplierSkill.IsActive);
            if (_player.Model.CoinMultiplierSkill.IsActive && _player.Model.CoinMultiplierSkill.RemainingTime < 1.5f) {
                if (!_prayerwheelColorAnim.IsAnimating) _prayerwheelColorAnim.Start();
                _prayerwheelColorAnim.Update();
            } else {
                if (_prayerwheelColorAnim.IsAnimating) {
                    _prayerwheelColorAnim.Stop();
                    _prayerwheelIcon.color = Color.white;
                }
            }

            // This indicator is forced off every frame, so any other code that activates it is
            // overridden on the next Update.
            _canWalkOnWaterIcon.SetActive(false);
            _walkOnWaterIcon.gameObject.SetActive(_player.Model.WalkOnWaterSkill.IsActive);
                if (_player.Model.WalkOnWaterSkill.IsActive && _player.Model.WalkOnWaterSkill.RemainingTime < 1.5f) {
                    if (!_walkingOnWaterColorAnim.IsAnimating) _walkingOnWaterColorAnim.Start();
                    _walkingOnWaterColorAnim.Update();
                } else {
                    if (_walkingOnWaterColorAnim.IsAnimating) {
                        _walkingOnWaterColorAnim.Stop();
                        _walkOnWaterIcon.color = Color.white;
                    }
                }
            
        }
	}
}
