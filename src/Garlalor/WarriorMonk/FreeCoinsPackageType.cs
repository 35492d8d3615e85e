/*
 * Ways to earn free coins: a social follow, a share, or a drum hit.
 */
namespace Garlalor.WarriorMonk
{
    public enum FreeCoinsPackageType
    {
        Weibo_Follow,
        Weixin_Share,
        Drum_Hit
    }
}
