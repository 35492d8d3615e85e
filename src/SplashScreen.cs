/*
 * Shows a logo for _duration seconds and then moves to the next scene. When _withColorAnim is set,
 * the logo first fades from transparent black to white over one second with Go.to. The fade and
 * the wait start together, so the fade counts against the duration.
 */
using UnityEngine;
using System.Collections;
using Garlalor.WarriorMonk;

public class SplashScreen : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField]
    private tk2dSprite _logo;

    [SerializeField]
    private bool _withColorAnim;

    [SerializeField]
    private string _nextSceneName;

    [SerializeField]
    private float _duration = 2f;
    #endregion

    #region Unity Methods
    private void Start()
    {
        if(_withColorAnim)
        {
            // Starting fully transparent and black means the tween to white raises alpha and
            // brightness together.
            _logo.color = new Color(0f, 0f, 0f, 0f);

            GoTweenConfig config = new GoTweenConfig();
            config.colorProp("color", Color.white);

            Go.to(_logo, 1f, config);
        }

        StartCoroutine(LoadNextScene());
    }
    #endregion

    #region Private Methods
    private IEnumerator LoadNextScene()
    {
        yield return new WaitForSeconds(_duration);

        // _nextSceneName must be set in the inspector, because Equals on a null string throws.
        // Only the exact name "Preload" goes through Preload.Load; any other name is loaded with
        // Application.LoadLevel.
        if(_nextSceneName.Equals("Preload"))
        {
            // Preload use the Asset Bundle
            Preload.Load(true);
        }
        else 
        {
            Application.LoadLevel(_nextSceneName);
        }
    }
    #endregion
}
