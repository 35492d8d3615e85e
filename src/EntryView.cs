/*
 * Displays one list row that can be set up in three ways: a plain text row with a transparent
 * background, a name row with an opaque background, or a leaderboard row showing rank, name and
 * score with a button. The setup methods switch which child objects are active and set
 * IsLeaderboardEntry, which gates the colour updates. The button's click goes through
 * OnButtonClicked to the action stored by SetAsLeaderboardEntry. The click hook is added in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System;

public class EntryView : MonoBehaviour {

    [SerializeField]
    private GameObject _leaderboardInfo;

    [SerializeField]
    private TextMesh _rank;

    [SerializeField]
    private TextMesh _name;

    [SerializeField]
    private TextMesh _score;

    [SerializeField]
    private TextMesh _caption;
    
    [SerializeField]
    private tk2dUIItem _button;

    [SerializeField]
    private TextMesh _buttonCaption;

    /// <summary>
    /// Fetched from this object in Awake; only its alpha is changed, to hide or show the row
    /// background.
    /// </summary>
    private tk2dSlicedSprite _background;

    /// <summary>
    /// Reads the leaderboard name label, which only SetAsLeaderboardEntry fills.
    /// </summary>
    public string Name { get { return _name.text; } }

    private Action OnClick { get; set; }

    public bool IsLeaderboardEntry { get; private set; }

    public void SetTextEntryText(string text)
    {
        _caption.text = text;
    }

    public void SetAsTextEntry(string text)
    {
        _leaderboardInfo.SetActive(false);

        _caption.gameObject.SetActive(true);

        _button.gameObject.SetActive(false);

        _caption.text = text;

        // Color is a struct, so the copy is changed and then written back to apply the new alpha.
        var color = _background.color;
        color.a = 0;
        _background.color = color;

        this.IsLeaderboardEntry = false;
    }

    public void SetAsNameEntry(string name)
    {
        _leaderboardInfo.SetActive(false);

        _caption.gameObject.SetActive(true);

        _button.gameObject.SetActive(false);

        _caption.text = name;

        var color = _background.color;
        color.a = 1;
        _background.color = color;

        this.IsLeaderboardEntry = false;
    }

    public void SetAsLeaderboardEntry(int rank, string name, string score, Action onClick)
    {
        // Text and name rows set this to false, so colour updates only affect rows set up here.
        this.IsLeaderboardEntry = true;

        _leaderboardInfo.SetActive(true);

        _caption.gameObject.SetActive(false);

        _button.gameObject.SetActive(true);

        _rank.text = rank.ToString();

        _name.text = name;

        _score.text = score;

        var color = _background.color;
        color.a = 1;
        _background.color = color;

        this.OnClick = onClick;
    }

    public void UpdateLeaderboardEntryTextColor(bool isMe, bool isFriend)
    {
        if (this.IsLeaderboardEntry)
        {
            // Red for the player takes precedence over blue for a friend, so an entry that is both
            // shows red; any other entry is white.
            var color = isMe ? Color.red : isFriend ? Color.blue : Color.white;

            _rank.color = color;

            _name.color = color;

            _score.color = color;
        }
    }

    public void HideButton()
    {
        _button.gameObject.SetActive(false);
    }

    public void UpdateButtonText(string buttonCaption)
    {
        _buttonCaption.text = buttonCaption;
    }

	void Awake () 
    {
        _background = this.GetComponent<tk2dSlicedSprite>();
	}

    void OnEnable()
    {
        _button.OnClick += this.OnButtonClicked;
    }

    void OnDisable()
    {
        _button.OnClick -= this.OnButtonClicked;
    }

    /// <summary>
    /// A row that has no stored action ignores clicks.
    /// </summary>
    private void OnButtonClicked()
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
}
