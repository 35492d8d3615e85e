/*
 * The chaser follows the player from behind, at a speed taken from the player's ground speed less
 * a term that scales with the allowed gap. Its X is clamped to stay between 3.5 units and the
 * allowed gap behind the player, and if it falls further back it catches up fast. A cooldown holds
 * it idle for a while. When the player is dead it speeds forward and upward. It moves back to its
 * ready position on each respawn through the model's OnRespawn event.
 */
using UnityEngine;
using Garlalor.Event;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class PlayerChaser : MonoBehaviour
{
	[SerializeField]
	private Player _player;
	[SerializeField]
	private Animation _kylin;
	[SerializeField]
	private float _distanceToStartBiteAnim;

    private float _chaseSpeed;
    private Transform _transform;
	/// <summary>
	/// This holds an absolute Time.time value; the cooldown ends once Time.time passes it.
	/// </summary>
	private float _cooldownStopTime;

	[SerializeField]
	private float _maxDistanceFromPlayerStage3 = 10f;
	[SerializeField]
	private float _maxDistanceFromPlayerStage2 = 18f;
	[SerializeField]
	private float _maxDistanceFromPlayerStage1 = 30f;

	public bool IsCoolingdown { get; private set; }

	public void StartCooldown(float duration = 5)
	{
		IsCoolingdown = true;
		_cooldownStopTime = Time.time + duration;
		_kylin.CrossFade("Idle");
	}

	public void StopCooldown()
	{
		IsCoolingdown = false;
		_kylin.CrossFade("Chase");
	}

	public void ShowAndCooldown(float duration)
    {
		Show();
		StartCooldown(duration);
    }

	public void Show()
	{
		// The chaser is shown only when the current game mode has one; otherwise it stays hidden.
		if(InGameData.CurrentGame != null && InGameData.CurrentGame.HasChaser)
		{
			gameObject.SetActive(true);
			SetToReadyPositionOfChasingPlayer(_player.transform.position);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void Awake()
	{
		_transform = transform;
	}


	void Start()
	{
		IsCoolingdown = false;
		// The ready position is the stage 1 distance behind the player, at the player's height.
		_player.Model.OnRespawn += SetToReadyPositionOfChasingPlayer;
		SetToReadyPositionOfChasingPlayer(_player.transform.position);
	}

    void Update()
    {
		var x = _transform.position.x;
		var y = _transform.position.y;
		//if player is dead, we update speed and ignore the min distance check.
		if(_player.IsDead)
		{
			StopCooldown();
			// When the player is dead, no distance limits apply: the chaser moves 30 units per
			// second forward and 10 units per second up.
			_chaseSpeed = 30;
			x = _transform.position.x + _chaseSpeed * Time.deltaTime;
			y = _transform.position.y + 10 * Time.deltaTime;
		}
		else
		{
			// Above a player speed of 30, the widest stage 1 gap is used whatever the player's X.
			var maxDistanceFromPlayer = _player.MoveData.HorizontalSpeed > 30 ? _maxDistanceFromPlayerStage1 : GetMaxDistanceFromPlayer(_player.transform.position);

			if (IsCoolingdown)
			{
				if (Time.time > _cooldownStopTime)
				{
					StopCooldown();
				}
				else
				{
					y = Mathf.Lerp(_transform.position.y, _player.transform.position.y, Time.deltaTime * 2);
				}

				// Idle is cross-faded on every cooldown frame, including the frame the cooldown
				// ends, so chase animations resume on the next frame.
				_kylin.CrossFade("Idle");
			}
			else
			{
				// For example, ground speed 10, variation 2 and gap 30 give 12 - 30*10/800 =
				// 11.625. The result is capped at 30 below and is zero while the player is not
				// active.
				_chaseSpeed = _player.IsInActiveState ? ((GameConfig.Player_HorizontalSpeedOnGround + _player.MoveData.GroundSpeedVariation) - ((maxDistanceFromPlayer * GameConfig.Player_HorizontalSpeedOnGround) / 800)) : 0;
				_chaseSpeed = Mathf.Min(_chaseSpeed, 30);
				y = Mathf.Lerp(_transform.position.y, _player.transform.position.y, Time.deltaTime * 2);

				if (_player.transform.position.x - _transform.position.x < _distanceToStartBiteAnim)
				{
					PlayChaseAnim("ChaseBite");
				}
				else
				{
					PlayChaseAnim("Chase");
				}

				x = _transform.position.x + _chaseSpeed * Time.deltaTime;
				x = Mathf.Min(x, _player.transform.position.x - 3.5f);
				// If the chaser is more than gap + 1 behind, it moves at 60 per second instead.
				// For example, player X 100 and gap 30 trigger this at X 69 or less.
				if (x <= _player.transform.position.x - maxDistanceFromPlayer - 1f)
				{
					x = _transform.position.x + 60 * Time.deltaTime;
				}
			}

		}

		_transform.position = new Vector3(x, y, ObjectDepth.Player);
    }

	void SetToReadyPositionOfChasingPlayer(Vector3 position)
	{
		_transform.position = new Vector3(position.x - _maxDistanceFromPlayerStage1, position.y, ObjectDepth.Player);
	}

	float GetMaxDistanceFromPlayer(Vector3 playerPosition)
	{
		// Stage 1 applies below X 1000, stage 2 below X 4000, and stage 3 from there on.
		return playerPosition.x < 1000 ? _maxDistanceFromPlayerStage1 : playerPosition.x < 4000 ? _maxDistanceFromPlayerStage2 : _maxDistanceFromPlayerStage3;
    }

	void PlayChaseAnim(string name)
	{
		// The animation is cross-faded only when it is not already playing, so calling this every
		// frame does not restart it.
		if (!_kylin.IsPlaying(name))
		{
			_kylin.CrossFade(name);
		}
	}
}
