/*
 * Describes one special in-app purchase package, with its price kept as text and its gem and
 * woodenfish amounts as integers.
 */
using System;
using Garlalor.WarriorMonk;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
	[System.Serializable]
	public class SpecialIapPackageConfig
	{
		public SpecialIapPackageType Type;
		public string Name;
		public string NameID;
		public string IconSpriteName;
		public string Price;
		public string PriceID;
		public string Description;
		public string DescriptionID;
		public string formattedPrice;
		public string formattedPriceID;
		public string ID;
		public int GemPrice;
		public int WoodenfishPrice;
		public float YPosition;
		public float Scale;
		
		/// <summary>
		/// Sets only Name; every other field keeps its default.
		/// </summary>
		public SpecialIapPackageConfig(String name)
		{
			Name = name;
		}
	}
}
