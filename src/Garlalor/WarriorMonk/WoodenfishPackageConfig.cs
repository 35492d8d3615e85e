/*
 * Describes one woodenfish package for the shop, with its in-game and real-money prices, the
 * woodenfish it grants, and placement values.
 */
namespace Garlalor.WarriorMonk
{
	[System.Serializable]
	public class WoodenfishPackageConfig
	{
		public string Name;
		public WoodenfishPackageType Type;
		public string Description;
		public string IconSpriteName;
		public int Price;						// use what in game to buy this package, for example, coins or gems
		public int RealMoneyPrice;			// the price in $ for IAP
		public int WoodenfishCount;
		public int FirstTimeBonusWoodenfishCount;	// extra bonus the first time the player buys this package
		public float YPosition;
		public float Scale;
	}
}
