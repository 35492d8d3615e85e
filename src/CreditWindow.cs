/*
 * Runs a credits panel whose text pane scrolls upward on its own each frame, wraps back to the
 * bottom once it passes the top, and can be dragged with a finger. Enabling the object resets the
 * pane to the bottom, collapses the parent to zero height before calling scaleTo, blocks the quit
 * dialog, fills the word-wrapped declaration text and hooks the back button. Disabling it reverses
 * the hook and the quit-dialog block. The back button hides this window and shows the settings
 * window.
 */
using UnityEngine;
using Garlalor.Utils;

public class CreditWindow : MonoBehaviour
{
    [SerializeField]
    private SettingsWindow _settingsWindow;

    [SerializeField]
    private tk2dUIItem _backButton;

    [SerializeField]
    private TextMesh _creditText;

    [SerializeField]
    private GameObject _creditArea;

    [SerializeField]
    private GameObject _creditInfoPane;

    [SerializeField]
    private Transform _parentTransform;

    [SerializeField]
    private TextMesh _declaration;

    /// <summary>
    /// World-space Y limits of the pane's loop; with the defaults the pane climbs 46 units from -9
    /// to 37 before it wraps.
    /// </summary>
    [SerializeField]
    private float _topPosition = 37f;

    [SerializeField]
    private float _bottomPosition = -9f;

    /// <summary>
    /// Added once per frame, so the rate follows the frame rate: 46 units at 0.02 take 2300 frames.
    /// </summary>
    private float scrollSpeed = 0.02f;

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
	public string Credits
	{
		set
		{
			_creditText.text = value;
		}
	}
	void Update()
	{
        // Wrap first, so a pane pushed past the top by the last frame restarts at the bottom.
        if (_creditInfoPane.transform.position.y > _topPosition)
        {
            _creditInfoPane.transform.SetPositionY(_bottomPosition);
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // A drag moves the pane by 0.05 units per pixel of finger movement, so a 100-pixel
                // drag moves it 5 units.
                if (_creditInfoPane.transform.position.y >= _bottomPosition)
                {
                    var deltaPos = Input.GetTouch(0).deltaPosition;
                    _creditInfoPane.transform.Translate(0f, deltaPos.y * 0.05f, 0f);
                }
            }
        }

        // The automatic climb also runs on frames where a drag happened.
        _creditInfoPane.transform.Translate(Vector3.up * scrollSpeed);
	}

    void OnEnable()
    {
        _backButton.OnClick += HideCreditWindow;
        _creditInfoPane.transform.SetPositionY(_bottomPosition);

        _parentTransform.localScale = new Vector3(1f, 0f, 1f);
        _parentTransform.scaleTo(0.2f, 1f);

        // Stays false while the credits are open; OnDisable sets it back to true.
        Preload.Instance.AllowToPopupQuitDialog = false;
        _declaration.SetTextWithWordWrap(LocalizedStrings.DECLARATION, 36f);
    }

    void OnDisable()
    {
        _backButton.OnClick -= HideCreditWindow;
        Preload.Instance.AllowToPopupQuitDialog = true;
    }

    private void HideCreditWindow()
    {
        this.Hide();
        this._settingsWindow.Show();
    }
}
