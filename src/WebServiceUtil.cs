/*
 * Helpers for the web service calls: building a query string from a parameter dictionary, and
 * reading "error_code" from a JSON reply into a WebServiceErrorCode.
 */
using System.Collections.Generic;
using MiniJSON;

public static class WebServiceUtil {
	
	public static readonly string AppKey = "YOUR_APP_KEY";
	
	private static string _urlBase;
	public static string UrlBase {
		get { return _urlBase; }
		set { _urlBase = value; }
	}

    public static string EncodeUriParams(Dictionary<string, object> uriParams) {

		string encodedUriParams = string.Empty;
		
		foreach(var pair in uriParams) {
			// Each pair adds "&key=value", with both parts URI-escaped and values turned to text
			// by ToString. For example, {a:1, b:"x y"} builds "&a=1&b=x%20y", and Substring(1)
			// then drops the leading "&".
			encodedUriParams += "&" + System.Uri.EscapeDataString(pair.Key)
				                    + "=" + System.Uri.EscapeDataString(pair.Value.ToString());
		}

		return encodedUriParams.Substring(1);
	}

    public static WebServiceErrorCode GetErrorCodeFromJson(string jsonResult)
    {
        var resultDict = Json.Deserialize(jsonResult) as Dictionary<string, object>;

        return GetErrorCode(resultDict);
    }

    public static WebServiceErrorCode GetErrorCode(Dictionary<string, object> result)
    {
        if (result.ContainsKey("error_code"))
        {
            // MiniJSON yields whole numbers as long, hence the unboxing to long before the enum
            // cast.
            long errorCode = (long)result["error_code"];
            return (WebServiceErrorCode)errorCode;
        }

        return WebServiceErrorCode.None;
    }
}
