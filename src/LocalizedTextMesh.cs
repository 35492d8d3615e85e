/*
 * Fills the TextMesh on the same object with a localized string when _stringId is set, and tints
 * its material with _color in Start; Awake caches the TextMesh first.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LocalizedTextMesh : MonoBehaviour {
	[SerializeField] private string _stringId;
	private TextMesh _textMesh;
	[SerializeField] private Color _color = Color.white;

	private void Awake() {
		_textMesh = GetComponent<TextMesh>();
	}
	
	private void Start() {
		if (!string.IsNullOrEmpty(_stringId)) {
			_textMesh.text = LocalizedStrings.Get(_stringId);
		}
		
		_textMesh.renderer.material.color = _color;
 	}
}
