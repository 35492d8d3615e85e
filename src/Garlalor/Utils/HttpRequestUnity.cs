/*
 * HTTP GET on the engine's WWW, run as a Job: onSucceed gets the response body, onFail (if any)
 * the error text.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Garlalor.Utils
{
    public static class HttpRequestUnity
    {
        public static void Get(string url, Action<string> onSucceed, Action<string> onFail)
        {
            Job.Make(GetCoroutine(url, onSucceed, onFail));
        }

        private static IEnumerator GetCoroutine(string url, Action<string> onSucceed, Action<string> onFail)
        {
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                onSucceed(www.text);
            }
            else if (onFail != null)
            {
                onFail(www.error);
            }
        }
    }
}
