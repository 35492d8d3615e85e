/*
 * Player is the central MonoBehaviour for the player. It owns the model, move data and statistics,
 * the movement controllers, a set of views keyed by type, and a state machine that holds the
 * player's modes. Awake creates the data and controllers, and Start builds the views and registers
 * the states, so every state query or change needs Start to have run first. Public methods such as
 * Respawn, StartRun and SetDrownedDead switch states. LateUpdate advances the state machine and
 * then works out distance, ground speed variation, running time and the fall-death check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Garlalor.Event;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class Player : MonoBehaviour
{
	public static readonly float DistanceToPlatformToCountAsTouch = 0.3f;
	/// <summary>
	/// This is static, so all Player instances share it for as long as the type stays loaded. It is
	/// cleared after the first respawn in infinite mode, so the intro chaser state plays only on
	/// that respawn.
	/// </summary>
	private static bool _isFirstRespawn = true;
	[SerializeField]
	public PlayerCamera PlayerCamera;
	[SerializeField]
    public Transform SpawnPoint;

	#region Finite Level

	[SerializeField]
	public FiniteLevelConfigs FiniteLevels;

	public Action OnFinishFiniteLevel;

	#endregion

	#region Player Elements

	[SerializeField]
	private Transform _viewsContainer;

	[SerializeField]
	private Character _character;

	[SerializeField]
	private GameObject _lotus;

	[SerializeField]
	private PlayerParachute _parachute;

	[SerializeField]
	private Rocket _rocket;

	[SerializeField]
	private GameObject _gourd;

	[SerializeField]
	private InGameUI _inGameUI;

	[SerializeField]
	private PlayerEffects _effects;

	[SerializeField]
	private PlayerAudios _audios;

	[SerializeField]
	private PlayerChaser _playerChaser;

	[SerializeField]
	private PlayerInput _gameInput;

	public InGameUI InGameUI => _inGameUI;
	public Transform ViewsContainer => _viewsContainer;

	public GameObject Lotus => _lotus;

	public GameObject Gourd => _gourd;

	public IPlayerAnimDelegate Anim => _character.Anim;

	public PlayerEffects Effects => _effects;

	public Character Character => _character;

	public PlayerParachute Parachute => _parachute;

	public PlayerAudios Audios => _audios;

	public PlayerChaser Chaser => _playerChaser;

	public PlayerInput Input => _gameInput;

	#endregion

	#region Player Data

	public PlayerModel Model { get; private set; }

	public PlayerMoveData MoveData { get; private set; }

	public PlayerStatistics Statistics { get; private set; }

    public float RunningTime { get; private set; }

	#endregion

	private StateMachine _stateMachine;
	/// <summary>
	/// Views are keyed by their concrete runtime type. GetView and TryGetView find a view only when
	/// T is exactly that type, not an interface or base class.
	/// </summary>
	private Dictionary<Type, IView> _playerViews;

	private CharacterController _characterController;

	public CharacterController CharacterController => _characterController;

	public PlayerKinematic Kinematic { get; private set; }

	public PlayerRunController RunController { get; private set; }

	public PlayerFlyController FlyController { get; private set; }

	public PlayerRideRocketController RideOnRocketController { get; private set; }

	public bool IsWithRunningAnim { get; set; }

	/// <summary>
	/// Rush, standby, intro, dead and win states do not count as active. So in those states
	/// RunningTime stops growing, and PlayerChaser sets its speed to zero.
	/// </summary>
	public bool IsInActiveState => IsRunning 
        || IsFlying 
        || IsRidingRocket 
        || IsSwingingRope;

	public bool IsRunning => _stateMachine.IsInState<PlayerRunState>();

	public bool IsFlying => _stateMachine.IsInState<PlayerFlyState>();

	public bool IsSwingingRope => _stateMachine.IsInState<PlayerRopeSwingState>();

	public bool IsRidingRocket => _stateMachine.IsInState<PlayerRideRocketState>();

	public bool IsStandingBy => _stateMachine.IsInState<PlayerStandbyState>();

	public bool IsDead => _stateMachine.IsInState<PlayerDeadState>();

	public IState LastState => _stateMachine.LastState;

	public Type CurrentStateType => _stateMachine.CurrentStateType;


	public void DetachParachute()
    {
		_parachute.transform.parent = _viewsContainer;
    }

    #region Manage Views

    /// <summary>
    /// _character is overwritten with the lookup result, so if the object has no Character
    /// component the field becomes null after the error is logged.
    /// </summary>
    public void SetCharacter(GameObject character)
	{
		_character = character.GetComponent<Character>();
		if (_character != null)
		{
			_character.ResetParent(_viewsContainer);
			_character.AttachParachute(_parachute.transform);
			_rocket.transform.localPosition = _character.RocketAttachPosition;
			_audios.UpdateCharacter(_character);
		}
		else
		{
			UnityEngine.Debug.LogError("Set avatar failed, couldn't find PlayerAvatar component from it");
		}
	}

	#endregion

	#region Manage State

	public void RespawnAndResetLevel()
	{
		// The spawn height is clamped to at least 0.1 and depth is forced to the player layer; for
		// example, a spawn point at y = -2 respawns at y = 0.1.
		Respawn(new Vector3(SpawnPoint.position.x, Mathf.Max(0.1f, SpawnPoint.position.y), ObjectDepth.Player), true);
	}

	/// <summary>
	/// Sound is stopped and per-round data is reset before the model respawns. Afterwards the state
	/// is chosen: intro chaser once in infinite mode, otherwise standby unless the player is
	/// already standing by, which avoids entering standby again.
	/// </summary>
	public void Respawn(Vector3 spawnPoint, bool resetLevel)
	{
        transform.position = spawnPoint;

		Audios.StopAllAudios();

		if(resetLevel)
		{
			Model.ResetPlayerDataInRound();
			Statistics.Reset();
		}

		Model.RespawnPlayer(spawnPoint);
		MoveData.Reset();
		RunningTime = 0;

		PlayerCamera.StopScaleAnim();

		if (_isFirstRespawn && InGameData.CurrentGame is InfiniteGameMode)
		{
			_stateMachine.SetState<PlayerIntroChaserState>();
			_isFirstRespawn = false;
		}
		else if(!IsStandingBy)
		{
			_stateMachine.SetState<PlayerStandbyState>();
		}
	}

	/// <summary>
	/// This does nothing outside infinite mode. The rush covers the larger of the requested
	/// distance and the gap to the level's next generation point. For example, start x 100, next
	/// point 400 and distance 200 give max(200, 300) = 300.
	/// </summary>
	public void StartRush(float rushingStartx, float distance = 200)
	{
		var infiniteGameMode = InGameData.CurrentGame as InfiniteGameMode;
		if (infiniteGameMode != null)
		{
			var level = infiniteGameMode.InfiniteLevel;
			Model.RushingStartX = rushingStartx;
			Model.CurrentRushingDistance = Mathf.Max(distance, level.NextGeneratePosition.x - Model.RushingStartX);
			// The flag is set before SetState, so the rush state already has it when it is
			// entered.
			_stateMachine.GetState<PlayerRushState>().IsUsingBuddhaPalmConsumable = false;
			_stateMachine.SetState<PlayerRushState>();
		}
    }

	/// <summary>
	/// The rush runs from x 0 for the configured item value. One consumable is deducted and
	/// recorded here, and the consumable count is not checked.
	/// </summary>
	public void StartSimpleBuddhaPalm()
	{
		Model.RushingStartX = 0;
		Model.CurrentRushingDistance = ItemManager.Instance.GetConsumableConfig(ConsumableType.BuddhaPalmSimple).ItemValue;

		PlayerPreservation.MinusConsumableCount(ConsumableType.BuddhaPalmSimple);
		Statistics.OnUseConsumable(ConsumableType.BuddhaPalmSimple);
		_stateMachine.GetState<PlayerRushState>().IsUsingBuddhaPalmConsumable = true;
		_stateMachine.SetState<PlayerRushState>();

	}

	public void StartDoubleBuddhaPalm()
	{
		Model.RushingStartX = 0;
		Model.CurrentRushingDistance = ItemManager.Instance.GetConsumableConfig(ConsumableType.BuddhaPalmDouble).ItemValue;

		PlayerPreservation.MinusConsumableCount(ConsumableType.BuddhaPalmDouble);
		Statistics.OnUseConsumable(ConsumableType.BuddhaPalmDouble);
		_stateMachine.GetState<PlayerRushState>().IsUsingBuddhaPalmConsumable = true;
		_stateMachine.SetState<PlayerRushState>();

	}

	/// <summary>
	/// The null check allows this to be called before Start has created the state machine.
	/// </summary>
	public void ClearState()
	{
		if (_stateMachine != null)
		{
			_stateMachine.PopAllStates();
		}
	}

	public void StandBy()
    {
        _stateMachine.SetState<PlayerStandbyState>();
    }

	/// <summary>
	/// The state checks read the current state before SetState replaces it. Leaving flight or a
	/// rocket first issues a jump, and leaving standby tells the game mode that running has
	/// started.
	/// </summary>
	public void StartRun()
	{
		if (IsFlying || IsRidingRocket)
		{
			RunController.Jump(false);
		}
		else if(IsStandingBy)
		{
			InGameData.CurrentGame.OnPlayerStartRunning(this);
		}

		_stateMachine.SetState<PlayerRunState>();
	}

	public void StartFlyOnLotus()
	{
        Model.StartFlyOnLotus();

		_stateMachine.SetState<PlayerFlyState>();
	}

    public void EnterFlyState()
    {
        _stateMachine.SetState<PlayerFlyState>();
    }

	public void StartRideOnRocket()
	{
		_stateMachine.SetState<PlayerRideRocketState>();
	}

	/// <summary>
	/// The guard on Model.IsDead keeps a second death from setting the model dead again or
	/// re-entering the dead state.
	/// </summary>
	public void SetZeroHealthDead()
    {
		if (!Model.IsDead)
		{
			Model.SetDead();
			_stateMachine.SetState<PlayerDeadState>();
		}
	}

	/// <summary>
	/// Shake and splash happen only the first time the dead state is marked drowned. SetDrowned
	/// runs on every call. The death steps are guarded by Model.IsDead, so the repeated calls
	/// LateUpdate makes each frame while y &lt; -3 play the sound and switch state only once.
	/// </summary>
	public void SetDrownedDead(float waterHeight)
	{
		if (!_stateMachine.GetState<PlayerDeadState>().IsDrowned)
		{
			PlayerCamera.Shake();
			EffectManager.Instance.EmitWatterSplatterEffect(new Vector3(transform.position.x, waterHeight, transform.position.z));
		}

		_stateMachine.GetState<PlayerDeadState>().SetDrowned(waterHeight);

		if (!Model.IsDead)
		{
			Model.SetDead();
			Audios.PlayDrowned();
			_stateMachine.SetState<PlayerDeadState>();
		}
	}

	public void FinishFiniteLevel()
	{
		_stateMachine.SetState<PlayerWinState>();
		// The state is switched before listeners are invoked, so they already see the win state.
		OnFinishFiniteLevel?.Invoke();
	}

	public bool CanGraspRope()
	{
		return !IsFlying && !IsRidingRocket;
    }

	/// <summary>
	/// The swing animation is triggered on every call, but the rope state is entered only if the
	/// player is not already in it.
	/// </summary>
	public void GraspRope()
	{
        Anim.SwingRope();

		if (!_stateMachine.IsInState<PlayerRopeSwingState>())
		{
			_stateMachine.SetState<PlayerRopeSwingState>();
		}
    }

    public void LeaveRope()
    {
        _stateMachine.SetState<PlayerRunState>();
    }

	#endregion

	#region PlayerViews

	/// <summary>
	/// Null views are skipped. Dictionary.Add throws if a view of the same concrete type is already
	/// registered.
	/// </summary>
	public void AddView(IView view)
	{
		if (view != null)
		{
			var type = view.GetType();
			_playerViews.Add(type, view);
		}
	}

	/// <summary>
	/// The return value is the lookup result. Because each view is stored under its own type and
	/// the key is typeof(T), a found entry always casts to T.
	/// </summary>
	public bool TryGetView<T>(out T view) where T : class, IView
	{
		var type = typeof(T);
		IView iView = null;
		var result = _playerViews.TryGetValue(type, out iView);
		view = iView as T;
		return result;
	}

	public T GetView<T>() where T : class, IView
	{
		var type = typeof(T);
        if (_playerViews.TryGetValue(type, out IView view))
		{
			return view as T;
		}
		// A missing view gives null rather than an exception.
		return null;
	}

	#endregion


	/// <summary>
	/// Only the X scale of the views container is checked; any value above 1 counts as enlarged.
	/// </summary>
	public bool IsEnlarged => _viewsContainer.localScale.x > 1;

	#region MonoBehaviour

	/// <summary>
	/// Each controller is fetched or added and then disabled here, so none of them runs until
	/// something enables it.
	/// </summary>
	void Awake()
	{
		_characterController = GetComponent<CharacterController>();
		Model = new PlayerModel(this);
		MoveData = new PlayerMoveData();
		Statistics = new PlayerStatistics(this);

		Kinematic = new PlayerKinematic(this);

		RunController = gameObject.GetComponentAndCreateIfNonExist<PlayerRunController>();
		RunController.enabled = false;
		FlyController = gameObject.GetComponentAndCreateIfNonExist<PlayerFlyController>();
		FlyController.enabled = false;
		RideOnRocketController = gameObject.GetComponentAndCreateIfNonExist<PlayerRideRocketController>();
		RideOnRocketController.enabled = false;
	}

	void Start()
	{
		// An inspector-assigned character goes through SetCharacter again so that parenting, the
		// parachute, the rocket position and the audio are set up for it.
		if (_character != null)
		{
			SetCharacter(_character.gameObject);
		}

		// Views come before states, so state constructors and their later use can find registered
		// views. IsRunning and the other state queries dereference _stateMachine, which stays null
		// until InitStates.
		InitViews();
        InitStates();
	}

	void InitViews()
	{
		_playerViews = new Dictionary<Type, IView>();
		AddView(_parachute);
		AddView(_character);
        AddView(new PlayerBlinkEffect(this));
		AddView(_effects);

		AddView(_rocket);
	}

	void InitStates()
	{
		_stateMachine = new StateMachine(nameof(Player), false);
		_stateMachine.RegisterState(new PlayerIntroChaserState(this));
		_stateMachine.RegisterState(new PlayerStandbyState(this));
		_stateMachine.RegisterState(new PlayerRunState(this));
		_stateMachine.RegisterState(new PlayerFlyState(this));
		_stateMachine.RegisterState(new PlayerRopeSwingState(this));
		_stateMachine.RegisterState(new PlayerRushState(this));
		_stateMachine.RegisterState(new PlayerDeadState(this));
		_stateMachine.RegisterState(new PlayerRideRocketState(this));
        _stateMachine.RegisterState(new PlayerWinState(this));
    }

    void OnDestroy()
	{
		_stateMachine.PopAllStates();
	}

	/// <summary>
	/// The state machine updates first, so the distance and speed below use this frame's position.
	/// </summary>
	void LateUpdate()
	{
		_stateMachine.Update();

		// The distance is floored from the spawn X; for example, an offset of 12.7 gives 12.
		Model.DistanceThisRound = Mathf.FloorToInt(transform.position.x - SpawnPoint.position.x);

		if(InGameData.IsEnforcingFixedGroundSpeed)
		{
			MoveData.GroundSpeedVariation = InGameData.FixedGroundSpeedVaration;
		}
		else
		{
			MoveData.GroundSpeedVariation = GetGroundSpeedVariatioin();
		}

		if (IsInActiveState)
		{
			RunningTime += Time.deltaTime;
		}

		// Falling below y = -3 counts as drowning at water height 0.
		if(transform.position.y < -3)
        {
			SetDrownedDead(0);
        }
	}

	/// <summary>
	/// The checks go through the tiers in order, so the thresholds must rise. Below threshold 1 the
	/// result is 0, each threshold steps up to the next increase, and threshold 4 and beyond gives
	/// increase 4.
	/// </summary>
	float GetGroundSpeedVariatioin()
	{
		if(Model.DistanceThisRound < GameConfig.Player_DistanceToIncreaseHorizontalSpeed1)
		{
			return 0;
		}
		else if (Model.DistanceThisRound < GameConfig.Player_DistanceToIncreaseHorizontalSpeed2)
		{
			return GameConfig.Player_HorizontalSpeedIncrease1;
		}
		else if(Model.DistanceThisRound < GameConfig.Player_DistanceToIncreaseHorizontalSpeed3)
		{
			return GameConfig.Player_HorizontalSpeedIncrease2;
		}
		else if(Model.DistanceThisRound < GameConfig.Player_DistanceToIncreaseHorizontalSpeed4)
		{
			return GameConfig.Player_HorizontalSpeedIncrease3;
		}
		else
		{
			return GameConfig.Player_HorizontalSpeedIncrease4;
		}
	}

	#endregion

}
