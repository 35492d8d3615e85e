/*
 * One card in the lucky-draw ring. Init fills icon and text from a config and hides the highlight.
 * Highlight shows it at full alpha and, when asked, lets Update fade it.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

public class LuckyDrawItemCard : MonoBehaviour
{
	[SerializeField]
	private tk2dSprite _icon;

	[SerializeField]
	private TextMesh _description;

	[SerializeField]
	private tk2dSprite _highlight;

	private bool _isAttenuating;

	public float Attenuation { get; set; }

	void Start ()
	{
		_highlight.gameObject.SetActive(false);
		_isAttenuating = false;
	}

	void Update()
	{
		if (_isAttenuating)
		{
			// Alpha falls by Attenuation per second. Example: Attenuation 2 fades a fresh
			// highlight out in 0.5 s.
			_highlight.color = new Color(_highlight.color.r, _highlight.color.g, _highlight.color.b, _highlight.color.a - Attenuation*Time.deltaTime);
		}
	}

	public void Init(LuckyDrawItemConfig item)
	{
		_description.text = item.GetBoxText();
		_icon.SetSprite(item.Reward.IconSpriteColleciton,item.Reward.IconSpriteID);
		_highlight.gameObject.SetActive(false);
	}

	public void Highlight(bool needAttenuation)
	{
		_highlight.gameObject.SetActive(true);
		_highlight.color = new Color(_highlight.color.r, _highlight.color.g, _highlight.color.b, 1);
		_isAttenuating = needAttenuation;
	}
}
