/*
 * Ties a level name and difficulty to a scene and an XML text asset.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    [System.Serializable]
    public class LevelXmlConfig
	{
		public string LevelName;
		public LevelDifficulty Difficulty;
		public SceneConfig Scene;
		public TextAsset XmlData;
    }
}
