// Stand-in for 2D Toolkit's tk2dUIToggleButton and tk2dUIToggleButtonGroup: a click on the button's item flips it, or, in a group, selects it; changes are reported by OnToggle / OnChange.
using System;
using UnityEngine;

/// <summary>
/// Here the on or off state is only a flag. 2D Toolkit's toggle button also shows its onStateGO or
/// offStateGO object to match the state.
/// </summary>
public class tk2dUIToggleButton : MonoBehaviour
{
	public tk2dUIItem uiItem;
	[SerializeField] private bool _isOn;

	internal tk2dUIToggleButtonGroup Group;

	public event Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn
	{
		get { return _isOn; }
		set
		{
			if (_isOn == value)
			{
				return;
			}
			_isOn = value;
			if (OnToggle != null)
			{
				OnToggle(this);
			}
		}
	}

	void Awake()
	{
		if (uiItem == null)
		{
			uiItem = GetComponent<tk2dUIItem>();
		}
	}

	void OnEnable()
	{
		if (uiItem != null)
		{
			uiItem.OnClick += ButtonClick;
		}
	}

	void OnDisable()
	{
		if (uiItem != null)
		{
			uiItem.OnClick -= ButtonClick;
		}
	}

	private void ButtonClick()
	{
		if (Group != null)
		{
			Group.SelectedToggleButton = this;
		}
		else
		{
			IsOn = !IsOn;
		}
	}
}

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
	[SerializeField] private tk2dUIToggleButton[] _toggleBtns = new tk2dUIToggleButton[0];
	[SerializeField] private int _selectedIndex;

	public event Action<tk2dUIToggleButtonGroup> OnChange;

	public int SelectedIndex
	{
		get { return _selectedIndex; }
		set
		{
			bool changed = _selectedIndex != value;
			_selectedIndex = value;
			ShowSelection();
			if (changed && OnChange != null)
			{
				OnChange(this);
			}
		}
	}

	public tk2dUIToggleButton SelectedToggleButton
	{
		get { return _selectedIndex >= 0 && _selectedIndex < _toggleBtns.Length ? _toggleBtns[_selectedIndex] : null; }
		set { SelectedIndex = Array.IndexOf(_toggleBtns, value); }
	}

	void Awake()
	{
		foreach (tk2dUIToggleButton button in _toggleBtns)
		{
			if (button != null)
			{
				button.Group = this;
			}
		}
		ShowSelection();
	}

	private void ShowSelection()
	{
		for (int i = 0; i < _toggleBtns.Length; i++)
		{
			if (_toggleBtns[i] != null)
			{
				_toggleBtns[i].IsOn = i == _selectedIndex;
			}
		}
	}
}
