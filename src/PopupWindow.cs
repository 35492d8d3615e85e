/*
 * Popup base whose Show and Hide toggle the object and UI mode around overridable hooks.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class PopupWindow : MonoBehaviour 
{
	public void Show()
	{
		this.gameObject.SetActive(true);
		GameUtil.SetUIToPopupMode();
		this.OnShow();
	}

	public void Hide()
	{
		// Hook runs while the object is still active.
		this.OnHide();
		this.gameObject.SetActive(false);
		GameUtil.SetUIToNormalMode();
	}

	protected virtual void OnShow()
	{
	}

	protected virtual void OnHide()
	{
	}
}
