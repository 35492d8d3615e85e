/*
 * Sets up the revive window each time it opens. It chooses the currency icon, sets the upgrade
 * button's visibility and info, positions the continue button, and starts a looping pulse on the
 * save-me button. OnDisable kills that pulse and restores the scale saved in OnEnable. Callers set
 * the price and ranking text through the setters.
 */
using System;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using UnityEngine;

public class SaveMeWindow : MonoBehaviour {
    [SerializeField]
    tk2dUIItem _saveMeButton = null;
    [SerializeField]
    tk2dUIItem _continueButton = null;
    [SerializeField]
    UpgradeButton _upgradeButton = null;
    [SerializeField]
    tk2dSprite _currencyIcon = null;
    [SerializeField]
    float _continueButtonPositionY = 0;
    [SerializeField]
    TextMesh _rankingText = null;
    [SerializeField]
    TextMesh _priceText = null;
    [SerializeField]
    tk2dUIItem _closeButton = null;

    Vector3 _saveMeButtonScale;

    public tk2dUIItem SaveMeButton { get { return _saveMeButton; } }
    public tk2dUIItem ContinueButton { get { return _continueButton; } }
    public UpgradeButton UpgradeButton { get { return _upgradeButton; } }
    public tk2dUIItem CloseButton { get { return _closeButton; } }

    public int Price {
        // In coin mode the value is multiplied by 100, e.g. 2 shows "200"; otherwise the value is
        // shown with a currency suffix.
        set {
            if (PlayerPreservation.ShouldUseCoinToSaveMe()) {
                _priceText.text = (value * 100).ToString();
            } else {
                _priceText.text = value.ToString() + "元";
            }
        }
    }

    public void SetRankingInfo(double percentage, int distanceToBest)
    {
        // The P format multiplies by 100, so 0.873 shows as roughly 87.30 percent; exact spacing
        // and symbol depend on culture.
        _rankingText.text = String.Format("您已超过全球{0:P}的师兄，\n离第一名还有{1}米",percentage,distanceToBest);
    }

    public string RankingText {
        set { _rankingText.text = value; }
    }

    void OnEnable() {
        if (PlayerPreservation.ShouldUseCoinToSaveMe()) {
            _currencyIcon.SetSprite("WoodenFish");
        } else {
            _currencyIcon.gameObject.SetActive(false);
        }
        _currencyIcon.scale = Vector3.one * 4;

        _upgradeButton.gameObject.SetActive(!MonoSingleton<CharacterManager>.Instance.CurrentCharacter.IsMaxLevel);
        _upgradeButton.UpdateUpgradeButtonInfo(false, false, MonoSingleton<CharacterManager>.Instance.CurrentCharacter);

        // At max level the upgrade button is hidden and the continue button takes the save-me
        // button's Y. Below max level it takes the Y set in the inspector.
        _continueButton.transform.SetPositionY(MonoSingleton<CharacterManager>.Instance.CurrentCharacter.IsMaxLevel ? _saveMeButton.transform.position.y : _continueButtonPositionY);

        // The scale is saved before tweening so OnDisable can restore it. The tween pulses toward
        // 1.1 and ping-pongs without end, since -1 iterations means unlimited.
        _saveMeButtonScale = _saveMeButton.transform.localScale;
        Go.to(_saveMeButton.transform, 1.0f, new GoTweenConfig().scale(1.1f).setIterations(-1, GoLoopType.PingPong));
    }

    void OnDisable() {
        Go.killAllTweensWithTarget(_saveMeButton.transform);
        _saveMeButton.transform.localScale = _saveMeButtonScale;
    }
}
