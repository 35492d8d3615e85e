/*
 * An NPC that plays a random attack animation, plus an optional clip through the player's audio,
 * when the player enters its trigger, and goes back to Idle when the player leaves. Each time it
 * is enabled it gives its renderer a random texture from _textureList.
 */
using UnityEngine;
using Garlalor.Utils;

public class AttackingNpc : PlayerTriggerable
{
    [SerializeField] private Animation _anim = null;
    [SerializeField] private string[] _attackAnimList = null;
    [SerializeField] private Renderer _renderer = null;
    [SerializeField] private Texture[] _textureList = null;
    [SerializeField] private AudioClip _audioclip = null;

    protected override void OnPlayerEnterTrigger(Player player)
    {
        if (_attackAnimList.Length > 0)
        {
            _anim.Play(_attackAnimList[Random.Range(0, _attackAnimList.Length)]);
            if (_audioclip != null)
            {
                player.Audios.PlayNpcAudio(_audioclip);
            }
        }
    }

    void OnEnable()
    {
        if (_renderer != null)
        {
            _renderer.material.SetTexture("_MainTex", _textureList[Random.Range(0, _textureList.Length)]);
        }
    }
    protected override void OnPlayerExitTrigger(Player player)
    {
        _anim.Play("Idle");
    }
}
