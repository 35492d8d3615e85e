/*
 * Drives the bottom strip of a shop card, which shows either a state text or a button beside a
 * currency icon. Each Set mode method toggles the text, the icon pane, the icons and the button
 * together. A click on the button is forwarded to OnButtonClick if the owner has assigned it.
 * Activate and Deactivate enable or disable the button component without hiding it.
 */
using System;
using Garlalor.Utils;
using UnityEngine;

public class ShopItemCardBottom : MonoBehaviour
{
  [SerializeField]
  private GameObject _iconPane;
  [SerializeField]
  private tk2dSprite _woodenFishIcon;
  [SerializeField]
  private tk2dSprite _coinIcon;
  [SerializeField]
  private tk2dSprite _gemIcon;
  [SerializeField]
  private tk2dUIItem _button;
  [SerializeField]
  private TextMesh _buttonText;

  [SerializeField]
  private TextMesh _stateText;

  public string ButtonText
  {
    set
    {
      _buttonText.text = value;
    }
  }

  /// <summary>
  /// Only the owner sets this. The click handler reads it at click time, so it may be assigned
  /// after Awake or left null.
  /// </summary>
  public Action OnButtonClick { private get; set; }

  public void SetStateTextMode(string stateText)
  {
    // The state text replaces the button, and the icon pane and button text are hidden with it.
    _stateText.gameObject.SetActive(true);

    _stateText.text = stateText;

    _iconPane.SetActive(false);
    _woodenFishIcon.gameObject.SetActive(false);
    _coinIcon.gameObject.SetActive(false);

    _button.gameObject.SetActive(false);
    _buttonText.gameObject.SetActive(false);
  }

  public void SetButtonModeWithGem()
  {
    // Each currency button mode shows the icon pane with exactly one of its three icons active.
    _stateText.gameObject.SetActive(false);

    _iconPane.SetActive(true);
    _woodenFishIcon.gameObject.SetActive(false);
    _coinIcon.gameObject.SetActive(false);
    _gemIcon.gameObject.SetActive(true);
    _button.gameObject.SetActive(true);
    _buttonText.gameObject.SetActive(true);
  }

  public void SetButtonModeWithWoodenFish()
  {
    _stateText.gameObject.SetActive(false);

    _iconPane.SetActive(true);
    _woodenFishIcon.gameObject.SetActive(true);
    _coinIcon.gameObject.SetActive(false);
    _gemIcon.gameObject.SetActive(false);
    _button.gameObject.SetActive(true);
    _buttonText.gameObject.SetActive(true);
  }

  public void SetButtonModeWithRealMoney()
  {
    _stateText.gameObject.SetActive(false);

    _iconPane.SetActive(true);
    _woodenFishIcon.gameObject.SetActive(false);
    _coinIcon.gameObject.SetActive(true);
    _gemIcon.gameObject.SetActive(false);
    _button.gameObject.SetActive(true);
    _buttonText.gameObject.SetActive(true);
  }

  public void SetButtonOnlyMode()
  {
    _stateText.gameObject.SetActive(false);

    _iconPane.SetActive(false);
    _woodenFishIcon.gameObject.SetActive(false);
    _coinIcon.gameObject.SetActive(false);
    _button.gameObject.SetActive(true);
    _buttonText.gameObject.SetActive(true);

    // The button text is centred at local X 0 when no icon shows. No other mode sets this X, so
    // the value remains after later mode changes.
    _buttonText.transform.SetLocalPositionX(0.0f);
  }

  public tk2dUIItem Button
  {
    get
    {
      return _button;
    }
  }

  public void Deactivate()
  {
    // Only the tk2dUIItem component is disabled. The button stays visible while clicks stop being
    // delivered.
    _button.enabled = false;
  }

  public void Activate()
  {
    _button.enabled = true;
  }

  private void Awake()
  {
    // The anonymous handler is attached in Awake and is not removed in this class. It checks
    // OnButtonClick for null on each click.
    _button.OnClick += delegate
    {
      if (OnButtonClick != null)
      {
        OnButtonClick();
      }
    };
  }
}
