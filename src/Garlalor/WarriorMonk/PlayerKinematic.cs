/*
 * Builds the glide, jump and stomp movement helpers for one player and keeps them together.
 */
using UnityEngine;
using Garlalor.Utils;

namespace Garlalor.WarriorMonk
{
    public class PlayerKinematic
    {
        public PlayerGlide Glide;
        public PlayerJump Jump;
        public PlayerStomp Stomp;

        public PlayerKinematic(Player player)
        {
            Glide = new PlayerGlide(player);
            Jump = new PlayerJump(player);
            Stomp = new PlayerStomp(player);
        }
    }
}
