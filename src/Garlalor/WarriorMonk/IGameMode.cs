/*
 * The rules of one game mode and its lifecycle hooks. Read-only switches set the health cap, fixed
 * ground speed and its variation, immortality, item, rush and skill use, the chaser, parallax and
 * path dots. Level supplies the level. The hooks run at init, at round start and when the player
 * starts running, and the mode also decides dialogue and equip-window popups.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public interface IGameMode
    {
        int  MaxHealth { get; }
        bool IsEnforcingFixedGroundSpeed { get; }
        float FixedGroundSpeedVaration { get; }
        bool IsImmotalMode { get; }
        bool CanUseItem { get; }
        bool CanRush { get; }
        bool CanTriggerSkill { get; }
        bool HasChaser { get; }
        bool HasParallaxBackground { get; }
        bool ShowPathDot { get; }
        ILevel Level { get; }

        string GetSegmentNameAtPosition(Vector3 position);
        void   Init(InGame ingame);
        void   OnStartGameRound(InGame ingame);
        void   OnPlayerStartRunning(Player player);
        bool   TryPopupDialogue(Player player);
        bool   CanPopupEquipWindowWhenStandby(InGame ingame);
    }
}
