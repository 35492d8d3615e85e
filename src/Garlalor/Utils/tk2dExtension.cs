/*
 * Measures 2D Toolkit sprites as Bounds. A batched sprite is measured from its sprite definition,
 * scaled by its local scale. A static batcher is measured as the union of its batched sprites,
 * each offset by its position. A single sprite's corners come from its untrimmed bounds, keeping
 * only x and y.
 */
using UnityEngine;

namespace Garlalor.Utils
{
    public static class tk2dExtension
    {
        /// <summary>
        /// boundsData[0] is passed as the centre and boundsData[1] as the size, both scaled per
        /// axis; the sprite's position is not applied here.
        /// </summary>
        public static Bounds GetBounds(this tk2dBatchedSprite batchedSprite)
        {
            tk2dSpriteDefinition spriteDef = batchedSprite.spriteCollection.spriteDefinitions[batchedSprite.spriteId];
            return new Bounds(new Vector3(spriteDef.boundsData[0].x * batchedSprite.localScale.x,
                                          spriteDef.boundsData[0].y * batchedSprite.localScale.y,
                                          spriteDef.boundsData[0].z * batchedSprite.localScale.z),
                              new Vector3(spriteDef.boundsData[1].x * batchedSprite.localScale.x,
                                          spriteDef.boundsData[1].y * batchedSprite.localScale.y,
                                          spriteDef.boundsData[1].z * batchedSprite.localScale.z));
        }

        public static Bounds GetBounds(this tk2dStaticSpriteBatcher batcher)
        {
            // Starting from infinities lets the first sprite set both corners. Only x and y are
            // merged, so the result has zero depth. With no batched sprites, min and max stay
            // infinite and the result is not finite.
            Vector2 min = new Vector2(Mathf.Infinity, Mathf.Infinity);
            Vector2 max = new Vector2(Mathf.NegativeInfinity, Mathf.NegativeInfinity);

            foreach (tk2dBatchedSprite bs in batcher.batchedSprites)
            {
                Bounds bounds = bs.GetBounds();
                // Moves the definition's bounds to where this sprite sits in the batcher, so the
                // union covers the sprites' actual placement.
                bounds.center += bs.position;
                Vector2 bmin = bounds.center - bounds.size / 2;
                Vector2 bmax = bounds.center + bounds.size / 2;

                if (bmin.x < min.x)
                {
                    min.x = bmin.x;
                }

                if (bmin.y < min.y)
                {
                    min.y = bmin.y;
                }

                if (bmax.x > max.x)
                {
                    max.x = bmax.x;
                }

                if (bmax.y > max.y)
                {
                    max.y = bmax.y;
                }
            }
            return new Bounds((min + max) / 2, max - min);
        }

        /// <summary>
        /// Centre minus half the size gives the lower corner; z is dropped on conversion to
        /// Vector2.
        /// </summary>
        public static Vector2 GetMin(this tk2dSprite sprite)
        {
            Bounds bounds = sprite.GetUntrimmedBounds();
            return bounds.center - (bounds.size / 2);
        }

        public static Vector2 GetMax(this tk2dSprite sprite)
        {
            Bounds bounds = sprite.GetUntrimmedBounds();
            return bounds.center + (bounds.size / 2);
        }
    }
}
