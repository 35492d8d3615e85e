using UnityEngine;

namespace tk2dRuntime
{
    /// <summary>
    /// Implements systems where components wish to force build the sprite data 
    /// without invoking the build process.
    /// </summary>
    public interface ISpriteCollectionForceBuild
    {
        /// <summary>
        /// Returns whether the component uses the specified SpriteCollection
        /// or not.
        /// </summary>
        bool UsesSpriteCollection( tk2dSpriteCollectionData spriteCollection );

        /// <summary>
        /// Forces the component to build using its own force build rules.
        /// </summary>
        void ForceBuild();
    }
}
