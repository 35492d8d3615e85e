/*
 * Powerup kinds with explicit values 0 to 6. None (-1) means no powerup.
 */
namespace Garlalor.WarriorMonk
{
    public enum PowerupType
    {
        None        = -1,
        SlowMotion  = 0,
        CoinMagnet  = 1,
        Health      = 2,
        SuperMode   = 3,
        Lotus       = 4,
        CoinMultiplier = 5,
        MegaCoin    = 6,
    }
}
