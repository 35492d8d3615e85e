/*
 * Animation hooks the player calls for each movement, action and death state. Die covers any
 * death, while DieOnGround, DieInAir and Drowned name specific ones. IsRolling reports the roll
 * state, and Jump takes a flag that forces the default jump.
 */
namespace Garlalor.WarriorMonk
{
    public interface IPlayerAnimDelegate
    {
        void Jump( bool forceToDefault );
        void Run();
        void RunFast();
        void RunOnRope();
        void RunOnWater();
        void SitOnLotus();
        void ReadyToRun();
        void Knockback();
        void FallDown();
        void BuddhaPalm();
        void Stomp();

        /// <summary>
        /// Die in any condition, typically called when player death because of hitting obstacles or kong fu crashed.
        /// </summary>
        void Die();
        void DieOnGround();
        void DieInAir();
        void Drowned();

        void Glide();

        void SwingRope();

        void RideOnRocket();

        bool IsRolling { get; }
        void RollOnGround();
        void Kongfu();
        void Yeah();
        void Chillout();
        void Rush();
        void QuickRoll();
        void WalkIn();
        void Idle();
    }
}
