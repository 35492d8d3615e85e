// Stand-in for the ComboBox IMGUI helper: it keeps the selected item; List draws nothing (no IMGUI here), so the selection stays and List returns it.
using UnityEngine;

public class ComboBox
{
	private int _selectedItemIndex = 0;

	public int GetSelectedItemIndex()
	{
		return _selectedItemIndex;
	}

	public int List(Rect rect, string buttonText, GUIContent[] listContent, GUIStyle listStyle)
	{
		return _selectedItemIndex;
	}
}
