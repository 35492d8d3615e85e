/*
 * Holds an Inspector-editable list of audio clips on a GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioGroup : MonoBehaviour {

    [SerializeField]
    public List<AudioClip> Group;
   
}
