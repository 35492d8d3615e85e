/*
 * Drives a legacy Animation component by clip name and records the last clip started in
 * _currentAnimName. Loop-style actions (run, run on rope or water, sit on lotus) return early if
 * their clip is already current, so calling them every frame does not restart the clip. One-shot
 * actions always restart. Jump picks a random variant clip and sets IsJumping. The next run-style
 * call then uses StopJumping to snap that jump clip back to its first frame before switching.
 * Every private play helper clears IsJumping and updates the current name.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class PlayerAnimLegacy : IPlayerAnimDelegate
    {
        private Animation _anim;
        /// <summary>
        /// Starts empty so that the first Run or similar call never matches and always plays.
        /// </summary>
        private string _currentAnimName;

        public PlayerAnimLegacy(GameObject player)
        {
            _anim = player.GetComponent<Animation>();
            _currentAnimName = string.Empty;
        }

        #region IPlayerAnimDelegate implement

        public bool IsRolling
        {
            get
            {
                return _anim.IsPlaying("QuickRoll");
            }
        }

        /// <summary>
        /// Rewinds every clip, then picks a clip. When forceToDefault is false, Random.Range(0,
        /// 100) yields 0..99, and modulo 5 spreads that evenly over 0..4. Values 0, 1 and 2 select
        /// JumpStill, JumpTurnAround and JumpFlip at 20% each. Values 3 and 4 keep the plain Jump,
        /// at 40%.
        /// </summary>
        public void Jump(bool forceToDefault)
        {
            _anim.Rewind();
            _currentAnimName = "Jump";
            if (!forceToDefault)
            {
                int ran = Random.Range(0, 100) % 5;

                switch (ran)
                {
                    case 0:
                        _currentAnimName = "JumpStill";
                        break;

                    case 1:
                        _currentAnimName = "JumpTurnAround";
                        break;

                    case 2:
                        _currentAnimName = "JumpFlip";
                        break;
                }
            }

            // While QuickRoll is playing, Play switches straight to the jump clip instead of
            // blending out of the roll. Otherwise CrossFade blends into it.
            if (IsRolling)
            {
                _anim.Play(_currentAnimName);
            }
            else
            {
                _anim.CrossFade(_currentAnimName);
            }

            IsJumping = true;
        }

        /// <summary>
        /// The name check keeps a running clip from restarting on repeated calls. StopJumping runs
        /// before the switch so a jump clip in progress is reset first.
        /// </summary>
        public void Run()
        {
            if (!_currentAnimName.Equals("Run"))
            {
                StopJumping();
                PlayAnimAndStopAll("Run");
            }
        }

        public void RunOnRope()
        {
            if (!_currentAnimName.Equals("RunOnRope"))
            {
                StopJumping();
                PlayAnimAndStopAll("RunOnRope");
            }
        }

        public void RunOnWater()
        {
            if (!_currentAnimName.Equals("RunOnWater"))
            {
                StopJumping();
                PlayAnimAndStopAll("RunOnWater");
            }
        }

        /// <summary>
        /// Plays the same Run clip as Run, so the two calls share the early-return check.
        /// </summary>
        public void RunFast()
        {
            if (!_currentAnimName.Equals("Run"))
            {
                StopJumping();
                PlayAnimAndStopAll("Run");
            }
        }
        
        public void ReadyToRun()
        {
            if (!_currentAnimName.Equals("RunWithBliss"))
            {
                StopJumping();
                PlayAnimAndStopAll("RunWithBliss");
            }
        }

        public void Knockback()
        {
            _anim.Rewind();
            PlayAnim("Knockback");
        }

        /// <summary>
        /// Sets the name and plays with StopAll directly, without the helper, so IsJumping is left
        /// as it was.
        /// </summary>
        public void SitOnLotus()
        {
            if (!_currentAnimName.Equals("SitOnLotus"))
            {
                _currentAnimName = "SitOnLotus";
                _anim.Play("SitOnLotus", PlayMode.StopAll);
            }
        }

        public void FallDown()
        {
            CrossFadeAnim("FallDown");
        }

        public void BuddhaPalm()
        {
            PlayAnim("BuddhaPalm");
        }

        public void Stomp()
        {
            CrossFadeAnim("Stomp2");
        }

        public void Die()
        {
            PlayAnim("Die");
        }

        public void DieOnGround()
        {
            PlayAnim("DieOnGround");
        }

        public void DieInAir()
        {
            PlayAnim("DieInAir");
        }

        public void Drowned()
        {
            CrossFadeAnim("Drowned");
        }

        public void Kongfu()
        {
            PlayAnim("Kongfu");
        }

        public void Yeah()
        {
            PlayAnim("Yeah");
        }

        public void Chillout()
        {
            PlayAnim("Chillout");
        }

        public void Rush()
        {
            PlayAnim("Rush");
        }

        public void WalkIn()
        {
            PlayAnim("WalkIn");
        }

        public void Idle()
        {
            PlayAnim("Idle");
        }

        /// <summary>
        /// Speeds up the roll clip before playing it. Jump checks IsRolling to choose between Play
        /// and CrossFade.
        /// </summary>
        public void QuickRoll()
        {
            _anim["QuickRoll"].speed = 1.5f;
            PlayAnim("QuickRoll");
        }

        public void Glide()
        {
            CrossFadeAnim("GlideWithUmbrella");
        }

        /// <summary>
        /// CrossFade on a clip that is already playing does not restart it, so repeating a swing
        /// rewinds the clip first to begin the swing again.
        /// </summary>
        public void SwingRope()
        {
            if (_currentAnimName.Equals("SwingRope"))
            {
                _anim.Rewind("SwingRope");
            }
            CrossFadeAnim("SwingRope");
        }

        public void RideOnRocket()
        {
            CrossFadeAnim("RideOnRocket");
        }

        public void RollOnGround()
        {
            PlayAnim("RollOnGround");
        }
        #endregion


        #region private

        /// <summary>
        /// Only acts after Jump: it sets the current jump clip to time 0 and samples that pose
        /// immediately, so the next clip starts from the jump's first frame.
        /// </summary>
        private void StopJumping()
        {
            if (IsJumping)
            {
                _anim[_currentAnimName].time = 0.0f;
                _anim.Sample();
            }
        }

        /// <summary>
        /// Set only by Jump and cleared by every private play helper.
        /// </summary>
        bool IsJumping
        {
            get;
            set;
        }

        void PlayAnim(string animName)
        {
            IsJumping = false;
            _currentAnimName = animName;
            _anim.Play(animName);
        }

        /// <summary>
        /// StopAll stops every other clip, which is the behaviour the run-style actions rely on.
        /// </summary>
        void PlayAnimAndStopAll(string animName)
        {
            IsJumping = false;
            _currentAnimName = animName;
            _anim.Play(animName, PlayMode.StopAll);
        }

        /// <summary>
        /// Blends in over the component's default fade time rather than cutting over.
        /// </summary>
        void CrossFadeAnim(string animName)
        {
            IsJumping = false;
            _currentAnimName = animName;
            _anim.CrossFade(animName);
        }

        #endregion
    }
}
