/*
 * Tweens one float between StartValue and TargetValue using Timer's timing, easing and loop mode,
 * and reports each frame's value through OnUpdate.
 */
using System;

using UnityEngine;

namespace Garlalor.Utils.Animation
{
    public class FloatAnim : Timer
    {
        #region public

        /// <summary>
        /// This must be assigned before the first update, because UpdatePercentage invokes it
        /// directly.
        /// </summary>
        public Action<float> OnUpdate { get; set; }

        /// <summary>
        /// Both endpoints are fixed at construction, and the private setters leave no way to
        /// retarget a running tween.
        /// </summary>
        public float StartValue { get; private set; }
        public float TargetValue { get; private set; }

        #endregion

        #region constructor

        public FloatAnim (float startValue, float targetValue, float duration, AnimEaseType easeType, AnimLoopType loopType) 
            : base(duration, easeType, loopType) 
        {
            StartValue = startValue;
            TargetValue = targetValue;
        }

        public FloatAnim (float startValue, float targetValue, float duration, AnimEaseType easeType) 
            : this(startValue, targetValue, duration, easeType, AnimLoopType.Once) 
        {
        }

        public FloatAnim (float startValue, float targetValue, float duration) 
            : this(startValue, targetValue, duration, AnimEaseType.Linear) 
        {
        }

        #endregion

        #region private method

        protected override void UpdatePercentage (float percentage) 
        {
            // Example: from 10 to 20 with an eased percentage of 0.3, this passes 13.
            OnUpdate.Invoke(Mathf.Lerp(StartValue, TargetValue, percentage));
        }

        #endregion
    }
}
