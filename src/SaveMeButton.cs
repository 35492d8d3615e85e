/*
 * Shows the save-me price in coin or money form, picking both the icon and the text by the same
 * PlayerPreservation check.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

public class SaveMeButton : MonoBehaviour
{
	[SerializeField]
	private tk2dUIItem _button;

	[SerializeField]
	private TextMesh _countdown;

	[SerializeField]
	private tk2dSprite _currencyIcon;

	[SerializeField]
	private TextMesh _priceText;

	[SerializeField]
	private GameObject _myGemCountGroup;

	[SerializeField]
	private TextMesh _myGemCount;

	public tk2dUIItem Button
	{
		get
		{
			return _button;
		}
	}

	public TextMesh Countdown
	{
		get
		{
			return _countdown;
		}
	}

	public int Price
	{
		set
		{
			// Coin mode scales the price, so 3 shows "300"; otherwise 3 shows "￥3.00". The
			// property is write-only.
			if (PlayerPreservation.ShouldUseCoinToSaveMe())
			{
				_priceText.text = (value * 100).ToString();
			}
			else
			{
				_priceText.text = string.Format("￥{0}.00", value);
			}
		}
	}

	private void OnEnable()
	{
		if (PlayerPreservation.ShouldUseCoinToSaveMe())
		{
			_currencyIcon.SetSprite("WoodenFish");
		}
		else
		{
			_currencyIcon.SetSprite("CopperCoin");
		}

		// On every enable, the icon is enlarged four times and the own gem count group is hidden.
		_currencyIcon.scale = Vector3.one * 4f;
		_myGemCountGroup.SetActive(false);
	}
}
