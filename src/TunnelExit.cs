/*
 * Ends lotus flight and resumes running when a flying runner enters or stays in the exit trigger.
 * Meanwhile a light beam's colour ping-pongs between its starting colour and transparent white.
 */
using Garlalor.Utils.Animation;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TunnelExit : PlayerTriggerable
{
    [SerializeField] private tk2dSprite _lightBeam;
    private ColorAnim _lightBeamColorAnim;

    protected override void OnPlayerEnterTrigger(Player player)
    {
        if (player.Model.IsFlyingOnLotus)
        {
            player.Model.StopFlyOnLotus();
            player.StartRun();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Repeating the enter logic every frame also catches a runner who is already inside when
        // the check first applies.
        OnTriggerEnter(other);
    }

    private void Update()
    {
        _lightBeamColorAnim.Update();
    }

    private void OnEnable()
    {
        _lightBeamColorAnim.Start();
    }

    protected override void OnAwake()
    {
        _lightBeamColorAnim = new ColorAnim(_lightBeam.color, new Color(1f, 1f, 1f, 0f), 0.6f, AnimEaseType.Linear, AnimLoopType.PingPong);
        _lightBeamColorAnim.OnUpdate = color => { _lightBeam.color = color; };
    }
}
