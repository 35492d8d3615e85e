/*
 * In Awake, round-trips a fixed string through StringUtil.Encrypt and StringUtil.Decrypt with a
 * fixed key and logs both results; the decrypted log should match the input.
 */
using UnityEngine;
using System.Security.Cryptography;
using Garlalor.Utils;

public class TestEncrypt : MonoBehaviour 
{	
	void Awake ()
	{			
		string key = "<ENCRYPTION_KEY>";
		string content = "wusengkuaipao";
     
		Debug.Log("Your encrypted string is:");
		string encryptedContent = StringUtil.Encrypt(content, key);
		Debug.Log(encryptedContent);

		Debug.Log(string.Empty);
		Debug.Log("Your decrypted string is:");

		string decryptedContent = StringUtil.Decrypt(encryptedContent, key);
		Debug.Log(decryptedContent);
	}
}
