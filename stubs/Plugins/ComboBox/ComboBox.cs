// Stand-in for the ComboBox IMGUI helper: it keeps the selected item; List draws its button, which opens or closes the list, and while open one button per item, a press on which selects it; List returns the selection.
using UnityEngine;

public class ComboBox
{
	private int _selectedItemIndex = 0;
	private bool _isOpen;

	public int GetSelectedItemIndex()
	{
		return _selectedItemIndex;
	}

	public int List(Rect rect, string buttonText, GUIContent[] listContent, GUIStyle listStyle)
	{
		if (GUI.Button(rect, buttonText))
		{
			_isOpen = !_isOpen;
		}
		if (_isOpen)
		{
			for (int i = 0; i < listContent.Length; i++)
			{
				if (GUI.Button(new Rect(rect.x, rect.yMax + i * rect.height, rect.width, rect.height), listContent[i].text))
				{
					_selectedItemIndex = i;
					_isOpen = false;
				}
			}
		}
		return _selectedItemIndex;
	}
}
