/*
 * A view that can be switched on and off.
 */
namespace Garlalor.WarriorMonk
{
    public interface IView
    {
        void Enable();
        void Disable();
    }
}
