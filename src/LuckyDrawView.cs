/*
 * A lucky-draw popup. Show rebuilds the cards from the model and picks the winning index before
 * any spin. Holding the start button runs a coroutine that flashes cards in turn every _speed
 * seconds. Releasing it stops that coroutine and runs a slowing pass that ends on the chosen card.
 * The pass then reveals the reward, grants it and saves the draw time. The reveal tweens the
 * reward icon out of the winning card, then plays an effect and shows the description.
 */
using Garlalor.WarriorMonk;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LuckyDrawView : MonoBehaviour
{
	[SerializeField]
	private List<LuckyDrawItemCard> _luckyDrawItemCards;

	[SerializeField]
	private tk2dUIItem _startButton;

	[SerializeField]
	private tk2dUIItem _closeButton;

	[SerializeField]
	private tk2dSprite _luckyDrawItemIcon;

	[SerializeField]
	private TextMesh _luckyDrawItemDescription;

	[SerializeField]
	private GameObject _notice;

	[SerializeField]
	private GameObject _luckyDrawItemDetails;

	[SerializeField]
	private LuckyDrawItemConfigs _luckyDrawModel;

	[SerializeField]
	private GameObject _congratulationEffectPrefab;

	[SerializeField]
	private AudioClip _congratulationAudio;

	[SerializeField]
	private AudioClip _highlightAudio;

	[SerializeField]
	private float _speed;

	[SerializeField]
	private float _attenuation;

	private int _currentItemId;
	private int _luckyDrawId;
	private LuckyDrawItemConfig _luckDrawItem;

	public void Show()
	{
		gameObject.SetActive(true);
		InitLuckyDrawItemCards();
		_startButton.gameObject.SetActive(true);
		_closeButton.gameObject.SetActive(false);
		_luckyDrawItemDetails.SetActive(false);
		_notice.gameObject.SetActive(false);
		transform.localScale = Vector3.zero;
		transform.scaleTo(0.3f,Vector3.one,false);
	}

	void Start()
	{
		// Handlers are added in Start and removed in OnDestroy, so they survive hide and show
		// cycles.
		_startButton.OnDown += StartButtonOnDown;
		_startButton.OnRelease += StartButtonOnRelease;
		_closeButton.OnClick += Hide;
	}

	void OnDestroy()
	{
		_startButton.OnDown -= StartButtonOnDown;
		_startButton.OnRelease -= StartButtonOnRelease;
		_closeButton.OnClick -= Hide;
	}

	private void InitLuckyDrawItemCards()
	{
		List<LuckyDrawItemConfig> items = _luckyDrawModel.InitItems();
		// Iterates over the model's items, so _luckyDrawItemCards needs at least that many
		// entries.
		for (int i = 0; i < items.Count; i++)
		{
			_luckyDrawItemCards[i].Init(items[i]);
			_luckyDrawItemCards[i].Attenuation = _attenuation;
		}
		// The winner is settled here, before the button is pressed; the spin only animates toward
		// it.
		_luckyDrawId = _luckyDrawModel.PickupRandomIndex();
		_luckDrawItem = items[_luckyDrawId];
	}

	void StartButtonOnDown()
	{
		// Started by name so StartButtonOnRelease can stop it with StopCoroutine by name.
		StartCoroutine("StartLuckyDraw");
	}

	IEnumerator StartLuckyDraw()
	{
		// Every spin starts again from card 0.
		_currentItemId = 0;
		while (true)
		{
			LuckyDrawItemCard card = _luckyDrawItemCards[_currentItemId];
			card.Highlight(true);
			MonoSingleton<AudioManager>.Instance.PlayUIAudio(_highlightAudio);
			yield return new WaitForSeconds(_speed);
			_currentItemId = (_currentItemId + 1)%_luckyDrawItemCards.Count;
		}
	}

	IEnumerator StopLukcyDraw()
	{
		// Runs three full laps, corrected so the index lands on the winner. Example: 8 cards,
		// current 5, winner 2 gives 24 - 3 = 21 steps, flashing 5 through 1 and leaving the index
		// at 26 % 8 = 2. With current 1 and winner 4, it takes 27 steps, ending at 28 % 8 = 4.
		int StepNeedToGo = _luckyDrawItemCards.Count*3 - (_currentItemId - _luckyDrawId);
		for (int i = 0; i < StepNeedToGo; i ++)
		{
			LuckyDrawItemCard card = _luckyDrawItemCards[_currentItemId];
			card.Highlight(true);
			MonoSingleton<AudioManager>.Instance.PlayUIAudio(_highlightAudio);
			// Each step waits 5 ms longer than the one before, so the ring slows down.
			yield return new WaitForSeconds(_speed + i*0.005f);
			_currentItemId = (_currentItemId + 1)%_luckyDrawItemCards.Count;
		}
		// false keeps the winner's highlight at full alpha.
		_luckyDrawItemCards[_luckyDrawId].Highlight(false);
		ShowLuckyDrawItemDetails();
		_luckDrawItem.RewardPlayer();
		// Stores the local time as a string.
		PlayerPreservation.SetLastLuckyDrawTime(System.DateTime.Now.ToString());
		PlayerPreservation.Save();
	}

	void StartButtonOnRelease()
	{
		// Hidden so the draw cannot be restarted during the stopping pass.
		_startButton.gameObject.SetActive(false);
		StopCoroutine("StartLuckyDraw");
		StartCoroutine("StopLukcyDraw");
	}

	void ShowLuckyDrawItemDetails()
	{
		_closeButton.gameObject.SetActive(true);
		_luckyDrawItemIcon.SetSprite(_luckDrawItem.Reward.IconSpriteColleciton, _luckDrawItem.Reward.IconSpriteID);
		_luckyDrawItemDescription.SetTextWithWordWrap(_luckDrawItem.Description, 24);
		_luckyDrawItemDetails.SetActive(true);

		_luckyDrawItemIcon.gameObject.SetActive(true);
		_luckyDrawItemIcon.transform.localScale = Vector3.zero;
		// The icon's layout position is remembered, the icon is moved onto the winning card, then
		// it is tweened back over 0.5 s while scaling to the reward's SpriteSize.
		Vector3 originalPosition = _luckyDrawItemIcon.transform.position;
		var complete = (System.Action<AbstractGoTween>)ShowDescriptionAndNotice;
		_luckyDrawItemIcon.transform.position = _luckyDrawItemCards[_luckyDrawId].transform.position;
		// Tweens still running on the icon from an earlier reveal are removed before the new one
		// starts.
		Go.killAllTweensWithTarget(_luckyDrawItemIcon.transform);
		Go.to(_luckyDrawItemIcon.transform, 0.5f, new GoTweenConfig().scale(_luckDrawItem.Reward.SpriteSize, false).position(originalPosition, false).onComplete(complete).setEaseType(GoEaseType.BounceOut));
	}

	void ShowDescriptionAndNotice(AbstractGoTween goTween)
	{
		MonoSingleton<AudioManager>.Instance.PlayUIAudio(_congratulationAudio);
		// The effect is placed one unit along -z from the icon and rotated 270° about x, then put
		// on the tkUI layer.
		GameObject anim = Instantiate(_congratulationEffectPrefab, 
			_luckyDrawItemIcon.transform.position + Vector3.back
			, Quaternion.Euler(new Vector3(270,0,0))) as GameObject;

		anim.layer = UnityLayers.GetLayer(UnityLayer.tkUI);

		// The description text was set before the tween; it becomes visible only when the tween
		// completes.
		_luckyDrawItemDescription.gameObject.SetActive(true);
		_notice.SetActive(true);

	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
