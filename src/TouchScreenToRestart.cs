/*
 * Lays out a restart window in one of two arrangements chosen when the object is enabled: with a
 * wrapped tips text and the restart element smaller and moved, or without tips at the normal
 * positions.
 */
using UnityEngine;
using Garlalor.Utils;

public class TouchScreenToRestart : MonoBehaviour
{
    [SerializeField]
    GameObject _window;
    [SerializeField]
    GameObject _priceToPlay;
    [SerializeField]
    GameObject _tips;
    [SerializeField]
    TextMesh _tipsText;
    [SerializeField]
    GameObject _restart;

    [SerializeField]
    Vector3 _restartTipsPosition;
    [SerializeField]
    Vector3 _restartNormalPostion;

    [SerializeField]
    Vector3 _priceToPlayTipsPosition;
    [SerializeField]
    Vector3 _priceToPlayNormalPosition;

    private bool _isTipsShow = false;

    /// <summary>
    /// Write-only; IsTipsShow and TipsToShow must be set before the object is enabled, since
    /// OnEnable reads them only then.
    /// </summary>
    public bool IsTipsShow
    {
        set
        {
            _isTipsShow = value;
        }
    }

    private string _tipsToShow;

    public string TipsToShow
    {
        set
        {
            _tipsToShow = value;
        }
    }

    void OnEnable()
    {
        if(_isTipsShow)
        {
            _tips.SetActive(true);
            _tipsText.SetTextWithWordWrap(_tipsToShow, 26f);
            _window.transform.localScale = new Vector3(1, 1, 1);
            _restart.transform.localPosition = _restartTipsPosition;
            // The tips layout scales the restart element to 0.2, against 0.3 in the normal layout.
            _restart.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            _priceToPlay.transform.localPosition = _priceToPlayTipsPosition;
        }
        else
        {
            _tips.SetActive(false);
            _window.transform.localScale = new Vector3(1, 1, 1);
            _restart.transform.localPosition = _restartNormalPostion;
            _restart.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            _priceToPlay.transform.localPosition = _priceToPlayNormalPosition;
        }
    }
}
