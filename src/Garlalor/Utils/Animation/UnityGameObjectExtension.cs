/*
 * Adds tween helpers to Transform. MoveTo and MoveBy build a Vector3Anim from the current world
 * position and attach a callback that writes each value back to transform.position. They then hand
 * the animation, together with the transform, to the AnimManager singleton, and return it so the
 * caller keeps a handle. LocalScaleTo builds a scale tween but returns it without passing it to
 * the manager.
 */
using UnityEngine;

namespace Garlalor.Utils.Animation
{
	public static class UnityGameObjectExtension
	{
        #region Transform

        public static Vector3Anim MoveTo(this Transform transform, Vector3 targetPosition, float duration, AnimEaseType easeType) 
        {
            return MoveTo(transform, targetPosition, duration, easeType, AnimLoopType.Once);
        }

        /// <summary>
        /// The start point is captured here, at call time, rather than when playback begins.
        /// </summary>
        public static Vector3Anim MoveTo(this Transform transform, Vector3 targetPosition, float duration, AnimEaseType easeType, AnimLoopType loopType) 
        {
            var anim = new Vector3Anim(transform.position, targetPosition, duration, easeType, loopType);
            anim.OnUpdate = (value) => 
            {
                transform.position = value;
            };
            AutoMonoSingleton<AnimManager>.Instance.StartAnim(anim, transform);
            return anim;
        }

        // start from current position, end position = current position + deltaPosition
        public static Vector3Anim MoveBy(this Transform transform, Vector3 deltaPosition, float duration, AnimEaseType easeType) 
        {
            return MoveBy(transform, deltaPosition, duration, easeType, AnimLoopType.Once);
        }

        public static Vector3Anim MoveBy(this Transform transform, Vector3 deltaPosition, float duration, AnimEaseType easeType, AnimLoopType loopType) 
        {
            // The target is fixed at call time: a transform at (1,0,0) moved by (0,2,0) heads to
            // (1,2,0).
            var anim = new Vector3Anim(transform.position, transform.position + deltaPosition, duration, easeType, loopType);
            anim.OnUpdate = (value) =>
            {
                transform.position = value;
            };
            AutoMonoSingleton<AnimManager>.Instance.StartAnim(anim, transform);
            return anim;
        }

        public static Vector3Anim LocalScaleTo(this Transform transform, Vector3 targetScale, float duratioin, AnimEaseType easeType, AnimLoopType loopType) 
        {
            var anim = new Vector3Anim(transform.localScale, targetScale, duratioin, easeType, loopType);
            // Re-reads the scale when the animation starts, so it grows from the scale at that
            // moment rather than the scale at creation. UpdateStartValue ignores the value if the
            // animation already counts as running.
            anim.OnStart += ()=> 
            {
                anim.UpdateStartValue(transform.localScale);
            };
            anim.OnUpdate = (value)=> 
            {
                transform.localScale = value;
            };
            return anim;
        }

        #endregion
    }
}
