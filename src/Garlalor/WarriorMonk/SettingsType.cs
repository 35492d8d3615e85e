/*
 * Settings the player can change, from audio to controls and consumables.
 */
namespace Garlalor.WarriorMonk
{
    public enum SettingsType
    {
        Music,
        SoundEffects,
        Tutorial,
        ButtonsControl,
        ConsumableInGame
    }
}
