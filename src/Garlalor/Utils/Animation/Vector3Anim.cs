/*
 * Tweens a Vector3 between a start point and a target point on Timer's clock, passing each frame's
 * interpolated vector to OnUpdate. The start point can be replaced only while the tween is not
 * running.
 */
using UnityEngine;
using System;

namespace Garlalor.Utils.Animation
{
    public class Vector3Anim : Timer
    {
        #region private

        Vector3 _startValue;
        Vector3 _targetValue;

        #endregion

        #region public

        /// <summary>
        /// Needed once the tween updates, since UpdatePercentage calls it directly.
        /// </summary>
        public Action<Vector3> OnUpdate {get; set;} 

        #endregion

        #region constructor

        public Vector3Anim(Vector3 startValue, Vector3 targetValue, float duration, AnimEaseType easeType, AnimLoopType loopType) : base(duration, easeType, loopType) 
        {
            _startValue = startValue;
            _targetValue = targetValue;
        }

        public Vector3Anim(Vector3 startValue, Vector3 targetValue, float duration, AnimEaseType easeType) : this(startValue, targetValue, duration, easeType, AnimLoopType.Once) 
        {
        }

        public Vector3Anim(Vector3 startValue, Vector3 targetValue, float duration) : this(startValue, targetValue, duration, AnimEaseType.Linear) 
        {
        }

        #endregion

        #region public method

        public void UpdateStartValue(Vector3 startValue)
        {
            // Changing the start mid-run would make the output vector jump, so the call is ignored
            // while animating.
            if(IsAnimating == false)
            {
                _startValue = startValue;
            }
        }

        #endregion

        #region private method

        protected override void UpdatePercentage (float percentage) 
        {
            // Blends each component: from (0,0,0) to (10,0,4) at 0.5 this gives (5,0,2).
            // Vector3.Lerp clamps its factor, so any percentage outside 0 to 1 is clipped.
            OnUpdate(Vector3.Lerp(_startValue, _targetValue, percentage));
        }

        #endregion
    }

}
