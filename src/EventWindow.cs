/*
 * A closable popup: on enable it hooks the close button to Hide and refreshes the word-wrapped
 * event text; on disable it removes the hook.
 */
using UnityEngine;
using Garlalor.Utils;

public class EventWindow : MonoBehaviour
{
    [SerializeField]
    private tk2dUIItem _closeButton;

    [SerializeField]
    private TextMesh _eventText;

    void OnEnable()
    {
        _closeButton.OnClick += Hide;
        _eventText.SetTextWithWordWrap(LocalizedStrings.EVENT_TEXT, 55f);
    }

    void OnDisable()
    {
        _closeButton.OnClick -= Hide;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
