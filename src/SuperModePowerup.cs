/// <summary>
/// Starts super mode for a living runner and hides the pickup so it fires once.
/// </summary>
public class SuperModePowerup : PlayerTriggerable
{
    protected override void OnPlayerEnterTrigger(Player player)
    {
        if (!player.Model.IsDead)
        {
            player.Model.StartSuperMode();
            this.gameObject.SetActive(false);
        }
    }
}
