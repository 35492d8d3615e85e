/*
 * Draws a centred on-screen text field with Unity's immediate GUI and keeps its latest text in
 * Message, limited to MaxNumberOfCharacters. The style is built on the first OnGUI call, since
 * GUI.skin is read there.
 */
using UnityEngine;

public class SingleInput : MonoBehaviour
{
    [SerializeField] TextMesh _title;

    GUIStyle _style;

    [SerializeField]
    float _widthRatio = 0.31f;

    [SerializeField]
    float _heightRatio = 0.12f;

    [SerializeField]
    float _yOffsetRatio = -0.02f;

    string _messageString = string.Empty;

    public string Message
    {
        get
        {
            return _messageString;
        }
    }

    public TextMesh Title
    {
        get
        {
            return _title;
        }
    }

    public int MaxNumberOfCharacters
    {
        get;
        set;
    }

    void OnGUI()
    {
        if (_style == null)
        {
            _style = new GUIStyle(GUI.skin.GetStyle("TextField"));
            _style.fontSize = 25;
        }

        // Example on a 1000x800 screen: width 310 and height 96, with x = 500 - 155 = 345 and y =
        // 400 - 48 - 16 = 336. Screen.width / 2 is integer division.
        _messageString = GUI.TextField(new Rect(Screen.width / 2 - _widthRatio * Screen.width / 2f,
                                                Screen.height / 2 - _heightRatio * Screen.height / 2f + _yOffsetRatio * Screen.height,
                                                _widthRatio * Screen.width, _heightRatio * Screen.height), _messageString, MaxNumberOfCharacters, _style);
    }
}
