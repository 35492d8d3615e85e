/*
 * Plays a list of animations one after another as a single animation. StartMore resets to the
 * first child and starts it. Each update drives only the current child, and starts the next one as
 * soon as the current child stops animating. When the index passes the end, the sequence stops
 * itself, and stopping the sequence stops every child. Duration is kept as the sum of the
 * children's durations and is recomputed whenever a child is added or removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Garlalor.Utils.Animation
{
    public class SequentialAnim : Anim
    {
        #region private

        /// <summary>
        /// Children in play order; RemoveKey takes out only the first occurrence of an instance.
        /// </summary>
        List<Anim> _animList;
        

        /// <summary>
        /// Index of the child being driven; it equals the list count once every child has finished.
        /// </summary>
        int _currentAnimIndex;

        #endregion

        #region constructor

        public SequentialAnim() {
            _animList = new List<Anim>();
        }

        #endregion

        #region public

        public void AddKey(Anim anim) 
        {
            _animList.Add(anim);
            UpdateAnimDuration();
        }

        public void RemoveKey(Anim anim) 
        {
            _animList.Remove(anim);
            UpdateAnimDuration();
        }

        public int Length() 	
        {
            return _animList.Count;
        }

        #endregion


        #region private method

        protected override void StartMore ()
        {
            _currentAnimIndex = 0;
            if(_animList.Count > 0)
            {
                _animList[0].Start();
            }
        }

        protected override void StopMore ()
        {
            foreach( Anim anim in _animList ) 
            {
                anim.Stop();
            } 
        }

        protected override void UpdateMore ()
        {
            // Covers both an empty list and the frame after the last child ends. In the second
            // case the sequence stops one update after that child, not on the same update.
            if(_currentAnimIndex >= _animList.Count) 
            {
                Stop();
                return;
            }

            Anim currentAnim = _animList[_currentAnimIndex];
            currentAnim.Update();

            if(!currentAnim.IsAnimating) 
            {
                // The next child is started on the same frame the current one finishes, but its
                // own first Update runs only on the following frame.
                _currentAnimIndex ++;
                if(_currentAnimIndex < _animList.Count) 
                {
                    _animList[_currentAnimIndex].Start();
                }
            }
        }

        void UpdateAnimDuration() 
        {
            // Children of 1 s and 0.5 s give 1.5 s; a looping child contributes only its
            // single-cycle duration.
            Duration = 0f;
            foreach( Anim anim in _animList ) 
            {
                Duration += anim.Duration;
            }
        }

        #endregion
    }

}
