/*
 * Tweens a Color between two fixed endpoints on the shared Timer clock. Each frame, the eased and
 * loop-shaped progress is turned into a colour and handed to a caller-supplied callback.
 */
using UnityEngine;
using System;

namespace Garlalor.Utils.Animation
{
    public class ColorAnim : Timer
    {
        #region private
		
        Color _startValue;
        Color _targetValue;
		
        #endregion


        #region constructor
		
        public ColorAnim(Color startValue,  Color targetValue, float duration, AnimEaseType easeType, AnimLoopType loopType) : base(duration, easeType, loopType) 
        {
            _startValue = startValue;
            _targetValue = targetValue;
        }

        public ColorAnim (Color startValue,  Color targetValue, float duration, AnimEaseType easeType) : this(startValue, targetValue, duration, easeType, AnimLoopType.Once) 
        {
        }

        public ColorAnim (Color startValue,  Color targetValue, float duration) : this(startValue, targetValue, duration, AnimEaseType.Linear) 
        {
        }
		
        #endregion
		
        #region public
		
        /// <summary>
        /// Receives the blended colour on each update. If it is left null, the tween still runs its
        /// timing but writes nothing anywhere.
        /// </summary>
        public Action<Color> OnUpdate { get; set; }
		
        #endregion

        #region private method
		
        protected override void UpdatePercentage (float percentage) 
        {
            if(OnUpdate != null)
            {
                // The percentage arrives already eased by Timer, so a black-to-white tween at 0.25
                // yields a grey with each RGB channel at 0.25.
                OnUpdate.Invoke(Color.Lerp(_startValue, _targetValue, percentage));
            }
        }
		
        #endregion
    }
}
