/*
 * Holds the tutorial's prompt window, hand animation, text, arrow and comic sprites. Tutorial
 * steps toggle these through the Enable and Disable methods and write TutorialText directly. One
 * coroutine hides everything after a delay; another moves the hand down during the swipe
 * animation. Calling StopAllCoroutines on this component cancels both, as the tap-prompt dialogue
 * callback does.
 */
using System.Collections;
using UnityEngine;

public class TutorialHud : MonoBehaviour
{
	[SerializeField]
	private GameObject _window;
	[SerializeField]
	private tk2dSpriteAnimator _hand;
	[SerializeField]
	private TextMesh _text;
	[SerializeField]
	private tk2dSprite _arrow;
	[SerializeField]
	private tk2dSprite _comic;
	[SerializeField]
	private Transform _comicGroup;

	public TextMesh TutorialText {
		get {
			return _text;
		}
	}
	
	public tk2dSpriteAnimator Hand {
		get {
			return _hand;
		}
	}
	
	public tk2dSprite Arrow {
		get {
			return _arrow;
		}
	}

	public GameObject Window {
		get {
			return _window;
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void DisableAllElements()
	{
		_window.SetActive (false);
		_hand.gameObject.SetActive(false);
		// Stopping the hand also ends UpdateSwipeDownAnim, whose loop runs only while "Swipe" is
		// playing.
		_hand.Stop();
		_text.gameObject.SetActive(false);
		_arrow.gameObject.SetActive(false);
	}
	
	public void EnableHandAndText()
	{
		_window.SetActive (true);
		_hand.gameObject.SetActive(true);
		_arrow.gameObject.SetActive(false);
		_text.gameObject.SetActive(true);
	}

	/// <summary>
	/// Unlike EnableHandAndText, this leaves the hand and arrow in whatever state they were.
	/// </summary>
	public void EnableText()
	{
		_window.SetActive (true);
		_text.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The comic group is turned on here, and DisableAllElements does not turn it off.
	/// </summary>
	public void EnableComic(string comicSpriteName)
	{
		DisableAllElements();
		_comicGroup.gameObject.SetActive(true);
		_comic.SetSprite(comicSpriteName);
	}
	
	public void DelayedHideAll()
	{
		StartCoroutine(DisableAllElementsInSeconds(1.5f));
	}
	
	public void StartSwipeDownAnim()
	{
		_hand.Play("Swipe");
		StartCoroutine(UpdateSwipeDownAnim());
	}
	
	private void Awake()
	{
		// code below to ensure ttf file are load in asset bundle
		_text.text = LocalizedStrings.TUTORIAL_JUMP;
		// Only the last assignment stays visible; the earlier ones exist only for the effect
		// described above.
		_text.text = LocalizedStrings.TUTORIAL_GLIDE;
		_text.text = LocalizedStrings.TUTORIAL_GLIDE2;
		_text.text = LocalizedStrings.TUTORIAL_JUMP_ONTO_ROPE;
		_text.text = LocalizedStrings.TUTORIAL_SWIPE_DOWN;
		_text.text = LocalizedStrings.TUTORIAL_SWIPE_DOWN2;
		_text.text = LocalizedStrings.TUTORIAL_FLY;
		_text.text = LocalizedStrings.TUTORIAL_FINISH;
	}
	
	private IEnumerator DisableAllElementsInSeconds(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		DisableAllElements();
	}
	
	private IEnumerator UpdateSwipeDownAnim()
	{
		// The rest position is the local origin, so the hand always ends at its parent's origin.
		Vector3 defaultPosition = Vector3.zero;
		while (_hand.IsPlaying("Swipe")) {
			string currentSpriteName = _hand.Sprite.GetCurrentSpriteDef().name;
			// Frame Hand001 snaps the hand back to rest, and Hand002 slides it down 3 units per
			// second, about 0.05 per frame at 60 fps. Other frames leave it where it is.
			if (currentSpriteName.Equals("Hand001")) {
				_hand.transform.localPosition = defaultPosition;
			}
			else if (currentSpriteName.Equals("Hand002")) {
				_hand.transform.localPosition += Time.deltaTime * Vector3.down * 3f;
			}
			yield return new WaitForEndOfFrame();
		}
		// The hand returns to rest once the animation stops, including when DisableAllElements
		// stops it.
		_hand.transform.localPosition = defaultPosition;
	}
}
