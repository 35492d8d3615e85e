/*
 * A state with enter, exit and per-update hooks for a state machine.
 */
namespace Garlalor.Utils
{
    public interface IState
    {
        void OnEnter();

        void OnExit();

        void OnUpdate();
    }
}
