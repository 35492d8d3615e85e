/*
 * Scene configurations that finite levels can use.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public enum FiniteSceneConfigType
    {
        ClaySceneConfig,
        WatercolorSceneConfig,
        Spring001SceneConfig
    }
}
