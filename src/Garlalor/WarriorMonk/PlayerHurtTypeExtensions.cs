/*
 * Maps each player hurt type to the name of the comic sprite shown for that failure.
 */
namespace Garlalor.WarriorMonk
{
    public static class PlayerHurtTypeExtensions
    {
        public static string GetComicSpriteName(this PlayerHurtType type)
        {
            switch (type)
            {
                case PlayerHurtType.Rollingstone:
                    return "FailStone";
                case PlayerHurtType.Spike:
                    return "FailSpike";
                case PlayerHurtType.Water:
                    return "FailWater";
                case PlayerHurtType.Kylin:
                    return "FailKylin";
                // Any value without its own case, including ones added later, falls back to the
                // kylin sprite.
                default:
                    return "FailKylin";
            }
        }
    }
}
