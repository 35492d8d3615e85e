/*
 * Implements the same player animation interface on a Mecanim Animator. It only writes the
 * controller parameters Jump, JumpType, Running and Knockback, so the transitions themselves live
 * in the Animator controller. Only Jump, Run, ReadyToRun and Knockback change any parameter. Every
 * other action is an empty method, and IsRolling is always false.
 */
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class PlayerAnimMecanim : IPlayerAnimDelegate
    {

        private Animator _animator;

        /// <summary>
        /// The integer values are written unchanged to the JumpType animator parameter, so they
        /// must match the controller's conditions.
        /// </summary>
        public enum JumpType
        {
            Normal = 0,
            Still = 1,
            TurnAround = 2,
            Flip = 3
        }

        public PlayerAnimMecanim(GameObject player)
        {
            _animator = player.GetComponent<Animator>();
        }


        #region IPlayerAnimDelegate implement

        public bool IsRolling
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Raises the Jump flag and picks a variant. Random.Range(0, 100) % 5 gives 0..4 evenly.
        /// Values 0..3 cast straight to a JumpType, and 4 falls back to Normal, so Normal comes out
        /// 40% of the time and each other variant 20%.
        /// </summary>
        public void Jump(bool forceToDefault)
        {
            _animator.SetBool("Jump", true);
            
            JumpType jumptype;

            if(forceToDefault)
            {
                jumptype = JumpType.Normal;
            }
            else
            {
                int ran = Random.Range(0, 100) % 5;
                jumptype = (ran >= 0 && ran <= 3) ? (JumpType)ran : JumpType.Normal;
            }

            _animator.SetInteger("JumpType", (int)jumptype);
        }

        /// <summary>
        /// The first call only starts Running. Later calls, with Running already set, clear Jump,
        /// which acts as the landing signal. Knockback is cleared either way, so a knockback lasts
        /// until the next Run.
        /// </summary>
        public void Run()
        {
            if(!_animator.GetBool("Running"))
            {
                _animator.SetBool("Running", true);
            }
            else
            {
                _animator.SetBool("Jump", false);
            }
            
            _animator.SetBool("Knockback", false);
        }

        public void RunFast()
        {

        }

        public void RunOnRope()
        {

        }

        public void RunOnWater()
        {

        }

        /// <summary>
        /// Clears both flags so the controller returns to its pre-run pose.
        /// </summary>
        public void ReadyToRun()
        {
            _animator.SetBool("Running", false);
            _animator.SetBool("Jump", false);
        }

        public void Knockback()
        {
            _animator.SetBool("Knockback", true);
        }

        public void SitOnLotus()
        {

        }

        public void FallDown()
        {

        }

        public void BuddhaPalm()
        {

        }

        public void Stomp()
        {

        }

        public void Kongfu()
        {

        }

        public void Yeah()
        {

        }

        public void Chillout()
        {

        }

        public void Rush()
        {

        }

        public void QuickRoll()
        {

        }

        public void Die()
        {

        }

        public void DieOnGround()
        {

        }

        public void DieInAir()
        {

        }

        public void Drowned()
        {

        }

        public void Glide()
        {

        }

        public void SwingRope()
        {

        }

        public void RideOnRocket()
        {

        }

        public void RollOnGround()
        {

        }

        public void WalkIn()
        {

        }

        public void Idle()
        {

        }

        #endregion

    }
}
