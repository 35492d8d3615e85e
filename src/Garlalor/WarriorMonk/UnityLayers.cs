/*
 * Builds physics layer masks once, on first use of the class, by shifting 1 left by each layer
 * index; GetLayer looks a layer up by its enum member's name.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

namespace Garlalor.WarriorMonk
{
    public static class UnityLayers
    {
        public static readonly int UIMask = 1 << GetLayer(UnityLayer.tkUI);
        public static readonly int PopupMask = 1 << GetLayer(UnityLayer.Popup);
        public static readonly int IgnoreRaycastLayer = LayerMask.NameToLayer("Ignore Raycast");
        public static readonly int IgnoreRaycastMask = 1 << IgnoreRaycastLayer;
        public static readonly int IgnorePlayerMask = 1 << GetLayer(UnityLayer.Player);
        public static readonly int GroundMask = 1 << GetLayer(UnityLayer.Ground);

        public static readonly string PlayerTag = "Player";

        /// <summary>
        /// Each UnityLayer member must be spelled exactly like a layer in the project settings.
        /// </summary>
        public static int GetLayer(UnityLayer layer)
        {
            return LayerMask.NameToLayer(layer.ToString());
        }
    }
}
