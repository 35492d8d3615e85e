/*
 * Shows the current distance as a localized prefix followed by the integer, using the TextMesh
 * cached in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class DistanceHud : MonoBehaviour 
{
    private TextMesh _textMesh;

    public void SetDistance(int distance)
    {
        _textMesh.text = LocalizedStrings.CURRENT_DISTANCE + distance.ToString(); 
    }

	void Awake () 
    {
        _textMesh = this.GetComponent<TextMesh>();
	}
}
