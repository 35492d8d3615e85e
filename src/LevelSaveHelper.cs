/*
 * Attaches a serialized LevelXmlConfig to a game object as a component.
 */
using UnityEngine;


public class LevelSaveHelper : MonoBehaviour {
    [SerializeField]
    public Garlalor.WarriorMonk.LevelXmlConfig Level;
}
