/*
 * Builds the tutorial track on demand from named segments in the "TutorialLevelSegments" resource
 * and drives the tutorial steps through a state machine. Each GoTo method first calls
 * GoToTutorial, which appends the previous step's end segment, moves the single enter trigger and
 * appends the new step's start segment; only then does it switch state. GetLevelComponent appends
 * copies of the current step's main segment until the requested index exists. ResetLevel clears
 * the track and restarts at the jump step.
 */
using Garlalor;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialLevel : MonoBehaviour, ILevel
{
	[SerializeField]
	private InGame _ingame;
	[SerializeField]
	private TutorialHud _hud;

	/// <summary>
	/// The x where the next piece starts. Only x ever advances; y stays 0.
	/// </summary>
	private Vector2 _nextGeneratePosition;
	private List<Subcomponent> _currentLevelSubcomponents;
	private ITutorial _currentTutorial;
    /// <summary>
    /// Copies of the current step's main segment placed since GoToTutorial; this limits
    /// non-repeating steps to one copy.
    /// </summary>
    private int _currentTutorialSegmentCount;
	private Dictionary<string, LevelSegment> _nameToLevelSegments;

    /// <summary>
    /// Gap before the first piece and after each enter trigger.
    /// </summary>
    private static readonly float TutorialGap = 30f;
	private StateMachine _stateMachine;
	private JumpTutorial _jumpTutorial;
	private StompTutorial _stompTutorial;
	private GlideTutorial _glideTutorial;
	private WalkonwaterTutorial _walkonwaterTutorial;
	private GoldenbellmantleTutorial _goldenbellmantleTutorial;
	private DialogueTutorial _dialogueTutorial;
	private FlyTutorial _flyTutorial;
	private FinishTutorial _finishTutorial;
	private TutorialEnterTrigger _tutorialEnterTrigger;

	public string Name {
		get {
			return "Tutorial";
		}
	}
	
	public SceneConfig Scene { get; private set; }
	public InGame InGame {
		get {
			return _ingame;
		}
	}
	
	public TutorialHud Hud {
		get {
			return _hud;
		}
	}
	
	public Vector2 PlayerSpawnPoint {
		get {
			return Vector2.zero;
		}
	}

    public bool IsTutorialFinished { get; private set; }

	public bool TryGetLevelSegmentByName(string name, out LevelSegment segment)
	{
		return _nameToLevelSegments.TryGetValue (name, out segment);
	}

	public bool IsGettingEndingPoint (int index) {
		// True only after the tutorial has finished and the index is past every generated
		// component.
		return IsTutorialFinished && index >= _currentLevelSubcomponents.Count;
	}

	
	public Subcomponent GetLevelComponent(int index)
	{
		// Example: with 5 components and index 7, pieces are generated for capacity 8. If
		// generation stalls, because a non-repeating step is already placed or its Segment is
		// null, the method returns null.
		if (index >= _currentLevelSubcomponents.Count) {
			GenerateMoreLevelComponents(index + 1);
		}
		return index < _currentLevelSubcomponents.Count ? _currentLevelSubcomponents[index] : null;
	}
	
	public void ResetLevel(float startX)
	{
		_currentLevelSubcomponents.Clear();
		// Starts at x 30. Clearing _currentTutorial makes the transition below emit no end
		// segment.
		_nextGeneratePosition = new Vector2(TutorialGap, 0f);
		_currentTutorial = null;
		// Cancels a pending ExitTutorialInSeconds so it cannot fire after the reset.
		StopAllCoroutines();
		GoToJumpTutorial();
		// Trace: the trigger goes to x 30 and the next position becomes 60. The jump step has no
		// start segment, so its first segment lands at 60 and the next position becomes 60 + width
		// + 10.
		GenerateMoreLevelComponents(1);
	}

	public void GoToJumpTutorial()
	{
		GoToTutorial(_jumpTutorial);
		// Geometry is generated before the state switch, so the new step's OnEnter runs with its
		// trigger and start segment already placed.
		_stateMachine.SetState<JumpTutorial>();
	}
	
	public void GoToGlideTutorial()
	{
		GoToTutorial(_glideTutorial);
		_stateMachine.SetState<GlideTutorial>();
	}
	
	public void GoToStompTutorial()
	{
		GoToTutorial(_stompTutorial);
		_stateMachine.SetState<StompTutorial>();
	}

	public void GoToFlyTutorial()
	{
		GoToTutorial(_flyTutorial);
		_stateMachine.SetState<FlyTutorial>();
	}
	
	public void GoToWalkonwaterTutorial()
	{
		GoToTutorial (_walkonwaterTutorial);
		_stateMachine.SetState<WalkonwaterTutorial> ();
	}
	
	public void GoToGoldenbellmantleTutorial()
	{
		GoToTutorial (_goldenbellmantleTutorial);
		_stateMachine.SetState<GoldenbellmantleTutorial> ();
	}

	public void GoToDialogueTutorial(string dialogueSessionName, Action onSessionFinish)
	{
		GoToTutorial(_dialogueTutorial);
		// The context is set before SetState so the dialogue step has its session and callback
		// when it is entered.
		_dialogueTutorial.SetContext(dialogueSessionName, onSessionFinish);
		_stateMachine.SetState<DialogueTutorial>();
	}

	public void FinishTutorial()
	{
		GoToTutorial(_finishTutorial);
		_stateMachine.SetState<FinishTutorial>();
	}
	
	private void GoToTutorial(ITutorial tutorial)
	{
		var lastTutorial = _currentTutorial;
		_currentTutorial = tutorial;
        // Resetting the count lets a non-repeating step place its one copy.
        _currentTutorialSegmentCount = 0;
		GenerateTutorialTransition(lastTutorial);
	}

	public void DelayedExitTutorial()
	{
		StartCoroutine(ExitTutorialInSeconds(3f));
	}

	public IEnumerator ExitTutorialInSeconds(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// The persistent flags are set and all states are popped before returning home.
		Settings.IsTutorialEnabled = false;
		IsTutorialFinished = true;
		_stateMachine.PopAllStates ();
		HomeScreen.EnterFromTutorial = true;
		_ingame.BackToHome();
	}
	
	void Awake()
	{
		LevelSegments segments = Resources.Load("TutorialLevelSegments", typeof(LevelSegments)) as LevelSegments;
		_nameToLevelSegments = new Dictionary<string, LevelSegment> ();
		// If two segments share a name, the later one replaces the earlier.
		foreach (var segment in segments.Group) {
			_nameToLevelSegments[segment.Name] = segment;
		}

		_currentLevelSubcomponents = new List<Subcomponent>();

		// The dictionary must be filled first, because every tutorial constructor looks up its
		// segments by name.
		_jumpTutorial = new JumpTutorial(this);
		_glideTutorial = new GlideTutorial (this);
		_stompTutorial = new StompTutorial (this);
		_flyTutorial = new FlyTutorial (this);
		_walkonwaterTutorial = new WalkonwaterTutorial (this);
		_goldenbellmantleTutorial = new GoldenbellmantleTutorial (this);
		_dialogueTutorial = new DialogueTutorial (this);
		_finishTutorial = new FinishTutorial (this);


		// Each step is registered so SetState<T> can find it by type.
		_stateMachine = new StateMachine("Tutorial", false);
		_stateMachine.RegisterState(_jumpTutorial);
		_stateMachine.RegisterState(_glideTutorial);
		_stateMachine.RegisterState(_stompTutorial);
		_stateMachine.RegisterState(_flyTutorial);
		_stateMachine.RegisterState(_walkonwaterTutorial);
		_stateMachine.RegisterState(_goldenbellmantleTutorial);
		_stateMachine.RegisterState(_dialogueTutorial);
		_stateMachine.RegisterState(_finishTutorial);

		Scene = SceneConfigs.GetScene(segments.SceneName);
		// One invisible trigger box, 3 by 100 by 10 with its renderer destroyed, is reused and
		// repositioned for every step.
		GameObject triggerGameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		triggerGameObject.transform.parent = transform;
		triggerGameObject.name = "Tutorial Enter Trigger";
		PlatformUtil.DestroyObject(triggerGameObject.renderer);
		triggerGameObject.transform.localScale = new Vector3(3f, 100f, 10f);
		triggerGameObject.collider.isTrigger = true;
		_tutorialEnterTrigger = triggerGameObject.AddComponent<TutorialEnterTrigger>();
	}

	private void GenerateMoreLevelComponents(int nextCapacity)
	{
		while (_currentLevelSubcomponents.Count < nextCapacity) {
            int lastLevelSubcomponentsCount = _currentLevelSubcomponents.Count;
            GenerateTutorialSegment(_currentTutorial);
            // The break stops the loop when a pass adds nothing, which would otherwise loop
            // forever.
            if (_currentLevelSubcomponents.Count == lastLevelSubcomponentsCount) { break; }
		}
	}

	private void GenerateTutorialTransition(ITutorial lastTutorial)
	{
		if (lastTutorial != null) {
			GenerateTutorialEndSegment(lastTutorial);
		}
		GenerateTutorialEnterTrigger();
		GenerateTutorialStartSegment(_currentTutorial);
	}

	private void GenerateTutorialStartSegment(ITutorial tutorial)
	{
		if (tutorial.StartSegment != null) {
			LevelSegment startSegment = tutorial.StartSegment;
			float generateWidth = startSegment.MaxX - startSegment.MinX;
			// Offsetting by -MinX puts the segment's left edge on the next position. Example: next
			// 60, MinX -5, MaxX 45 gives offset 65, width 50 and a new next position of 110 plus
			// the gap.
			AddSegment(startSegment, new Vector3(_nextGeneratePosition.x - startSegment.MinX, 0f));
			_nextGeneratePosition += new Vector2(generateWidth + tutorial.SegmentGap, 0f);
		}
	}

	private void GenerateTutorialEndSegment(ITutorial tutorial)
	{
		if (tutorial.EndSegment != null) {
			LevelSegment endSegment = tutorial.EndSegment;
			float generateWidth = endSegment.MaxX - endSegment.MinX;
			AddSegment(endSegment, new Vector3(_nextGeneratePosition.x - endSegment.MinX, 0f));
			// The gap after an end segment comes from the step being left.
			_nextGeneratePosition += new Vector2(generateWidth  + tutorial.SegmentGap, 0f);
		}
	}

	private void GenerateTutorialSegment(ITutorial tutorial)
	{
		if (tutorial.Segment != null) {
			if (tutorial.ShouldRepeatSegment || _currentTutorialSegmentCount < 1) {
				// The only caller passes _currentTutorial, so the field and the parameter are the
				// same step.
				LevelSegment repeatSegment = _currentTutorial.Segment;
				float generateWidth = repeatSegment.MaxX - repeatSegment.MinX;
				AddSegment(repeatSegment, new Vector3(_nextGeneratePosition.x - repeatSegment.MinX, 0f));
				_currentTutorialSegmentCount ++;
				_nextGeneratePosition += new Vector2(generateWidth + _currentTutorial.SegmentGap, 0f);
			}
		}
	}

	private void GenerateTutorialEnterTrigger()
	{
		// The Vector2 becomes a Vector3 with z 0.
		_tutorialEnterTrigger.transform.position = _nextGeneratePosition;
        _tutorialEnterTrigger.Tutorial = _currentTutorial;
		_nextGeneratePosition += new Vector2(TutorialGap, 0f);
	}

    private void AddSegment(LevelSegment segment, Vector3 position)
    {
        foreach (var subcomponent in segment.LevelComponents)
        {
            // Each piece gets the segment offset added to its position; the other fields are
            // copied unchanged.
            _currentLevelSubcomponents.Add(new Subcomponent
            {
                ID = subcomponent.ID,
                Position = position + subcomponent.Position,
                Rotation = subcomponent.Rotation,
                Scale = subcomponent.Scale,
                MinX = subcomponent.MinX,
                MaxX = subcomponent.MaxX
            });
        }
    }
}
