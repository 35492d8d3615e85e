// Stand-in for 2D Toolkit's tk2dUIManager: the one UI input manager (made on first use and kept across scenes if no scene has one); it advances the game's tk2dUITime each frame and holds the input switch and the pressed item.
using System;
using System.Reflection;
using UnityEngine;

public class tk2dUIManager : MonoBehaviour
{
	private static tk2dUIManager _instance;
	private static MethodInfo _timeInit;
	private static MethodInfo _timeUpdate;

	[SerializeField] private bool _inputEnabled = true;

	public tk2dUIItem PressedUIItem { get; set; }

	public static tk2dUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (tk2dUIManager)FindObjectOfType(typeof(tk2dUIManager));
			}
			if (_instance == null)
			{
				GameObject go = new GameObject("tk2dUIManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<tk2dUIManager>();
			}
			return _instance;
		}
	}

	// whether a touch reaches the UI now: no manager yet, or one that is enabled with input on
	internal static bool IsInputOn
	{
		get { return _instance == null || (_instance.enabled && _instance.gameObject.activeInHierarchy && _instance._inputEnabled); }
	}

	public bool InputEnabled
	{
		get { return _inputEnabled; }
		set { _inputEnabled = value; }
	}

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		CallUITime(ref _timeInit, "Init");
	}

	void Update()
	{
		CallUITime(ref _timeUpdate, "Update");
	}

	// tk2dUITime is the game's own class, in an assembly this one cannot reference
	private static void CallUITime(ref MethodInfo method, string name)
	{
		if (method == null)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType("tk2dUITime");
				if (type != null)
				{
					method = type.GetMethod(name, BindingFlags.Public | BindingFlags.Static);
					break;
				}
			}
		}
		if (method != null)
		{
			method.Invoke(null, null);
		}
	}
}
