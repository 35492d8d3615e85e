/// <summary>
/// Calls OnEnterTutorialSegments on the assigned tutorial step when a living player enters.
/// </summary>
public class TutorialEnterTrigger : PlayerTriggerable
{	
	public Garlalor.WarriorMonk.ITutorial Tutorial {
		get; set;
	}
	
	protected override void OnPlayerEnterTrigger(Player player)
	{
		if (player.Model.IsDead) {
			return;
		}
		if (Tutorial != null) {
			Tutorial.OnEnterTutorialSegments();
		}
	}
}
