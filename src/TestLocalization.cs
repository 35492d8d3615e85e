/*
 * Switches localization to LanguageCode.ZH in Awake and shows two localized strings to check the
 * switch.
 */
using UnityEngine;

public class TestLocalization : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
    {
        LocalizedStrings.UpdateLocalization(LanguageCode.ZH);
	}

    void OnGUI()
    {
        GUILayout.Label("title = " + LocalizedStrings.GAME_TITLE);
        GUILayout.Label("back text = " + LocalizedStrings.BACK);
    }
}
