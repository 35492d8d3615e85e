/*
 * Shows one row of a friends list in one of two layouts: a plain caption on a transparent
 * background, or a friend entry with name, message and gift buttons on an opaque background.
 * SetAsFriendsEntry stores the click callbacks, and the button handlers invoke them only while the
 * object is enabled.
 */
using UnityEngine;
using Garlalor.Kit;

public class FriendEntryView : MonoBehaviour {
	
	[SerializeField] GameObject _friendInfo;
	
	[SerializeField] TextMesh _name;
	
	[SerializeField] TextMesh _score;
	
	[SerializeField] TextMesh _caption;
	
	[SerializeField] tk2dUIItem _msgButton;
	
	[SerializeField] tk2dUIItem _giftedButton;
	
	[SerializeField] TextMesh _buttonCaption;

	System.Action OnMsgClick { get; set;}

	System.Action OnGiftClick { get; set;}

	tk2dSlicedSprite _background;
	
	public string Name{
		get{
			return _name.text;
		}
	}
	
	public void SetTextEntryText(string text){
		_caption.text = text;
	}
	
	public void SetAsTextEntry(string text){
		_friendInfo.SetActive(false);
		_caption.gameObject.SetActive(true);
		_msgButton.gameObject.SetActive(false);
		_giftedButton.gameObject.SetActive(false);
		
		_caption.text = text;
		
		//Background reverts to transparent
		Color newColor = _background.color;
		// Only alpha changes, so the background keeps its tint when SetAsFriendsEntry sets alpha
		// back to 1.
		newColor.a = 0;
		_background.color = newColor;
	} 
	
	/// <summary>
	/// Replaces callbacks from any earlier call; null callbacks are allowed because both handlers
	/// check before invoking.
	/// </summary>
	public void SetAsFriendsEntry(string name, System.Action onMsgClick, System.Action onGiftClick){
		_friendInfo.SetActive(true);
		_caption.gameObject.SetActive(false);
		_msgButton.gameObject.SetActive(true);
		_giftedButton.gameObject.SetActive(true);
		
		_name.text = name;
		_name.color = Color.blue;

		//Background reverts to image
		Color newColor = _background.color;
		newColor.a = 1;
		_background.color = newColor;
		
		OnMsgClick = onMsgClick;
		OnGiftClick = onGiftClick;
	}
	
	public void HideGiftButton(){
		_giftedButton.gameObject.SetActive(false);
	}
	
	public void UpdateButtonText(string buttonCaption){
		_buttonCaption.text = buttonCaption;
	}
	
	//-----------------------------------------------
	// Unity Messages
	void Awake(){
		// Both layout methods read this cached sprite, so they must not be called before Awake has
		// run.
		_background = GetComponent<tk2dSlicedSprite>();
	}
	
	void OnEnable(){
		_msgButton.OnClick += OnMsgButtonClicked;
		_giftedButton.OnClick += OnGiftButtonClicked;
	}
	
	void OnDisable(){
		_msgButton.OnClick -= OnMsgButtonClicked;
		_giftedButton.OnClick -= OnGiftButtonClicked;
	}
	
	void OnMsgButtonClicked(){
		if(OnMsgClick != null)
			OnMsgClick();
	}
	
	void OnGiftButtonClicked(){
		if(OnGiftClick != null)
			OnGiftClick();
	}
}
