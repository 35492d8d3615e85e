/*
 * Runs a set of child animations as one Anim: starting, stopping and updating the group does the
 * same to its children, and the group stops itself once its longest child's duration has elapsed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.Utils.Animation
{
    public class AnimGroup : Anim
    {
        #region Fields

        private List<Anim> _childAnims;

        #endregion

        #region Constructors and Destructors

        public AnimGroup()
        {
            _childAnims = new List<Anim>();
        }

        #endregion

        #region Public Methods

        public void AddChild(Anim anim)
        {
            _childAnims.Add(anim);
            // Setting Parent makes AnimManager refuse or drop the child, so only this group drives
            // it.
            anim.Parent = this;

            UpdateAnimDuration();
        }

        public void RemoveChild(Anim anim)
        {
            _childAnims.Remove(anim);
            anim.Parent = null;

            UpdateAnimDuration();
        }

        public int ChildCount
        {
            get { return _childAnims.Count; }
        }

        #endregion

        #region Protected Methods

        protected override void StartMore()
        {
            foreach (var anim in _childAnims)
            {
                anim.Start();
            }
        }

        protected override void StopMore()
        {
            foreach (var anim in _childAnims)
            {
                anim.Stop();
            }
        }

        protected override void UpdateMore()
        {
            foreach (var anim in _childAnims)
            {
                if (anim.IsAnimating)
                {
                    anim.Update();
                }
            }

            // Example: started at 10 s with Duration 2, the group stops on the first update after
            // 12 s, and Stop reaches every child through StopMore.
            if (Time.time > StartTime + Duration)
            {
                Stop();
            }
        }

        protected void UpdateAnimDuration()
        {
            // Duration is the largest child duration, e.g. children of 1.5 and 2 give 2; with no
            // children it is 0.
            Duration = 0;

            foreach (var anim in _childAnims)
            {
                Duration = anim.Duration > Duration ? anim.Duration : Duration;
            }
        }

        #endregion
    }
}
