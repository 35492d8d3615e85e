/*
 * Base for value tweens driven by elapsed game time. StartMore hands the start time and duration
 * to a loop mode. Each update then reads the raw progress, reshapes it with the easing curve, and
 * passes it to UpdatePercentage for subclasses to turn into a value. It stops once the loop mode
 * reports it is over.
 */
using UnityEngine;

namespace Garlalor.Utils.Animation
{
    // Using time based animation, not frame rate dependency
    public class Timer : Anim
    {
        #region private

        /// <summary>
        /// Chosen once from the ease type; called as (0, 1, t), so it maps raw progress to eased
        /// progress.
        /// </summary>
        Easing _easing;
        LoopMode _loopMode;

        #endregion

        #region constructor

        public Timer (float duration, AnimEaseType easeType, AnimLoopType loopType)
        {
            Duration = duration;
            IsAnimating = false;

            _easing = Easings.GetEasingFunction(easeType);
            _loopMode = LoopModeFactory.Create(loopType);
        }

        public Timer (float duration, AnimEaseType easeType) : this(duration, easeType, AnimLoopType.Once)
        {
        }

        public Timer (float duration) : this(duration, AnimEaseType.Linear, AnimLoopType.Once)
        {
        }

        #endregion

        #region private

        protected override void StartMore ()
        {
            _loopMode.Reset(StartTime, Duration);
        }

        protected override void UpdateMore ()
        {
            // updata current percentage
            float percentage = _loopMode.UpdateLoopPercentage();

			// Exact 0 and 1 bypass the easing, so each cycle starts and ends precisely on the
			// endpoints whatever the curve returns there.
			percentage = (percentage > 0 && percentage < 1f)	
				? _easing(0, 1, percentage) : percentage;

            UpdatePercentage(percentage);

            // Checked after the value is delivered, so a play-once tween always reports 1 before
            // it stops.
            if(_loopMode.IsLoopOver()) 
            {
                Stop();
            }
        }
        #endregion

        #region protected

        protected virtual void UpdatePercentage(float percentage)
        {
        }

        #endregion
    }
}
