/*
 * Shows an on-screen debug console with one tab per debug page and draws the chosen page inside a
 * scroll view in the lower half of the screen.
 */
using UnityEngine;

public class DebugConsole : MonoBehaviour {
	
	private int _currentPageSelectedIdx;
	private IDebugPage[] _debugPages = new IDebugPage[0];
	private string[] _debugPageDescriptors;
	private IDebugPage _currentPageSelected;
	private Vector2 _scrollDebug;
	
	private void Awake()
	{
		// Page order sets both tab order and index, and the first page is shown at start.
		_debugPages = new IDebugPage[]
		{
			new DebugPlayerPreservation(),
			new DebugPlayerRuntime(),
			new DebugInGame(),
			new DebugStates()
		};
		
		_debugPageDescriptors = new string[_debugPages.Length];
		for(int i = 0; i < _debugPages.Length; ++i) {
			_debugPageDescriptors[i] = _debugPages[i].Title;
		}		
		
		_currentPageSelectedIdx  = 0;
		_currentPageSelected = _debugPages[0];
	}
	
	private void OnGUI()
	{
		// Fills the lower half of the screen with 20-pixel margins: on a 1136×640 screen the area
		// starts at (20, 320) and measures 1096 by 300.
		GUILayout.BeginArea(new Rect(20,Screen.height * .5f,Screen.width - 40,Screen.height * .5f - 20), string.Empty, "window");
		// Passing the page count as the column count puts all tabs in one row.
		int idx = GUILayout.SelectionGrid(_currentPageSelectedIdx, _debugPageDescriptors, _debugPageDescriptors.Length);
		if (idx != _currentPageSelectedIdx)
		{
			idx = Mathf.Clamp(idx, 0, _debugPages.Length - 1);
			_currentPageSelectedIdx = idx;
			_currentPageSelected = _debugPages[idx];
		}
		
		GUILayout.Space (5);
		
		_scrollDebug = GUILayout.BeginScrollView(_scrollDebug);
		
		if (_currentPageSelected != null)
		{
			_currentPageSelected.Draw();
		}
		
		GUIUtility.ScaleAroundPivot(Vector2.one, Vector2.zero);
		
		// Each Begin call must be closed in reverse order within the same OnGUI call.
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}
}
