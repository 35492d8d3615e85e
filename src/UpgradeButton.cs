/*
 * Upgrade button that shows remaining levels and price labels for a character or a powerup, and
 * forwards clicks on its tk2dUIItem to OnUpgradeButtonClicked. It can also pulse its tweened
 * child's scale each frame.
 */
using UnityEngine;
using Garlalor.WarriorMonk;
using System;

public class UpgradeButton : MonoBehaviour 
{
	[SerializeField]
	private TextMesh _count;
	[SerializeField]
	private TextMesh _realMoneyToUpgrade;
	[SerializeField]
	private TextMesh _WoodenFishCountToUpgrade;
	[SerializeField]
	private Transform _transformWithTween;
	public Action OnUpgradeButtonClicked { get; set; }
	private float _tweenOriScale;
	private bool _isWithTween;

	public void UpdateUpgradeButtonInfo(bool isWithTween, bool isWithPriceInfo, CharacterConfig currentCharacterConfig)
	{
		_isWithTween = isWithTween;
		// Remaining upgrades, e.g. max level 5 and current level 3 shows 2.
		_count.text = (currentCharacterConfig.MaxLevel - currentCharacterConfig.CurrentLevel).ToString();
		_realMoneyToUpgrade.text = currentCharacterConfig.RealMoneyPriceToUpgrade.ToString() + "元";
		_WoodenFishCountToUpgrade.text = currentCharacterConfig.NumOfWoodenfishToUpgrade.ToString();
		_realMoneyToUpgrade.gameObject.SetActive(isWithPriceInfo && currentCharacterConfig.CanUpgradeToNextLevelWithRealMoney());
		_WoodenFishCountToUpgrade.gameObject.SetActive(isWithPriceInfo);
	}

	public void UpdateUpgradeButtonInfo(PowerupItemConfig powerup)
	{
		// Powerups count remaining levels out of 3, and the price shown is for the next level,
		// current plus one.
		_count.text = (3 - PlayerPreservation.GetPowerupLevel(powerup.Type)).ToString();
		_realMoneyToUpgrade.gameObject.SetActive(false);
		_WoodenFishCountToUpgrade.gameObject.SetActive(true);
		_WoodenFishCountToUpgrade.text = powerup.GetLevelPrice(PlayerPreservation.GetPowerupLevel(powerup.Type)+1).ToString();
	}

	void Awake()
	{
		tk2dUITweenItem tweenItem = GetComponentInChildren<tk2dUITweenItem>();
		// Replaces any serialized value with the child tk2dUITweenItem's transform, or null if
		// there is none, which turns the pulse off.
		_transformWithTween = tweenItem != null ? tweenItem.transform : null;
		if(_transformWithTween!=null)
		{
			_tweenOriScale = _transformWithTween.localScale.x;
		}
	}

	void OnEnable()
	{
		transform.GetComponent<tk2dUIItem>().OnClick += Upgrade;
	}

	void OnDisable()
	{
		transform.GetComponent<tk2dUIItem>().OnClick -= Upgrade;
	}

	void Upgrade()
	{
		if(OnUpgradeButtonClicked!=null)
		{
			OnUpgradeButtonClicked();
		}
	}

	void Update()
	{
		if(_transformWithTween!=null&&_isWithTween)
		{
			// Scale swings between the original and 1.1 times it, out and back once per second;
			// e.g. PingPong 0.5 gives 1.05 times.
			_transformWithTween.localScale = Vector3.one*Mathf.Lerp(_tweenOriScale,_tweenOriScale*1.1f,Mathf.PingPong(Time.time*2f,1f));
		}
	}
}
