/*
 * Drives the mission popup, which lists the current mission group's missions, checks off newly
 * completed ones and handles levelling up. TryShowIfAnyMissionComplete fills
 * _newCompletedMissions, then Show rebuilds the pane, and while the list is rebuilt each completed
 * mission is linked to its on-screen entry view. A coroutine then completes the missions one at a
 * time, with input turned off. When the whole group is done it raises the player level, plays the
 * badge and reward animation and refreshes the pane. Missions can also be skipped by paying wooden
 * fish, at a price of the group's NumOfGemReward times 500.
 */
using UnityEngine;
using System.Collections;
using Garlalor.WarriorMonk;
using Garlalor.WarriorMonk.Purchase;
using System;
using System.Collections.Generic;
using Garlalor.Utils;

public class MissionWindow : MonoBehaviour {
	[SerializeField]
	private tk2dUIItem _closeButton;
	[SerializeField]
	private TextMesh _numOfUnfinishedMissions;
	[SerializeField]
	private GameObject _levelupBadge;
	[SerializeField]
	private Element2D _missionEntries;
	[SerializeField]
	private MissionEntryView _missionEntryViewPrefab;
	[SerializeField]
	private PlayerInfoBoard _playerInfoBoard;


	[SerializeField]
	private GameObject _missionPane;
	[SerializeField]
	private TextMesh _alreadyMaxLevelText;

	[SerializeField]
	private GameObject _currentLevelGroup;
	[SerializeField]
	private TextMesh _currentLevelText;
	[SerializeField]
	private tk2dSprite _rewardIcon;
	[SerializeField]
	private TextMesh _levelRewardCount;
	[SerializeField]
	private GameObject _grayMask;
	[SerializeField]
	private GameObject _colliderCover;

    [SerializeField]
    private MissionConfigs _missionConfigs;


	[SerializeField]
	private AudioClip _levelupAudio;

	[SerializeField]
	private UIScreenConfig _screenConfig;

	/// <summary>
	/// Pairs of newly completed missions and their entry views, used up front to back by
	/// AnimAndCompleteMissions.
	/// </summary>
	private MissionGroupConfig _currentMissionGroup;

	private List<MissionPair> _newCompletedMissions;

	private Action _nextStep;
    
    public MissionConfigs Configs {
        get {
            return _missionConfigs;
        }
    }

	public enum PopupMode {
		PopupAtHome, PopupAtLevelEnd
	}

    public Action EnterShop {
		get;
		set;
	}

	/// <summary>
	/// Returns false and shows nothing when the check finds no new completions; otherwise nextStep
	/// runs after the animations.
	/// </summary>
	public Boolean TryShowIfAnyMissionComplete(Player player, Action nextStep)	{
		List<MissionConfig> newCompletedMissions = _missionConfigs.CheckCompleteOfCurrentMissionGroup(player);
		if (newCompletedMissions.Count > 0)	{
			CompleteMissions(newCompletedMissions, nextStep);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A level-end popup hides the gray mask, the collider cover and the close button; a home popup
	/// shows all three.
	/// </summary>
	public void Show(PopupMode popupMode)	{
		gameObject.SetActive(true);
		RefreshMissionPane();

		_grayMask.SetActive(popupMode != PopupMode.PopupAtLevelEnd);
		_colliderCover.SetActive(popupMode != PopupMode.PopupAtLevelEnd);
		_closeButton.gameObject.SetActive(popupMode == PopupMode.PopupAtHome);
	}

	public void Hide()	{
		gameObject.SetActive(false);
	}

	private void RefresPadUIConfig ()
    {
		// This screen is not interacted by pad
	}

	/// <summary>
	/// Links a completed mission to the entry view made for it; View stays null if the mission has
	/// no entry in the list.
	/// </summary>
	private class MissionPair {
		public MissionConfig Data;
		public MissionEntryView View;
	}

	/// <summary>
	/// The pairs must be filled before Show, because Show rebuilds the list and that is the only
	/// place a View is set on each pair.
	/// </summary>
	private void CompleteMissions(List<MissionConfig> newCompletedMissions, Action nextStep)	{
		if (_newCompletedMissions == null)	{
			_newCompletedMissions = new List<MissionPair>();
		}
		_newCompletedMissions.Clear();

		foreach(MissionConfig mission in newCompletedMissions)	{
			_newCompletedMissions.Add( new MissionPair(){Data = mission});
		}

		Show(PopupMode.PopupAtLevelEnd);

		// Completion is animated after the list exists, so each pair can check off its own entry.
		StartCoroutine(AnimAndCompleteMissions(nextStep));
	}

	/// <summary>
	/// Lazily creates the list, since CompleteMissions may also create it if it is reached first.
	/// </summary>
	void Awake()	{
		if (_newCompletedMissions == null)	{
			_newCompletedMissions = new List<MissionPair>();
		}
	}
	
	void OnEnable() {
		_levelupBadge.SetActive(false);
		
		// Subscribed here and removed in OnDisable, so showing the window many times does not
		// stack handlers.
		_closeButton.OnClick += Hide;

		_currentLevelText.text = PlayerPreservation.PlayerLevel.ToString();
	}
	
	void OnDisable() {
		_closeButton.OnClick -= Hide;
	}

	private void RefreshMissionPane()
	{		
		// Must run before IsMaxLevel and CurrentMissionGroup are read below.
		_missionConfigs.UpdateCurrentMissionGroup();
		bool isMaxLevel = _missionConfigs.IsMaxLevel;
		_currentLevelGroup.SetActive(!isMaxLevel);

		_currentLevelText.text = PlayerPreservation.PlayerLevel.ToString();
		_rewardIcon.SetSprite("WoodenFish"); 
        // Shows "x0" at max level; otherwise, for example, a NumOfGemReward of 3 gives "x1500".
        _levelRewardCount.text = "x" + (isMaxLevel ? 0 : _missionConfigs.CurrentMissionGroup.NumOfGemReward * 500);
		
		_alreadyMaxLevelText.gameObject.SetActive(isMaxLevel);

        _levelupBadge.gameObject.SetActive(false);

        RefreshMissionList();

		RefresPadUIConfig();
        RefreshNumOfUnfinishedMissions();
	}

	/// <summary>
	/// Rebuilds the entries from scratch, showing at most the first three missions of the group.
	/// </summary>
	private void RefreshMissionList()	{
		_missionEntries.DestroyAndClearAllChildren();

		MissionGroupConfig activeMissionGroup = _missionConfigs.CurrentMissionGroup;

		if (activeMissionGroup != null)	{
            for (int i = 0; i < 3 && i < activeMissionGroup.Missions.Count; i++)
            {
                MissionConfig mission = activeMissionGroup.Missions[i];

                GameObject gobj = Instantiate(_missionEntryViewPrefab.gameObject) as GameObject;
				MissionEntryView entryView = gobj.GetComponent<MissionEntryView>();
				entryView.SetMission(mission);
				// The lambda captures this iteration's entryView and mission, so each skip button
				// acts on its own row.
				entryView.SkipMission = () => MakeSureToSkipMission(entryView, mission);
				gobj.transform.parent = _missionEntries.transform;
				gobj.transform.localPosition = Vector3.zero;
				gobj.transform.localScale = Vector3.one;
				_missionEntries.AddChildElement(gobj.GetComponent<Element2D>());
				
				// Matches by reference to link any pending completed mission to this new view.
				for (int j = 0; j < _newCompletedMissions.Count; j ++)	{
					if (_newCompletedMissions[j].Data == mission)	{
						_newCompletedMissions[j].View = entryView;
					}
				}
			}

			_missionEntries.Rebuild();
		}
	}

	/// <summary>
	/// Asks for confirmation first, with the skip price as the first format argument; the skip only
	/// happens on OK.
	/// </summary>
	private void MakeSureToSkipMission(MissionEntryView missionEntryView, MissionConfig mission)	{
		string message = string.Format(LocalizedStrings.POPUP_MAKE_SURE_TO_SKIP_MISSION, _missionConfigs.CurrentMissionGroup.NumOfGemReward * 500, "木鱼");
		MonoSingleton<AlertManager>.Instance.AlertOkCancel(
			message, LocalizedStrings.OK, LocalizedStrings.CANCEL,
			() => TrySkipMission(missionEntryView, mission));
	}

	private void TrySkipMission(MissionEntryView missionEntryView, MissionConfig mission)
    {
        // The price is NumOfGemReward times 500; with a reward of 1 the price is 500, and a
        // balance of exactly 500 is enough and leaves 0.
        if (PlayerPreservation.CurrentNumOfWoodenfish >= _missionConfigs.CurrentMissionGroup.NumOfGemReward * 500)
        {
            PlayerPreservation.CurrentNumOfWoodenfish -= _missionConfigs.CurrentMissionGroup.NumOfGemReward * 500;
            TalkingDataUtil.ConsumeCoin("SkipMission", 1, _missionConfigs.CurrentMissionGroup.NumOfGemReward * 500);
			_playerInfoBoard.UpdateCounts();

			missionEntryView.SetChecked(null);
			mission.Complete();

			RefreshNumOfUnfinishedMissions();

			// Skipping the last open mission levels up straight away, with no follow-up action.
			if (_missionConfigs.CurrentMissionGroup.IsCompleted)
            {
				OnLevelUp(null);
			}
		}
        else
        {
            // When short of wooden fish, the player is offered the shop's coins page instead.
            string message = LocalizedStrings.POPUP_NO_ENOUGH_COINS;

            MonoSingleton<AlertManager>.Instance.AlertOkCancel(
				message, LocalizedStrings.OK, LocalizedStrings.CANCEL,
				() => ShowShopCurrencyPage());
		}
	}

	/// <summary>
	/// Completes one mission every 1.5 seconds, so three missions take 4.5 seconds, plus 1 more
	/// second if no level-up follows.
	/// </summary>
	private IEnumerator AnimAndCompleteMissions(Action nextStep)	{
		tk2dUIManager.Instance.InputEnabled = false;
		while(_newCompletedMissions.Count > 0)	{
			MissionPair pair = _newCompletedMissions[0];

			if (pair.View != null) {
				pair.View.SetChecked(null);
			}

			pair.Data.Complete();

			_newCompletedMissions.Remove(pair);

			RefreshNumOfUnfinishedMissions();

			yield return new WaitForSeconds(1.5f);
		}

		if (_missionConfigs.CurrentMissionGroup.IsCompleted)	{
			OnLevelUp(nextStep);
		}
		else	{
			yield return new WaitForSeconds(1f);
			if (nextStep != null)	{
				nextStep();
			}
		}
		// In the level-up branch this runs as soon as the level-up animation starts, not when it
		// ends, because OnLevelUp does not wait.
		tk2dUIManager.Instance.InputEnabled = true;
	}

	/// <summary>
	/// Raises the stored level and reports it before the animation; the callback runs after the
	/// reward alert closes.
	/// </summary>
	private void OnLevelUp(Action onLevelUpAnimFinish)	{
		PlayerPreservation.PlayerLevel ++;
        TalkingDataUtil.Account.SetLevel(PlayerPreservation.PlayerLevel); 
		AnimLevelUp(onLevelUpAnimFinish);
	}

	private void AnimLevelUp(Action nextStep)	{
		_levelupBadge.SetActive(true);

		// Starts the badge at nine times size, then bounces it down to 1.8 over half a second.
		_levelupBadge.transform.localScale = new Vector3(9f, 9f, 0f);
		MonoSingleton<AudioManager>.Instance.PlayUIAudio(_levelupAudio, 1f); 
		
		Go.to (_levelupBadge.transform, 0.5f, new GoTweenConfig()
			.scale(1.8f, false)
			.setEaseType(GoEaseType.BounceOut)
			.onComplete(tween =>
            {
				// The pane refresh, which moves to the next mission group, waits for this reward
				// alert's callback, so the reward amount is still read from the group that was
				// just finished.
				MonoSingleton<AlertManager>.Instance.AlertCoinReward(_missionConfigs.CurrentMissionGroup.NumOfGemReward * 500, () => 
				{
					_playerInfoBoard.UpdateCounts();
                    RefreshMissionPane();
					if (nextStep != null)
                    {
						nextStep();
					}
				});
			}));
	}

	/// <summary>
	/// Runs the EnterShop callback first, when one is set, so the host screen can make way before
	/// the coins page opens.
	/// </summary>
	private void ShowShopCurrencyPage() {
		if (EnterShop != null) {
			EnterShop();
		}
		MonoSingleton<Preload>.Instance.ShopScreen.Content.ShowCoinsPage();
	}

    /// <summary>
    /// The counter is hidden when there is no current mission group.
    /// </summary>
    private void RefreshNumOfUnfinishedMissions()
    {
        MissionGroupConfig curMissionGroupConfig = _missionConfigs.CurrentMissionGroup;
        if (curMissionGroupConfig != null)
        {
            _numOfUnfinishedMissions.gameObject.SetActive(true);
            _numOfUnfinishedMissions.text = curMissionGroupConfig.NumOfUncompletedMissions.ToString();
        }
        else
        {
            _numOfUnfinishedMissions.gameObject.SetActive(false);
        }
    }
}
