/*
 * Header board that copies the saved player stats into text labels every frame, such as best
 * distance, wooden fish, gems, arrows, turquoises and bamboos, plus star and badge progress from
 * the finite levels. Any label left unassigned is skipped, so one board type can serve screens
 * that show only some of the stats.
 */
using UnityEngine;
using Garlalor.WarriorMonk.Components;
using Garlalor.WarriorMonk;
using Garlalor.Utils;
using Garlalor.WarriorMonk.Purchase;

public class PlayerInfoBoard : MonoBehaviour {
	[SerializeField]
	private TextMesh _bestDistance;

	[SerializeField]
	private TextMesh _coinsCount;
	
	[SerializeField]
	private GameObject _gemGroup;

	[SerializeField]
	private TextMesh _gemCount;

	[SerializeField]
	private TextMesh _goldenleafCount;
	
    [SerializeField]
    private TextMesh _badgeCount;
	
	[SerializeField]
    private TextMesh _arrowCount;

    [SerializeField]
    private TextMesh _turquoiseCount;

    [SerializeField]
    private TextMesh _bambooCount;

	[SerializeField]
	private FiniteLevelConfigs _finitelevels;

    public void UpdateCounts() {
        if (_bestDistance != null) {
			_bestDistance.text = PlayerPreservation.BestDistance + "m";
        }

		if (_coinsCount != null) {
			_coinsCount.text = PlayerPreservation.CurrentNumOfWoodenfish.ToString();
		}

		if (_gemCount != null) {
			_gemCount.text = PlayerPreservation.CurrentNumOfGem.ToString();
        }

		if (_goldenleafCount != null && _finitelevels != null) {
			// Shows progress as earned over total, such as "12/30"; it needs the finite level
			// configs to be assigned as well.
			_goldenleafCount.text = _finitelevels.PlayerStarsCount + "/" + _finitelevels.TotalStarsCount;
        }

		if (_badgeCount != null && _finitelevels != null) {
			_badgeCount.text = _finitelevels.PlayerBadgesCount + "/" + _finitelevels.TotalBadgesCount;
        }

        if (_arrowCount != null) {
            _arrowCount.text = PlayerPreservation.CurrentNumOfArrows.ToString();
        }

        if (_turquoiseCount != null) {
            _turquoiseCount.text = PlayerPreservation.CurrentNumOfTurquoises.ToString();
        }

        if (_bambooCount != null) {
            _bambooCount.text = PlayerPreservation.CurrentNumOfBamboos.ToString();
        }
    }

	/// <summary>
	/// Runs every frame, so the labels follow changes made anywhere; the gem group is kept hidden
	/// each frame.
	/// </summary>
	void Update() {
		UpdateCounts();
        
        if (_gemGroup != null) {
            _gemGroup.SetActive(false);
        }
	}
}
