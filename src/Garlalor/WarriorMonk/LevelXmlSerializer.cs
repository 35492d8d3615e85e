/*
 * Defines the data a level is built from: segments of placed subcomponents with their horizontal
 * extent, comparers that order pieces and raycast hits, and an in-memory level that hands out
 * subcomponents by index. A segment's CalculateMinMax shifts its pieces so the first one starts at
 * x zero, clamps their depth through the scene's piece configs, and then takes the widest x range
 * across all of them. Subcomponent carries the id, transform and local x extent that the sorters
 * and the extent calculation read.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Garlalor.WarriorMonk {
    [System.Serializable]
    public class LevelSegment {
        public string Name;
        public string SceneName;
        public List<Subcomponent> LevelComponents;
        public LevelDifficulty Difficulty;

        public float MinX;
        public float MaxX;

        /// <summary>
        /// An empty list returns at once and leaves MinX and MaxX at their previous values.
        /// </summary>
        public void CalculateMinMax(TextAsset levelXml, SceneConfig scene) {
            if (LevelComponents.Count ==0) {
                return;
            }
            
            // Only the first piece's x is used as the offset, so y and z positions are kept.
            // Example: pieces at x 12 and x 15 end up at x 0 and x 3.
            Vector3 offset = LevelComponents[0].Position;
            offset.y = 0;
            offset.z = 0;
            
            //Adjust the layer of those subcomponents
            foreach (Subcomponent subcomponent in LevelComponents) {
                LevelComponentConfig levelComponent;
                // Pieces whose id the scene does not know stay unshifted and unclamped, but they
                // still count toward the extent below.
                if (subcomponent != null && scene.TryGetLevelComponent(subcomponent.ID, out levelComponent)) {
                    subcomponent.Position -= offset;
                    // Depth is limited by the matching config's ClampPositionZ, and the z scale is
                    // fixed to 1.
                    subcomponent.Position = new Vector3(subcomponent.Position.x, subcomponent.Position.y, levelComponent.ClampPositionZ(subcomponent.Position.z));
                    subcomponent.Scale.z = 1;
                }
            }
            
            // Starting from the infinities means the first piece always sets both bounds. Example:
            // extents -1..1 at x 0 and 0..2 at x 3 give MinX -1 and MaxX 5.
            MinX = float.PositiveInfinity;
            MaxX = float.NegativeInfinity;

            foreach (Subcomponent subcomponent in LevelComponents) {
                if (subcomponent != null) {
                    float min = subcomponent.MinX + subcomponent.Position.x;
                    float max = subcomponent.MaxX + subcomponent.Position.x;

                    if (min < MinX) {
                        MinX = min;
                    }

                    if (max > MaxX) {
                        MaxX = max;
                    }
                } else {
                    Debug.LogError("Couldn't find level component [null] from scene [" + scene.name + "] for level segment [" + Name + "]");
                    continue;
                }
            }
        }
    }

    public class LevelComponentConfigSorter : IComparer<LevelComponentConfig> {
        /// <summary>
        /// Orders configs by world x and then by y, both ascending, and returns 0 only when x and y
        /// are both equal.
        /// </summary>
        public int Compare(LevelComponentConfig srcGameObject, LevelComponentConfig destGameObject) {
            if (srcGameObject.transform.position.x == destGameObject.transform.position.x) {
                if (srcGameObject.transform.position.y == destGameObject.transform.position.y) {
                    return 0;
                } else {
                    return srcGameObject.transform.position.y > destGameObject.transform.position.y ? 1 : -1;
                }
            } else {
                return srcGameObject.transform.position.x > destGameObject.transform.position.x ? 1 : -1;
            }
        }
    }

    public class SubcomponentSorter : IComparer<Subcomponent> {
        /// <summary>
        /// Orders by left edge, position x plus MinX, then by y, both ascending. Example: a piece
        /// at x 4 with MinX -1 (edge 3) sorts before one at x 3.5 with MinX 0.
        /// </summary>
        public int Compare(Subcomponent srcComponent, Subcomponent destComponent) {
            float srcXRight = srcComponent.Position.x + srcComponent.MinX;
            float destXRight = destComponent.Position.x + destComponent.MinX;

            if (srcXRight == destXRight) {
                if (srcComponent.Position.y == destComponent.Position.y) {
                    return 0;
                } else {
                    return srcComponent.Position.y > destComponent.Position.y ? 1 : -1;
                }
            } else {
                return srcXRight > destXRight ? 1 : -1;
            }
        }
    }

    public class RaycastHitSorterByHeight : IComparer<RaycastHit> {
        /// <summary>
        /// Orders hits by height descending, so the highest hit point comes first.
        /// </summary>
        public int Compare(RaycastHit src, RaycastHit dest) {
            if (src.point.y == dest.point.y) {
                return 0;
            } else {
                return src.point.y > dest.point.y ? -1 : 1;
            }
        }
    }
    
    /// <summary>
    /// A level held in memory whose subcomponents are read back in order by index.
    /// </summary>
    public class LevelXmlSerializer : ILevel {
        public LevelData Data {
            get;
            private set;
        }
        
        public LevelXmlSerializer() {
            Data = new LevelData();
        }
        
        public LevelXmlSerializer(string name, string sceneName, Vector2 spawnPoint) {
            Data = new LevelData();
            
            Data.Name = name;
            Data.SceneName = sceneName;
            Data.SpawnPoint = spawnPoint;
        }
        
        public string Name {
            get {
                return Data.Name;
            }
        }

        public SceneConfig Scene {
            get {
                // The scene is looked up by name on every read and is not cached.
                return SceneConfigs.GetScene(Data.SceneName);
            }
        }

        public Vector2 PlayerSpawnPoint {
            get {
                return Data.SpawnPoint;
            }
        }

        public int LevelComponentCount {
            get {
                return Data.LevelComponents.Count;
            }
        }

        public void AddSubcomponent(Subcomponent subcomponent) {
            Data.LevelComponents.Add(subcomponent);
        }

        public bool IsGettingEndingPoint(int index) {
            // Becomes true once index reaches the count. Example: with 3 pieces, indexes 0 to 2
            // are pieces and 3 marks the end, so callers test this before GetLevelComponent, which
            // throws for an index out of range.
            return index >= LevelComponentCount;
        }
        
        public Subcomponent GetLevelComponent(int index) {
            return Data.LevelComponents[index];
        }

        public void ResetLevel(float startX) {
            
        }
        
        public class LevelData {
            public string Name;
            public List<Subcomponent> LevelComponents;
            
            public string SceneName;
            public Vector2 SpawnPoint;
            
            /// <summary>
            /// Creates the list up front so that AddSubcomponent and LevelComponentCount work on a
            /// level built with the default constructor.
            /// </summary>
            public LevelData() {
                LevelComponents = new List<Subcomponent>();
                
                Name = string.Empty;
                SceneName = string.Empty;
                SpawnPoint = Vector2.zero;
            }
        }
    }
    
    [System.Serializable]
    public class Subcomponent {
        public string ID;
        public Vector3 Position;
        public Quaternion Rotation;
        public Vector3 Scale;
        public float MinX;
        public float MaxX;
        
        /// <summary>
        /// The defaults give an unrotated piece at the origin with unit scale and a zero x extent.
        /// </summary>
        public Subcomponent() {
            Position = Vector3.zero;
            Rotation = Quaternion.identity; 
            Scale = Vector3.one;
        }
        
        public Subcomponent(string id, Vector3 position, Quaternion rotation, Vector3 scale, float minX, float maxX) {
            ID = id;
            Position = position;
            Rotation = rotation;
            Scale = scale;
            MinX = minX;
            MaxX = maxX;
        }
    }
}
