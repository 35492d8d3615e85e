/*
 * A MonoBehaviour that draws a tabbed list of infinite-level segments from a serialized segment
 * collection, with one tab per difficulty. Pressing a segment's button wraps that segment in a
 * finite level, resets the game data with it and loads the InGame scene, so a single segment can
 * be played on its own.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class DebugInfiniteLevel : MonoBehaviour
{
	private void Awake()
    {
    	// The tab order must match the switch cases in OnGUI: 0 is Easy, 1 is Medium and 2 is
    	// Hard.
    	_debugPageDescriptors = new string[] {"Easy", "Medium", "Hard"};
    }
	
	private void OnGUI()
	{
		GUILayout.BeginArea(new Rect(0, 0, Screen.width - 40, Screen.height), string.Empty, "window");
		
		int selectedPageIndex = GUILayout.SelectionGrid(_currentPageSelectedIdx, _debugPageDescriptors, _debugPageDescriptors.Length);
		if (selectedPageIndex != _currentPageSelectedIdx)
		{
			// The clamp keeps the stored tab index within the descriptor array.
			selectedPageIndex = Mathf.Clamp(selectedPageIndex, 0, _debugPageDescriptors.Length - 1);
			_currentPageSelectedIdx = selectedPageIndex;
		}
		GUILayout.Space(5);
		
		_scrollDebug = GUILayout.BeginScrollView(_scrollDebug);
		switch(_currentPageSelectedIdx)
		{
		case 0:
			DrawSegmentButtonsWithDifficulty(LevelDifficulty.Easy);
			break;
		case 1:
			DrawSegmentButtonsWithDifficulty(LevelDifficulty.Medium);
			break;
		case 2:
			DrawSegmentButtonsWithDifficulty(LevelDifficulty.Hard);
			break;
		default:
			break;
		}
		
		Vector2 pivot = Vector2.zero;
		pivot.x = 0;
		pivot.y = 0;
		GUIUtility.ScaleAroundPivot(Vector2.one, pivot);
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}

	private void DrawSegmentButtonsWithDifficulty(LevelDifficulty difficulty)
	{
		// The whole group is filtered on every frame. Segments of other difficulties are skipped,
		// along with their spacing.
		foreach(LevelSegment segment in _segments.Group)
		{
			if (segment.Difficulty == difficulty)
			{
				if (GUILayout.Button(segment.Name, GUILayout.Width(500), GUILayout.Height(50)))
				{
					FiniteLevelData levelData = new FiniteLevelData();
					levelData.Name = segment.Name;
					levelData.Difficulty = segment.Difficulty;
					levelData.LevelComponents = segment.LevelComponents;
					// The game data is reset with the new one-segment level before the scene load
					// starts.
					InGameData.ResetFiniteGame(new FiniteLevel(levelData, new FiniteLevelConfig { LevelName = segment.Name, Title = segment.Name }), 20f);
					LoadingManager.LoadScene("InGame");
				}
				GUILayout.Space(5);
			}
		}
	}
	
	[SerializeField]
	private LevelSegments _segments;
	private Vector2 _scrollDebug = Vector2.zero;
	private int _currentPageSelectedIdx = 0;
	private string[] _debugPageDescriptors;
}
