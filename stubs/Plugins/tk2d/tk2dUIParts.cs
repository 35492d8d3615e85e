// Stand-in for 2D Toolkit's smaller UI parts: tk2dUITweenItem (a control over a UI item), tk2dUICamera (the layers a UI camera takes touches on), tk2dUIAudioManager (the UI's audio source, made on first use).
using UnityEngine;

public class tk2dUITweenItem : MonoBehaviour
{
	public tk2dUIItem uiItem;

	void Awake()
	{
		if (uiItem == null)
		{
			uiItem = GetComponent<tk2dUIItem>();
		}
	}
}

public class tk2dUICamera : MonoBehaviour
{
	public LayerMask raycastLayerMask = -1;

	public void AssignRaycastLayerMask(LayerMask mask)
	{
		raycastLayerMask = mask;
	}
}

[RequireComponent(typeof(AudioSource))]
public class tk2dUIAudioManager : MonoBehaviour
{
	private static tk2dUIAudioManager _instance;

	public static tk2dUIAudioManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (tk2dUIAudioManager)FindObjectOfType(typeof(tk2dUIAudioManager));
			}
			if (_instance == null)
			{
				GameObject go = new GameObject("tk2dUIAudioManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<tk2dUIAudioManager>();
			}
			return _instance;
		}
	}
}
