/*
 * Serialized data for one gem package. The price and text fields are strings, and each has a
 * paired ID field.
 */
using System;

namespace Garlalor.WarriorMonk
{
    [Serializable]
    public class GemPackageConfig
    {
        public GemPackageType Type;
        public string IconSpriteName;
        public int GemCount;
        public int FirstTimeBonusGemCount;
        public string ID;
        public string Name;
        public string NameID;
        public string Price;
        public string PriceID;
        public string Description;
        public string DescriptionID;
        public string formattedPrice;
        public string formattedPriceID;
        public bool IsAvailable;

        public float YPosition;
        public float Scale;
    }
}
