/*
 * Fixed asset paths under Assets/: two directory prefixes and three methods that return the atlas
 * prefab paths for level components, HUD UI and uncompressed sprites. The directory prefixes end
 * in a slash, so a file name can be appended to them with no separator.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public static class ResourcePath
    {
        #region Public Static Fields
        public static readonly string LevelComponentDirectoryPathName = "Assets/Prefabs/LevelComponents/";
        public static readonly string LevelDirectoryPathName = "Assets/Levels/";

        public static string GetPlatformAtlasFilePathName()
        {
            return "Assets/Atlases/LevelComponents Data/LevelComponents.prefab";
        }

        public static string GetHudUIAtlasFilePathName()
        {
            return "Assets/Atlases/HudUI Data/HudUI.prefab";
        }

        public static string GetUncompressedAtlasFilePathName()
        {
            return "Assets/Atlases/Uncompressed Data/Uncompressed.prefab";
        }
        #endregion
    }
}
