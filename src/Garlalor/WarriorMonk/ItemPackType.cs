/*
 * Two item pack sizes: big and small.
 */
namespace Garlalor.WarriorMonk
{
    public enum ItemPackType
    {
        ItemPackBig,
        ItemPackSmall
    }
}
