/*
 * Hands out pooled copies of a scene's level pieces by id. Reloading a scene replaces the pools:
 * powerup pieces first, since a powerup slot asks for one as soon as it is created, then the pieces
 * a finite level places or the common pieces of the endless course.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.WarriorMonk {
	public class LevelComponentFactory {
		public static LevelComponentFactory Instance { get; private set; }

		private static readonly int InfiniteLevelPoolCapacity = 5;
		private static readonly int PowerupPoolCapacity = 2;

		private LevelComponentPools _pools;

		public LevelComponentFactory() {
			_pools = new LevelComponentPools();
			Instance = this;
		}

		public void ReloadSceneByFiniteLevel(SceneConfig scene, FiniteLevel level) {
			_pools.DestroyAllObjects();
			AddPowerupPools();

			// Each pool starts with as many copies as the level places.
			var idToCount = new Dictionary<string, int>();
			foreach (Subcomponent subcomponent in level.LevelData.LevelComponents) {
				int count;
				idToCount.TryGetValue(subcomponent.ID, out count);
				idToCount[subcomponent.ID] = count + 1;
			}

			foreach (var pair in idToCount) {
				LevelComponentConfig levelComponent;
				if (scene.TryGetLevelComponent(pair.Key, out levelComponent)) {
					AddPool(levelComponent, pair.Value);
				}
			}
		}

		public void ReloadSceneForInfiniteLevel(SceneConfig scene) {
			_pools.DestroyAllObjects();
			AddPowerupPools();

			foreach (LevelComponentConfigGroup group in scene.LevelComponents.Common) {
				foreach (LevelComponentConfig levelComponent in group.Group) {
					AddPool(levelComponent, InfiniteLevelPoolCapacity);
				}
			}

			foreach (LevelComponentConfig levelComponent in scene.LevelComponents.AutoSpawnableInGaps) {
				AddPool(levelComponent, InfiniteLevelPoolCapacity);
			}

			if (scene.GetSkyModeTriggerPrefab() != null) {
				AddPool(scene.GetSkyModeTriggerPrefab(), InfiniteLevelPoolCapacity);
			}

			if (scene.GetCollectableArrowPrefab() != null) {
				AddPool(scene.GetCollectableArrowPrefab(), InfiniteLevelPoolCapacity);
			}
		}

		/// <summary>
		/// The piece stays under its pool. Returns null for an id without a pool.
		/// </summary>
		public LevelComponentConfig Create(string id) {
			GameObject levelComponentGo = _pools.GetNextFree(id);
			if (levelComponentGo == null) {
				return null;
			}

			return BecomeActive(levelComponentGo);
		}

		public LevelComponentConfig Create(string id, Vector3 position, Quaternion rotation, Vector3 scale) {
			GameObject levelComponentGo = _pools.GetNextFree(id);
			if (levelComponentGo == null) {
				return null;
			}

			levelComponentGo.transform.position = position;
			levelComponentGo.transform.rotation = rotation;
			levelComponentGo.transform.localScale = scale;
			return BecomeActive(levelComponentGo);
		}

		public void DestroyAllObjects() {
			_pools.DestroyAllObjects();
		}

		private void AddPowerupPools() {
			foreach (PowerupItemConfig powerup in MonoSingleton<ItemManager>.Instance.Powerups) {
				if (powerup.LevelComponent != null) {
					AddPool(powerup.LevelComponent, PowerupPoolCapacity);
				}
			}
		}

		private void AddPool(LevelComponentConfig levelComponent, int initialCapacity) {
			_pools.AddPool(levelComponent.ID, levelComponent.gameObject, initialCapacity);
		}

		/// <summary>
		/// The copy is already active and placed; a group fires its subcomponents' callbacks, any
		/// other piece its own.
		/// </summary>
		private LevelComponentConfig BecomeActive(GameObject levelComponentGo) {
			LevelComponentConfig levelComponent = levelComponentGo.GetComponent<LevelComponentConfig>();
			levelComponent.IterativeCall(component => {
				if (component.OnBecomeActive != null) {
					component.OnBecomeActive();
				}
			});
			return levelComponent;
		}
	}
}
