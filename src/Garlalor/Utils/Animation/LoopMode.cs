/*
 * Turns elapsed game time into a 0 to 1 progress value for a Timer under one of three policies:
 * play once and finish, wrap around forever, or bounce back and forth forever. LoopModeFactory
 * picks the policy from an AnimLoopType and Reset records the start time and duration. Each frame,
 * UpdateLoopPercentage must be read before IsLoopOver, because IsLoopOver only inspects the
 * percentage just stored.
 */
using UnityEngine;

namespace Garlalor.Utils.Animation
{
    public class LoopModeFactory
    {
        public static LoopMode Create(AnimLoopType loopType)
        {
            switch(loopType)
            {
                case AnimLoopType.Once:
                    return new AnimOnce();

                case AnimLoopType.Loop:
                    return new AnimLoop();

                case AnimLoopType.PingPong:
                    return new AnimPingPong();

                // Any loop type not listed above falls back to playing once.
                default:
                    return new AnimOnce();
            }
        }
    }

    public abstract class LoopMode
    {
        protected float _percentage;
        protected float _animStartTime;
        protected float _animDuration;

        public abstract float UpdateLoopPercentage();
        public abstract bool IsLoopOver();

        protected LoopMode()
        {
        }

        /// <summary>
        /// Must run before the first UpdateLoopPercentage so that elapsed time is measured from the
        /// right moment. Clearing the percentage also makes IsLoopOver report false until the next
        /// update.
        /// </summary>
        public void Reset(float animStartTime, float animDuration)
        {
            _animStartTime = animStartTime;
            _animDuration = animDuration;
            _percentage = 0f;
        }
    }

    public class AnimOnce : LoopMode
    {
        public AnimOnce() {}

        public override float UpdateLoopPercentage()
        {
            // Elapsed time is divided by duration and clamped: with a 2 s duration, 3 s after
            // start gives 1.5, clamped to 1, which ends the loop.
            _percentage = Mathf.Clamp01((Time.time - _animStartTime) * (1f / _animDuration));
            return _percentage;
        }

        public override bool IsLoopOver()
        {
            return _percentage >= 1f;
        }
    }

    public class AnimLoop : LoopMode
    {
        public AnimLoop() {}

        public override float UpdateLoopPercentage()
        {
            // Wraps around: 2.5 s into a 2 s loop gives 1.25, which repeats down to 0.25.
            _percentage = Mathf.Repeat((Time.time - _animStartTime) * (1f / _animDuration), 1f);
            return _percentage;
        }

        // never stop,so always return false
        public override bool IsLoopOver()
        {
            return false;
        }
    }

    public class AnimPingPong : LoopMode
    {
        public AnimPingPong() {}
        
        public override float UpdateLoopPercentage()
        {
            // Bounces: 2.5 s into a 2 s cycle gives 1.25, reflected to 0.75, so progress runs back
            // down toward 0.
            _percentage = Mathf.PingPong((Time.time - _animStartTime) * (1f / _animDuration), 1f);
            return _percentage;
        }
        
        // never stop,so always return false
        public override bool IsLoopOver()
        {
            return false;
        }
    }
}
