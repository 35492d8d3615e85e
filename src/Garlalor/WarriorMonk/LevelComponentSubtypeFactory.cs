/*
 * Maps a piece subtype to a delegate whose Rebuild sets up that piece's collider and behaviour
 * components through its config. Solid kinds, box and one-way platform, get a non-trigger
 * BoxCollider. Spikes and coins get trigger colliders, plus a Spike or Coin component that is
 * added only when missing, so rebuilding a piece again does not stack components. Any other
 * subtype gets a delegate that does nothing.
 */
using System;

using UnityEngine;

namespace Garlalor.WarriorMonk {
    public static class LevelComponentSubtypeFactory {
        /// <summary>
        /// Spike and Spikeweed share one delegate, and every subtype without a case gets the no-op
        /// delegate, so callers never receive null.
        /// </summary>
        public static ILevelCompnentSubtypeDelegate CreateSubtypeDelegate(LevelComponentSubtype subtype) {
            switch (subtype) {
                case LevelComponentSubtype.Box:
                    return new BoxSpriteLevelComponent();
                case LevelComponentSubtype.Spike:
                case LevelComponentSubtype.Spikeweed:
                    return new SpikeSpriteLevelComponent();
                case LevelComponentSubtype.Coin:
                    return new CoinSpriteLevelComponent();
                case LevelComponentSubtype.OneWayPlatform:
                    return new OneWayPlatformSpriteLevelComponent();
                default:
                    return new NullableLevelCompnent();
            }
        }
    }
    
    #region Classes
    public class NullableLevelCompnent : ILevelCompnentSubtypeDelegate {
        public void Rebuild(LevelComponentConfig config) { }
    }
    
    public class BoxSpriteLevelComponent : ILevelCompnentSubtypeDelegate {
        public void Rebuild(LevelComponentConfig config) {
            // A missing BoxCollider is only logged and nothing else on the piece is changed.
            if (config.GetComponent<BoxCollider>()) {
                config.GetComponent<BoxCollider>().isTrigger = false;
            } else {
                Debug.LogError("Couldn't find BoxCollider from Box levelcomponent [" + config.ID + "]");
            }
        }
    }

    public class SpikeSpriteLevelComponent : ILevelCompnentSubtypeDelegate {
        public void Rebuild(LevelComponentConfig config) {
            // The trigger flag is set on whichever Collider GetComponent returns first, so pickups
            // and hazards detect overlaps instead of blocking movement.
            if (config.GetComponent<Collider>()) {
                config.GetComponent<Collider>().isTrigger = true;
            } else {
                Debug.LogError("Couldn't find Collider from Spike levelcomponent [" + config.ID + "]");
            }
            
            // Checked first so that repeated rebuilds leave exactly one Spike on the object.
            if (!config.GetComponent<Spike>()) {
                config.gameObject.AddComponent<Spike>();
            }
        }
    }

    public class CoinSpriteLevelComponent : ILevelCompnentSubtypeDelegate {
        public void Rebuild(LevelComponentConfig config) {
            if (config.GetComponent<Collider>()) {
                config.GetComponent<Collider>().isTrigger = true;
            } else {
                Debug.LogError("Couldn't find Collider from Coin levelcomponent [" + config.ID + "]");
            }
            
            // The absorb area is created only when a Coin is newly added and no Absorbable exists
            // on the object or its children. It is parented to the piece so it moves with it.
            if (!config.GetComponent<Coin>()) {
                config.gameObject.AddComponent<Coin>();

                if (!config.gameObject.GetComponentInChildren<Absorbable>()) {
                    GameObject absorbAreaGo = UnityEngine.Object.Instantiate(Prefabs.AbsorbArea) as GameObject;
                    absorbAreaGo.transform.parent = config.transform;
                }
            }
        }
    }

    public class OneWayPlatformSpriteLevelComponent : ILevelCompnentSubtypeDelegate {
        public void Rebuild(LevelComponentConfig config) {
            // Same handling as a box: a solid, non-trigger BoxCollider, with a missing one only
            // logged.
            if (config.GetComponent<BoxCollider>()) {
                config.GetComponent<BoxCollider>().isTrigger = false;
            } else {
                Debug.LogError("Couldn't find BoxCollider from Lawn levelcomponent [" + config.ID + "]");
            }
        }
    }
    #endregion
}
