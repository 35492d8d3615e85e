/*
 * A popup that shows a message with a dot count that cycles every 0.4 s while _isLoading stays
 * true. Popup stores the message, shows the window and starts the animation coroutine.
 */
using UnityEngine;
using System.Collections;
using Garlalor.WarriorMonk;

public class LoadingIndicator : PopupWindow {

    [SerializeField]
    private TextMesh _text;
    [SerializeField]
    private tk2dSprite _icon;

    private bool _isLoading;
    private string _message;

    public void Popup(string message)
    {
        _message = message;
        Show();
        StartCoroutine(StartLoadingAnim());
    }

    IEnumerator StartLoadingAnim()
    {
        _isLoading = true;
        int n = 0;
        while (_isLoading)
        {
            // Starting from 0, n runs 1, 2, 3, 0, 1…, so the label shows one to three dots, then
            // none, then repeats.
            n = (int) Mathf.Repeat(n + 1, 4);
            _text.text = GetLoadingString(n);
            yield return new WaitForSeconds(0.4f);
        }
    }

    private string GetLoadingString(int n)
    {
        string str = _message;
        for (int i = 0; i < n; i++)
        {
            str += ".";
        }

        return str;
    }
}
