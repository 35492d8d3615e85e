/*
 * Base for animations with a start/stop lifecycle; Start and Stop are guarded by IsAnimating so
 * repeated calls do nothing, and subclasses add behaviour through the StartMore, StopMore and
 * UpdateMore hooks. The base never stops itself, so a subclass or caller must call Stop.
 */
using System;

namespace Garlalor.Utils.Animation
{
    public abstract class Anim
    {
        #region Properties

        public Action OnStart { get; set; }

        public Action OnStop { get; set; }

        public bool IsAnimating { get; protected set; }

        public float Duration { get; protected set; }

        public float StartTime { get; protected set; }

        public Anim Parent { get; set; }

        #endregion

        #region Public Methods

        public void Start()
        {
            if (!IsAnimating)
            {
                // OnStart runs before IsAnimating and StartTime are set, so the callback still
                // sees the previous values.
                if (OnStart != null) OnStart();

                IsAnimating = true;
                StartTime = UnityEngine.Time.time;

                StartMore();
            }
        }

        public void Stop()
        {
            if (IsAnimating)
            {
                if (OnStop != null) OnStop();

                StopMore();

                IsAnimating = false;
            }
        }

        public void Update()
        {
            if (IsAnimating)
            {
                UpdateMore();
            }
        }

        #endregion

        #region Protected Methods

        protected virtual void StartMore() { }

        protected virtual void StopMore() { }

        protected virtual void UpdateMore() { }

        #endregion
    }
}
