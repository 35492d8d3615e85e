/*
 * Life HUD that shows the life icons, the count of life bottles and a charge countdown, and
 * animates a life being used. While enabled it turns stored life bottles into lives, up to the
 * maximum explicit lives, and hides itself entirely if the player owns a permanent life. Update
 * re-reads the saved counts every frame, and the buy button forwards to the GoToShopToChargeLife
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Garlalor.WarriorMonk;

public class PlayerLivesHud : MonoBehaviour {
    [SerializeField]
    private TextMesh _chargeTimer;

    [SerializeField]
    private TextMesh _numOfLifeBottles;

    [SerializeField]
    private tk2dUIItem _buyLifeBottleButton;

    [SerializeField]
    private List<GameObject> _lifeIcons;
    
    [SerializeField]
    private tk2dSprite _iconForAnim;

    public Action GoToShopToChargeLife {
        get;
        set;
    }

    /// <summary>
    /// After SetLives, the icon at index numOfLives is the first hidden one, so the flying icon
    /// starts from the life just spent; numOfLives must be below the icon count.
    /// </summary>
    public void SetLivesAndAnimUse(int numOfLives, Vector3 targetPosition, Action onComplete) {
        SetLives(numOfLives);
        
        // Lock all ui events while the anim is playing
        tk2dUIManager.Instance.enabled = false;
        _iconForAnim.gameObject.SetActive(true);
        _iconForAnim.transform.position = _lifeIcons[numOfLives].transform.position;
        _iconForAnim.transform.localScale = Vector3.one * 1.2f;
        _iconForAnim.color = Color.white;
        
        GoTweenChain animChain = new GoTweenChain();
        
		animChain.setOnCompleteHandler((tween) => {
			tk2dUIManager.Instance.enabled = true;
			_iconForAnim.gameObject.SetActive(false);
			if (onComplete != null) {
				onComplete();
			}
		});
        
        // The icon flies to the target at z -10 in 0.8 seconds, shakes for 0.5 seconds, then fades
        // out for 0.5, about 1.8 seconds in all.
        animChain.append(new GoTween(_iconForAnim.transform, 
            0.8f, new GoTweenConfig()
            .position(new Vector3(targetPosition.x, targetPosition.y, -10f))
            .scale(1f, true)
            .setEaseType(GoEaseType.QuartIn)));
            
        animChain.append(new GoTween(_iconForAnim.transform, 
            0.5f, new GoTweenConfig()
            .shake(Vector3.up * 0.5f, GoShakeType.Position, 1)));
        
        animChain.append(new GoTween(_iconForAnim, 
            0.5f, new GoTweenConfig()
            .colorProp("color", new Color(1f, 1f, 1f, 0f))));
        
        animChain.play();
    }
    
    void OnEnable() {
        TryAddLives();
        
		// With a permanent life the HUD hides itself, so the button handler is never added; the
		// matching removal in OnDisable still runs.
		if (PlayerPreservation.GetConsumableCount(ConsumableType.PermanentLife) > 0) {
			gameObject.SetActive(false);
		} else {
        	_numOfLifeBottles.text = PlayerPreservation.GetConsumableCount(ConsumableType.LifeCharge).ToString();
	        _buyLifeBottleButton.OnClick += OnBuyLifeBottleButtonClick;
        }
    }

    void OnDisable() {
        _buyLifeBottleButton.OnClick -= OnBuyLifeBottleButtonClick;
    }

    void Update() {
        _numOfLifeBottles.text = PlayerPreservation.GetConsumableCount(ConsumableType.LifeCharge).ToString();

        // The timer runs only below the maximum; at or above it, a fixed full text is shown
        // instead.
        if (PlayerPreservation.NumOfLives < GameConfig.Player_MaxExplicitLives) {
            SetRemainingTimeText(PlayerLivesManager.ChargeRemainingSeconds);
        } else {
            SetFullText();
        }

        SetLives(PlayerPreservation.NumOfLives);
    }
    
    /// <summary>
    /// A count larger than the icon list changes nothing, so earlier icon states stay as they were.
    /// </summary>
    private void SetLives(int numOfLives) {
        if (numOfLives <= _lifeIcons.Count) {
            for (int i = 0; i < numOfLives; i ++) {
                 _lifeIcons[i].SetActive(true);
            }
            for (int i = numOfLives; i < _lifeIcons.Count; i ++) {
                 _lifeIcons[i].SetActive(false);
            }
        }
    }

    public void TryAddLives() {
        if (PlayerPreservation.NumOfLives < GameConfig.Player_MaxExplicitLives) {
            // Uses only as many bottles as the missing lives and the stock allow: with a maximum
            // of 5, 3 lives and 1 bottle, one life is made.
            int numOfLivesToMake = Mathf.Min(GameConfig.Player_MaxExplicitLives - PlayerPreservation.NumOfLives, PlayerPreservation.GetConsumableCount(ConsumableType.LifeCharge));
            
            for (int i = 0; i < numOfLivesToMake; i ++) {
                PlayerPreservation.MinusConsumableCount(ConsumableType.LifeCharge);
                PlayerLivesManager.ChargeExplicitLife();
            }
            _numOfLifeBottles.text = PlayerPreservation.GetConsumableCount(ConsumableType.LifeCharge).ToString();
        }
    }

    private void OnBuyLifeBottleButtonClick() {
        if (GoToShopToChargeLife != null) {
            GoToShopToChargeLife();
        }
    }

    /// <summary>
    /// Formats as minutes and zero-padded seconds: 125 gives "2:05", 9 gives "0:09".
    /// </summary>
    private void SetRemainingTimeText(int seconds) {
        int remainder = seconds % 60;
        string remainderStr = remainder < 10? "0" + remainder : remainder.ToString();
        _chargeTimer.text = seconds / 60 + ":" + remainderStr;
    }

    private void SetFullText() {
        _chargeTimer.text = "已满";
    }
}
