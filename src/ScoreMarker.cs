/*
 * Places a name label and its black shadow copy in the world at the given distance along x, at
 * fixed height 0.
 */
using UnityEngine;

public class ScoreMarker : MonoBehaviour {

    [SerializeField]
    TextMesh _name = null;
    [SerializeField]
    TextMesh _nameShadow = null;

    static readonly float MarkerHeight = 0;

    void Awake() {
        _nameShadow.renderer.material.color = Color.black;
    }

    public void SetNameAndDistance(string name, float distance) {
        _name.text = name;
        _nameShadow.text = name;
        transform.position = new Vector3(distance, MarkerHeight, 0);
    }
}
