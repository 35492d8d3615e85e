/*
 * Shows one consumable's name, icon, price, currency and owned count, and forwards clicks to the
 * BuyConsumable callback.
 */
using System;
using Garlalor.WarriorMonk;
using UnityEngine;

public class MissionConsumableEntryView : MonoBehaviour
{
	[SerializeField]
	private TextMesh _name;

	[SerializeField]
	private tk2dSprite _itemIcon;

	[SerializeField]
	private TextMesh _count;

	[SerializeField]
	private TextMesh _price;

	[SerializeField]
	private tk2dSprite _gemIcon;

	[SerializeField]
	private tk2dSprite _woodenfishIcon;

	[SerializeField]
	private tk2dUIItem _button;

	public Action BuyConsumable { get; set; }

	public void SetConsumable(ConsumableItemConfig consumable)
	{
		_name.text = LocalizedStrings.Get(consumable.Name);
		_itemIcon.SetSprite(consumable.IconSpriteName);
		_price.text = consumable.GetDynamicPrice().ToString();
		// Exactly one currency icon is shown: the gem icon when BuyWithGem is true, the wooden
		// fish icon otherwise.
		_gemIcon.gameObject.SetActive(consumable.BuyWithGem);
		_woodenfishIcon.gameObject.SetActive(!consumable.BuyWithGem);
		_count.text = "x" + PlayerPreservation.GetConsumableCount(consumable.Type);
	}

	private void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps one handler attached, and only
		// while the entry is active.
		_button.OnClick += OnButtonClicked;
	}

	private void OnDisable()
	{
		_button.OnClick -= OnButtonClicked;
	}

	private void OnButtonClicked()
	{
		// With no callback set, a click does nothing.
		if (BuyConsumable != null)
		{
			BuyConsumable();
		}
	}
}
