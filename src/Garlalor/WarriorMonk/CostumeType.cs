/*
 * Costumes grouped per character in blocks of ten: Wuzheng 0–4, Wubao 10–14, Wuxing 20–24, Huihai
 * 30–34 and Panda 40.
 */
namespace Garlalor.WarriorMonk
{
    public enum CostumeType
    {
        Wuzheng_Default  = 0,
        Wuzheng_Green,
        Wuzheng_Orange,
        Wuzheng_Yellow,
        Wuzheng_Black,
        
        /// <summary>
        /// The block order differs from CharacterType, so value / 10 is not the CharacterType
        /// value: Wubao is 1 here but 2 there.
        /// </summary>
        Wubao_Default    = 10,
        Wubao_BY,
        Wubao_Yellow,
        Wubao_Blue,
        Wubao_Sport,
        
        Wuxing_Default   = 20,
        Wuxing_Pink,
        Wuxing_Black,
        Wuxing_BruceLee,
        Wuxing_Mexico,

        Huihai_Default    = 30,
        Huihai_Gold,
        Huihai_Red,
        Huihai_White,
        Huihai_Blue,

        Panda_Default    = 40
    }
}
