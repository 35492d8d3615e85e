/*
 * Drives scene transitions and full-screen fades through a singleton with its own loading camera.
 * LoadScene stores the target scene and mode in static fields, switches the UI to popup mode,
 * stops all audio and calls StartLoading. StartLoading hides the Loading layer from other cameras
 * and starts LoadSceneCoroutine: a 0.8 s fade to black, an optional hint window, then an
 * asynchronous level load with an animated dots label. DisplayMask and DisplayWhiteMask run
 * one-shot fades that disable every child after animTime plus displayTime and then invoke the
 * callback; Hide restores normal UI mode and disables the children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Garlalor.Utils;

public class LoadingManager : MonoSingleton<LoadingManager> {
	[SerializeField] private TextMesh _loadingText;
	[SerializeField] private GameObject _window;
	[SerializeField] private TextMesh _hintText;
	[SerializeField] private tk2dSprite _backgroundImage;
	[SerializeField] private tk2dSprite _mask;
    [SerializeField] private tk2dSprite _whiteMask;
	[SerializeField] private Camera _loadingCamera;
    
    private AsyncOperation _asyncLoading;
	/// <summary>
	/// Static so the values set in LoadScene are still there when StartLoading and the coroutine
	/// read them; an empty name means StartLoading shows the mask but loads nothing.
	/// </summary>
	private static string NextLoadSceneName = string.Empty;
    private static bool IsBlackMode = false;
    
    private static readonly string LoadingDialogueID = "loading";

	public static void LoadScene(string name, bool isBlackMode = false) {
		NextLoadSceneName = name;
        IsBlackMode = isBlackMode;
        Garlalor.WarriorMonk.GameUtil.SetUIToPopupMode();
        
        MonoSingleton<AudioManager>.Instance.StopAll();
        MonoSingleton<LoadingManager>.Instance.StartLoading();
	}
	
    public static void DisplayMask(float animTime, float displayTime, System.Action onStop) {
        MonoSingleton<LoadingManager>.Instance.StartCoroutine(MonoSingleton<LoadingManager>.Instance.AnimBlackMask(animTime, displayTime, onStop));
    }
    
    public static void DisplayWhiteMask(float animTime, float displayTime, System.Action onStop) {
        MonoSingleton<LoadingManager>.Instance.StartCoroutine(MonoSingleton<LoadingManager>.Instance.AnimWhiteMask(animTime, displayTime, onStop));
    }
    
    public static void Hide() {
        Garlalor.WarriorMonk.GameUtil.SetUIToNormalMode();
        MonoSingleton<LoadingManager>.Instance.DisableAll();
    }

	private void StartLoading() {
        _loadingCamera.gameObject.SetActive(true);
        _mask.gameObject.SetActive(true);
        
        _loadingText.gameObject.SetActive(false);
        _window.SetActive(false);
        _backgroundImage.gameObject.SetActive(false);
        // Starts as fully transparent black so the tween in LoadSceneCoroutine fades it in.
        MaskColor = new Color(0f, 0f, 0f, 0f);
        
        if (!string.IsNullOrEmpty(NextLoadSceneName)) {
            foreach (var cam in Camera.allCameras) {
                if (cam != _loadingCamera) {
                    // Clears the Loading layer bit from every other camera's culling mask, so only
                    // the loading camera renders the loading UI.
                    cam.cullingMask = cam.cullingMask & ~(1 << LayerMask.NameToLayer("Loading"));
                }
            }
            
            Garlalor.Utils.Job.Make(LoadSceneCoroutine(NextLoadSceneName));
        }    
	}
	
    private IEnumerator AnimBlackMask(float animTime, float displayTime, System.Action onStop) {
        _loadingCamera.gameObject.SetActive(true);
        _mask.gameObject.SetActive(true);
        
        MaskColor = new Color(0f, 0f, 0f, 0f);
        Go.to(_mask, animTime, new GoTweenConfig().colorProp("color", Color.black, false));
        
        yield return new WaitForSeconds(animTime + displayTime);
        
        MonoSingleton<LoadingManager>.Instance.DisableAll();
        
        if (onStop != null) onStop();
    }
    
    private IEnumerator AnimWhiteMask(float animTime, float displayTime, System.Action onStop) {
        _loadingCamera.gameObject.SetActive(true);
        _whiteMask.gameObject.SetActive(true);
        
        // Starts as transparent black; the tween then moves it toward opaque white.
        _whiteMask.color = new Color(0f, 0f, 0f, 0f);
        Go.to(_whiteMask, animTime, new GoTweenConfig().colorProp("color", Color.white, false));
        
        yield return new WaitForSeconds(animTime + displayTime);

        MonoSingleton<LoadingManager>.Instance.DisableAll();
        
        if (onStop != null) onStop();
    }

	private IEnumerator LoadSceneCoroutine(string sceneName) {        
        var animTime = .8f;
        Go.to(_mask, animTime, new GoTweenConfig().colorProp("color", Color.black, false));
        yield return new WaitForSeconds(animTime);
        
        if (!IsBlackMode) {
            _loadingText.gameObject.SetActive(true);
            _window.SetActive(true);
        
            var hintDias = MonoSingleton<AlertManager>.Instance.GetDialogues(LoadingDialogueID);
            // Picks a random hint; the int overload of Random.Range excludes the upper bound, so
            // indices run from 0 to Count-1.
            _hintText.SetTextWithWordWrap(hintDias[UnityEngine.Random.Range(0, hintDias.Count)].Text, 50f);
            _backgroundImage.gameObject.SetActive(true);
        }

        _asyncLoading = Application.LoadLevelAsync(sceneName);
		if (_asyncLoading != null) {
			var n = 0;
			var time = Time.time;
			while (!_asyncLoading.isDone) {
				if (Time.time > time + .4f) {
					// Every 0.4 s n cycles 0, 1, 2, 3, 0, so the label shows zero to three dots.
					n = (int)Mathf.Repeat(n + 1, 4);
					
                    if (!IsBlackMode) _loadingText.text = GetLoadingString(n);
					time = Time.time;
				}
				
				yield return new WaitForEndOfFrame();
			}
		} else {
			Debug.LogError("could get aync loading");
		}
	}
	
	private string GetLoadingString(int n) {
        var s = LocalizedStrings.LOADING;
        for (var i = 0; i < n; i++) {
            s += ".";
        }
        
        return s;
	}
	
	private void DisableAll() {
		for (var i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

    private Color MaskColor {
        set {
            _mask.color = value;
        }
        
        get {
            return _mask.color;
        }
    }
}
