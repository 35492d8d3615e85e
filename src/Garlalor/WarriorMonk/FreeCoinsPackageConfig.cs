/*
 * Serialized display and reward data for one free-coins package, including whether sharing is
 * needed.
 */
using System;

namespace Garlalor.WarriorMonk
{
    [Serializable]
    public class FreeCoinsPackageConfig
    {
        public FreeCoinsPackageType Type;
        public string IconSpriteName;
        public int CoinsCount;
        public string Name;
        public string Description;
        public bool NeedToShare;

        public float YPosition;
        public float Scale;
    }
}
