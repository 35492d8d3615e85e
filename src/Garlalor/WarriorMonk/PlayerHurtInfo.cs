/*
 * Records what hurt the player and the name of the level where it happened.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public enum PlayerHurtType
    {
        Spike         = 0,
        Water         = 1,
        Rollingstone  = 2,
        DeadArea      = 3,
        Kylin         = 4
    }

    public struct PlayerHurtInfo
	{
		public PlayerHurtType Type;
        public string LevelName;
	}
}
