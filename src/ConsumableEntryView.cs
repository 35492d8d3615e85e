/*
 * Shows one consumable's name, owned count, real-money price and current wooden-fish price, and
 * buys one more when the entry is clicked. OnEnable refreshes the labels and subscribes
 * BuyConsumable to the tk2dUIItem click, and OnDisable removes it. If the player already owns
 * some, a click goes straight to a real-money purchase. Otherwise it tries wooden fish first and
 * falls back to real money. After a wooden-fish purchase it refreshes the view and raises
 * OnNumOfWoodenFishChanged.
 */
using Garlalor.WarriorMonk;
using UnityEngine;
using System;

public class ConsumableEntryView : MonoBehaviour
{

	[SerializeField]
	private tk2dSprite _itemIcon;

	[SerializeField]
	private TextMesh _name;

	[SerializeField]
	private TextMesh _count;

	[SerializeField]
	private TextMesh _realMoney;

	[SerializeField]
	private TextMesh _numOfWoodenFishNeedToBuy;

	[SerializeField]
	private GameObject _woodenfishGroup;

	[SerializeField] private ConsumableType _consumableType;

    public Action OnNumOfWoodenFishChanged { get; set; }

	void Awake()
	{
	    // The icon depends only on the serialized _consumableType, so it is set once here rather
	    // than on every refresh.
	    _itemIcon.SetSprite(MonoSingleton<ItemManager>.Instance.GetConsumableConfig(_consumableType).IconSpriteName);
    }

    void OnEnable()
	{
		UpdateConsumableEntryView();
		transform.GetComponent<tk2dUIItem>().OnClick += BuyConsumable;
	}

	void OnDisable()
	{
		transform.GetComponent<tk2dUIItem>().OnClick -= BuyConsumable;
	}

	private void BuyConsumable()
	{
        // With a count above zero the wooden-fish option is skipped, which matches
        // UpdateConsumableEntryView hiding the wooden-fish price group in that case.
        if (PlayerPreservation.GetConsumableCount(_consumableType) > 0)
	    {
            // UpdateConsumableEntryView is passed as the callback so the purchase call can refresh
            // the labels.
            MonoSingleton<ItemManager>.Instance.GetConsumableConfig(_consumableType).PurchaseWithRealMoney(UpdateConsumableEntryView);
	    }
		else if (MonoSingleton<ItemManager>.Instance.GetConsumableConfig(_consumableType).TryPurchaseWithWoodenfish(null))
		{
			UpdateConsumableEntryView();
            // Listeners are notified only on the wooden-fish branch.
            if (OnNumOfWoodenFishChanged != null) OnNumOfWoodenFishChanged();
		}
        else
	    {
            MonoSingleton<ItemManager>.Instance.GetConsumableConfig(_consumableType).PurchaseWithRealMoney(UpdateConsumableEntryView);
        }
	}


	private void UpdateConsumableEntryView()
	{
		_name.text = LocalizedStrings.Get(MonoSingleton<ItemManager>.Instance.GetConsumableConfig(_consumableType).Name);
        _count.text = PlayerPreservation.GetConsumableCount(_consumableType).ToString();
        _realMoney.text = MonoSingleton<ItemManager>.Instance.GetConsumableConfig(_consumableType).RealMoneyPrice+"元";
		_numOfWoodenFishNeedToBuy.text = MonoSingleton<ItemManager>.Instance.GetConsumableConfig(_consumableType).GetDynamicPrice().ToString();
        // The wooden-fish price group is visible only when the owned count is zero.
        if (PlayerPreservation.GetConsumableCount(_consumableType) > 0)
		{
			_woodenfishGroup.SetActive(false);
		}
		else
		{
			_woodenfishGroup.SetActive(true);
		}
	}
}
