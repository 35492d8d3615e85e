/*
 * Keeps one object recycler per piece id, each under its own child object beneath a shared pool
 * root that the constructor creates. Pools are added once per id, handed out by id, and freed or
 * destroyed all together.
 */
using Garlalor.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.WarriorMonk {
    public class LevelComponentPools {
        public GameObject PoolParent;
        private Dictionary<string, ObjectRecycler> _componentIdToPools;

        public LevelComponentPools() {
            _componentIdToPools = new Dictionary<string, ObjectRecycler>();
            PoolParent = new GameObject("LevelComponentsPool");
        }

        public bool Contains(string id) {
            return _componentIdToPools.ContainsKey(id);
        }

        public void AddPool(string levelComponentId, GameObject templatePrefab, int initialCapacity) {
            // A second AddPool for the same id is ignored, so the first template and capacity stay
            // in place.
            if (!_componentIdToPools.ContainsKey(levelComponentId)) {
                var poolGo = new GameObject("Pool_" + levelComponentId);
                poolGo.transform.parent = PoolParent.transform;
                
                // The callback given to each recycler calls AddRigidbodiesToStaticColliders on the
                // object's LevelComponentConfig, so an object without one would throw a null
                // reference.
                var recycler = new ObjectRecycler(templatePrefab, initialCapacity, poolGo, gameobject => {
                    gameobject.GetComponent<LevelComponentConfig>().AddRigidbodiesToStaticColliders();
                });
                _componentIdToPools.Add(levelComponentId, recycler);
            }
        }

        public GameObject GetNextFree(string levelComponentId) {
            if (_componentIdToPools.ContainsKey(levelComponentId)) {
                // An id without a pool returns null instead of throwing.
                return _componentIdToPools[levelComponentId].GetNextFree(false);
            } else {
                return null;
            }
        }

        public void FreeAll() {
            foreach (var recycler in _componentIdToPools.Values) {
                recycler.FreeAllObjects();
            }
        }

        public void DestroyAllObjects() {
            foreach (var recycler in _componentIdToPools.Values) {
                if (recycler != null) {
                    recycler.DestroyAllObjects();
                }
            }

            // Afterwards Contains is false for every id and pools must be added again, while the
            // root object is kept.
            _componentIdToPools.Clear();
        }
    }
}
