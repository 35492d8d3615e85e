/*
 * Holds the ground prefabs and a single ground width value.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundConfig : ScriptableObject
{
    [SerializeField]
    public List<GameObject> GroundPrefabs;

    [SerializeField]
    public float GroundWidth;
}
