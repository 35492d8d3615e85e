/*
 * A level: its scene, name and spawn point, its indexed components and ending-point checks, and a
 * reset to a starting x.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public interface ILevel
    {
        SceneConfig Scene { get; }
        string Name { get; }
        Vector2 PlayerSpawnPoint { get; }

        bool IsGettingEndingPoint(int index);
        Subcomponent GetLevelComponent(int index);
        void ResetLevel(float startX);
    }
}
