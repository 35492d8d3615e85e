/*
 * Maps product names to billing codes for each payment channel. OnEnable copies the lists edited
 * in the inspector into one dictionary per channel. GetBillingCode reads only those dictionaries,
 * so changes to the lists made after OnEnable, ClearMap included, are not seen until OnEnable runs
 * again. getInstance loads the asset from Resources and caches it in a static field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计费代码映射
/// </summary>
[Serializable]
public class CodeMap
{
	public string KeyBillingName;
	public string BillingCode;
}

/// <summary>
/// 计费代码配置，由productId映射到对应平台的计费代码
/// </summary>
public class BillingCodeConfig: ScriptableObject
{
	[SerializeField]
	public List<CodeMap> XiaoMi;
	[SerializeField]
	public List<CodeMap> ChinaMobile;
	[SerializeField]
	public List<CodeMap> ChinaMobileMM;
	[SerializeField]
	public List<CodeMap> EGame;
	[SerializeField]
	public List<CodeMap> Unicom;

	private Dictionary<string,string> _XiaoMiCodeDir;
	private Dictionary<string,string> _ChinaMobileCodeDir;
	private Dictionary<string,string> _ChinaMobileMMCodeDir;
	private Dictionary<string,string> _EGameCodeDir;
	private Dictionary<string,string> _UnicomCodeDir;

	private static BillingCodeConfig _instance;

	/// <summary>
	/// Empties only the serialized lists; the lookup dictionaries keep their entries.
	/// </summary>
	public void ClearMap()
	{
		XiaoMi.Clear();
		ChinaMobile.Clear();
		ChinaMobileMM.Clear();
		EGame.Clear();
		Unicom.Clear();
	}


	/// <summary>
	/// The XiaoMi list feeds the MiGame channel; every other list feeds the channel of the same
	/// name.
	/// </summary>
	private void OnEnable()
	{
		_XiaoMiCodeDir = new Dictionary<string, string>();
		_ChinaMobileCodeDir = new Dictionary<string, string>();
		_ChinaMobileMMCodeDir = new Dictionary<string, string>();
		_EGameCodeDir = new Dictionary<string, string>();
		_UnicomCodeDir = new Dictionary<string, string>();

		UpdateCodeDir(XiaoMi, AndroidPaymentChannel.MiGame);
		UpdateCodeDir(ChinaMobile, AndroidPaymentChannel.ChinaMobile);
		UpdateCodeDir(ChinaMobileMM, AndroidPaymentChannel.ChinaMobileMM);
		UpdateCodeDir(EGame, AndroidPaymentChannel.EGame);
		UpdateCodeDir(Unicom, AndroidPaymentChannel.Unicom);

	}

	private void UpdateCodeDir(List<CodeMap> map, AndroidPaymentChannel payment)
	{
		// Selects the target dictionary by channel. For an unknown channel it logs an error and
		// leaves every dictionary unchanged.
		Dictionary<string, string> codeDir = null;
		switch (payment)
		{
			case AndroidPaymentChannel.MiGame:
				codeDir = _XiaoMiCodeDir;
				break;
			case AndroidPaymentChannel.ChinaMobile:
				codeDir = _ChinaMobileCodeDir;
				break;
			case AndroidPaymentChannel.ChinaMobileMM:
				codeDir = _ChinaMobileMMCodeDir;
				break;
			case AndroidPaymentChannel.EGame:
				codeDir = _EGameCodeDir;
				break;
			case AndroidPaymentChannel.Unicom:
				codeDir = _UnicomCodeDir;
				break;
			default:
				Debug.LogError("_codeDir = null");
				return;
		}
		
		codeDir.Clear();
		
		foreach (CodeMap c in map)
		{
			// Dictionary.Add throws on a duplicate or null KeyBillingName, so each product name
			// may appear only once per channel list.
			codeDir.Add(c.KeyBillingName, c.BillingCode);
		}
	}


	public static BillingCodeConfig getInstance()
	{
		// If the asset is missing, Resources.Load returns null, the field stays null and the next
		// call tries again. An asset of another type makes the cast throw.
		if(_instance == null)
		{
			_instance = (BillingCodeConfig) Resources.Load("Plugin/BillingCodeConfig");
		}
		return _instance;
	}

	public string GetBillingCode(string productName, AndroidPaymentChannel payment )
	{
		Dictionary<string,string> codeDir;
		switch (payment)
		{
			case AndroidPaymentChannel.MiGame:
				codeDir = _XiaoMiCodeDir;
				break;
			case AndroidPaymentChannel.ChinaMobile:
				codeDir = _ChinaMobileCodeDir;
				break;
			case AndroidPaymentChannel.ChinaMobileMM:
				codeDir = _ChinaMobileMMCodeDir;
				break;
			case AndroidPaymentChannel.EGame:
				codeDir = _EGameCodeDir;
				break;
			case AndroidPaymentChannel.Unicom:
				codeDir = _UnicomCodeDir;
				break;
			default:
				codeDir = null;
				break;
		}

		string code;
		// An unknown channel or a missing product name both end in an error log and a fixed
		// fallback string instead of a code. A null productName makes TryGetValue throw.
		if (codeDir != null && codeDir.TryGetValue(productName, out code))
		{
			return code;
		}
		else
		{
			Debug.LogError(productName + ":fail to get code in config");
			return "0000000000";
		}
	}


}
