/*
 * Shows one level marker on the map and forwards clicks from the tk2dUIItem on the same GameObject
 * to OnMarkClicked. Its write-only properties each update one part of the view, while
 * UpdateInEditor fills in a preview only outside play mode.
 */
using UnityEngine;
using System;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using Garlalor.Utils.Animation;


public class FiniteLevelMarkView : MonoBehaviour {
	
	[SerializeField] TextMesh _levelIndex;
	
	[SerializeField] TextMesh _levelTitle;
	
	[SerializeField] GameObject _distanceToUnlock;
	
	[SerializeField] TextMesh _distanceToUnlockText;
	
	[SerializeField] tk2dSprite _lock;
	
	[SerializeField] tk2dSprite _thumbupIcon;
	
	[SerializeField] tk2dSprite _heroRing;
	
	[SerializeField] StarsHud _stars;
	
	[SerializeField] GameObject _normalLevelGroup;
	
	[SerializeField] GameObject _underConstruction;

	public Action OnMarkClicked;

	public string Title{
		set{
			_levelTitle.text = value;
		}
	}
	
	public bool IsLocked{
		set{
			// Locking shows the lock and hides the stars; unlocking does the reverse.
			_lock.gameObject.SetActive(value);
			if(value)
				_stars.Hide();
			else
				_stars.Show();
		}
	}
	
	public bool IsDistanceToUnlockVisible{
		set{
			_distanceToUnlock.SetActive(value);
		}
	}
	
	public int DistanceToUnlock{
		set{
			// Appends a metre suffix, e.g. 150 becomes "150m".
			_distanceToUnlockText.text = value + "m";
		}
	}
	
	public void SetLevelPassed(bool passed, bool passChallengeMode){
		_thumbupIcon.gameObject.SetActive(passed);
		_heroRing.gameObject.SetActive (passChallengeMode);
	}
	
	public int LevelStarsCount{
		set{
			_stars.SetStarCount(value);
		}
	}
	
	public bool IsUnderConstruction{
		set{
			// Exactly one of the placeholder and the normal group is active.
			_underConstruction.SetActive(value);
			_normalLevelGroup.SetActive(!value);
		}
	}
	
	public void UpdateInEditor(int index, FiniteLevelConfig level){
		// Does nothing during play; in the editor a null level shows the under-construction
		// placeholder, otherwise it previews index, title, unlock distance (shown only when above
		// 0) and three stars.
		if(!Application.isPlaying){
			if(level != null){
				IsUnderConstruction = false;
				_levelIndex.text = index.ToString();
				Title = LocalizedStrings.Get(level.Title);
				_distanceToUnlock.gameObject.SetActive(level.DistanceToUnlock > 0);
				DistanceToUnlock = level.DistanceToUnlock;
				_stars.Show();
				LevelStarsCount = 3;
			} else {
				IsUnderConstruction = true;
			}
		}
	}
	
	public bool IsButtonEnabled{
		set{
			GetComponent<tk2dUIItem>().enabled = value;
		}
	}

	void OnEnable() {
		// Hooked on enable and removed on disable, so clicks reach OnMarkClicked only while the
		// marker is enabled.
		GetComponent<tk2dUIItem>().OnClick += OnClick;
	}
	
	void OnDisable() {
		GetComponent<tk2dUIItem>().OnClick -= OnClick;
	}
	
	void OnClick() {
		if(OnMarkClicked != null)
			OnMarkClicked();
	}
}
