/*
 * Finds the object tagged as the player, wraps it in a PlayerAnimLegacy driver, and gives Jump and
 * Knockback buttons in a fixed screen area to trigger those animations by hand.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

class TestPlayerAnim : MonoBehaviour
{
    GameObject _player;
    IPlayerAnimDelegate _anim;

    private void Awake()
    {
        _player = GameObject.FindGameObjectWithTag(UnityLayers.PlayerTag);
        _anim = new PlayerAnimLegacy(_player);
    }

    private void OnGUI()
    {
        GUILayout.BeginArea(new Rect(300, 0, 100, 300));

        if (GUILayout.Button("Jump"))
        {
            _anim.Jump(false);
        }

        if (GUILayout.Button("Knockback"))
        {
            _anim.Knockback();
        }

        GUILayout.EndArea();
    }
}
