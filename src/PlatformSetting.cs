/*
 * Build settings asset loaded lazily from Resources under the name PlatformSetting. Init composes
 * the server base URL from scheme, host and port and assigns it to WebServiceUtil.UrlBase.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformSetting : ScriptableObject {
	private static PlatformSetting _instance;
	
	[SerializeField] public bool IsDebugVersion;
	[SerializeField] private bool _usingHttps;
	[SerializeField] public ServerLocation ServerLocation;
	[SerializeField] private string _serverIp;
	[SerializeField] private string _port;
	
	[SerializeField] public string AndroidAppChannel;
	[SerializeField] public AndroidPaymentChannel AndroidPaymentChannel;
	
	[SerializeField] public string BundleVersion;
	
	[SerializeField] public ShareSDKAppkey CurrentShareSDKAppkey;
	[SerializeField] public List<string> ShareSDKKeys;
    
    [SerializeField] public string PlayerPrefsPassword;
        
    public static bool IsHighEnd { get; private set; }
	
	public static PlatformSetting Instance {
		get {
			if (_instance == null) {
				_instance = Resources.Load<PlatformSetting>("PlatformSetting");
			}
			
			return _instance;
		}
	}
	
	public void Init() {
		WebServiceUtil.UrlBase = GetServerAddress();
	}
	
	private string GetServerAddress() {
		var s = _usingHttps ? "https://" : "http://";
        
		if (Application.platform == RuntimePlatform.Android) {
			// On Android the serialized choice is overwritten, so the live server address is
			// always used there.
			ServerLocation = ServerLocation.Live;
		}
		
		var serverAddress = string.Empty;
		switch (ServerLocation) {
			case ServerLocation.Local:
				serverAddress = "localhost";
				break;
			case ServerLocation.Live:
				serverAddress = _serverIp;
				break;
			default:
				serverAddress = _serverIp;
				break;
		}
		
		// The colon is appended even when _port is empty.
		return s + serverAddress + ":" + _port;
	}
}
