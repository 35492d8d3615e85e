/*
 * Loads scene configs from Resources by name on first request and caches them for later calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
	public static class SceneConfigs
	{
		public static readonly string DefaultSceneName = "ClaySceneConfig";
		public static SceneConfig DefaultScene
		{
			get {
				return GetScene(DefaultSceneName);
			}
		}

		/// <summary>
		/// Uses the enum member's name as the asset name.
		/// </summary>
		public static SceneConfig GetScene(FiniteSceneConfigType type)
		{
			return GetScene(type.ToString());
		}

		private static Dictionary<string, SceneConfig> _group = new Dictionary<string, SceneConfig>();

		public static SceneConfig GetScene(string name)
		{
			if (_group.ContainsKey(name)) 
			{
				return _group[name];
			}
			else
			{
				SceneConfig config = Resources.Load("SceneConfigs/" + name) as SceneConfig;
				Debug.Log("load scene [" + name + "]");
				if (config == null)
				{
					// Failed loads are not cached, so the next call with this name tries again.
					Debug.LogError("cannot find specified scene called [" + name + "]");
				}
				else
				{
					// Stored under the loaded asset's own name, which later lookups must match.
					_group.Add(config.name, config);
					return config;
				}
			}
			return null;
		}
	}
}
