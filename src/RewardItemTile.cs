/*
 * One day slot in a check-in reward grid. It shows a day number with the reward's icon and name,
 * or just a number when empty, and a checked state made of a check icon and a highlight.
 * StartCheckAnim plays a stamp-in animation and calls back when it finishes.
 */
using System;
using Garlalor.WarriorMonk;
using UnityEngine;

public class RewardItemTile : MonoBehaviour {

    [SerializeField]
    TextMesh _number = null;
    [SerializeField]
    TextMesh _itemName = null;
    [SerializeField]
    tk2dSprite _highlight = null;
    [SerializeField]
    tk2dSprite _itemIcon = null;
    [SerializeField]
    tk2dSprite _checkIcon = null;
    [SerializeField]
    tk2dUIItem _button = null;

    
    /// <summary>
    /// Hides the icon and name only; the check icon and highlight keep whatever state they had.
    /// </summary>
    public void SetAsEmpty(int number) {
        _number.text = number.ToString();
        _itemIcon.gameObject.SetActive(false);
        _itemName.gameObject.SetActive(false);
    }

    public void SetReward(CheckinRewardConfig item) {
        _number.text = item.Day.ToString();
        _itemIcon.gameObject.SetActive(true);
        _itemIcon.SetSprite(item.Reward.Config.IconSpriteColleciton,item.Reward.Config.IconSpriteID);
        // The icon gets a uniform scale taken from the reward config's SpriteSize.
        _itemIcon.transform.localScale = Vector3.one * item.Reward.Config.SpriteSize;
        _itemName.gameObject.SetActive(true);
        _itemName.text = item.GetBoxText();
    }

    public void SetChecked(bool ifChecked) {
        _checkIcon.gameObject.SetActive(ifChecked);
        _highlight.gameObject.SetActive(ifChecked);
    }

    public void StartCheckAnim(Action oncomplete) {
        // The check starts at 9x and bounces down to 1 over 0.5 s. The highlight stays transparent
        // until the tween completes. The closure's copy of the colour then restores alpha 1 with
        // the original RGB, and the optional callback runs.
        _checkIcon.transform.localScale = Vector3.one * 9;
        Color color = _highlight.color;
        color.a = 0;
        _highlight.color = color;
        Go.to(_checkIcon.transform, 0.5f, new GoTweenConfig()
            .scale(Vector3.one, false)
            .setEaseType(GoEaseType.BounceOut)
            .onComplete(delegate(AbstractGoTween tween) {
            color.a = 1;
            _highlight.color = color;
            if (oncomplete != null) 
                oncomplete();
        }));
    }
}
