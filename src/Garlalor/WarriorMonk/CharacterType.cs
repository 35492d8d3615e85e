/*
 * Playable characters. CostumeType gives each one a block of ten values.
 */
namespace Garlalor.WarriorMonk
{
    public enum CharacterType
    {
        Wuzheng,
        Wuxing,
        Wubao,
        Huihai,
        Panda
    }
}
