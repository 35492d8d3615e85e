/*
 * Swings a grabbed rope about its parent pivot each frame and pins the runner's grab bone to the
 * attach point nearest in height. Once the rope has turned past the configured angle from where
 * the grab began, it throws the runner upward. A static reference lets only one rope hold the
 * runner at a time. The trigger collider stays off while the rope is held and is re-enabled, with
 * the start angle restored, whenever the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwingRope : PlayerTriggerable
{
    [SerializeField] private List<Transform> _attachPoints;
    [SerializeField] private float _swingSpeed = 300;
    [SerializeField] private float _swingFinishVerticalSpeed = 10;

    [SerializeField] private Transform _ropeParent;
    [SerializeField] private float _sourceZAngle;
    [SerializeField] private float _deltaZAngle;

    private Player _player;
    private float _startEulerZ;
    private bool _isOnRope;
    private Transform _currentAttachPoint;

    public static SwingRope CurrentSwingRope { get; private set; }

    public void Leave()
    {
        _isOnRope = false;
        CurrentSwingRope = null;
    }

    protected override void OnPlayerEnterTrigger(Player player)
    {
        if (!player.Model.IsDead && !_isOnRope && player.CanGraspRope() && this.collider.enabled)
        {
            OnPlayerGrasp(player);
        }
    }

    private void OnPlayerGrasp(Player player)
    {
        // The earlier rope is released first, so its Update stops moving the runner before this
        // rope takes over.
        if (CurrentSwingRope != null)
        {
            CurrentSwingRope.Leave();
        }

        _player = player;
        _isOnRope = true;
        _currentAttachPoint = GetClosestAttachPoint(_player.Character.BoneToGrabSwingRope.position);
        _startEulerZ = _ropeParent.transform.localRotation.eulerAngles.z;
        this.collider.enabled = false;
        CurrentSwingRope = this;

        _player.GraspRope();
    }

    private void OnEnable()
    {
        this.collider.enabled = true;
        _ropeParent.transform.localEulerAngles = new Vector3(0, 0, _sourceZAngle);
    }

    private void Update()
    {
        if (_isOnRope)
        {
            var rotateSpeed = _swingSpeed * (_player.Model.IsWithRageSpeed ? 1.5f : 1);
            _ropeParent.transform.localRotation *= Quaternion.Euler(0, 0, Time.deltaTime * rotateSpeed);
            // Subtracts the grab bone's offset from the runner's root, so the hand rather than the
            // root sits on the attach point.
            var centerPos = _currentAttachPoint.position - (_player.Character.BoneToGrabSwingRope.position - _player.transform.position);
            _player.transform.position = new Vector3(centerPos.x, centerPos.y, _player.transform.position.z);
            // DeltaAngle gives the signed shortest difference to the grab-time angle. It turns
            // negative as the rope rotates forward, so the swing ends once the rope has gone more
            // than the configured delta past that angle.
            var deltaZ = Mathf.DeltaAngle(_ropeParent.transform.localRotation.eulerAngles.z, _startEulerZ);
            if (deltaZ < -_deltaZAngle)
            {
                _player.LeaveRope();
                _player.RunController.JumpWithVerticalSpeed(_swingFinishVerticalSpeed, true);
            }
        }
    }

    private Transform GetClosestAttachPoint(Vector3 position)
    {
        Transform resultPoint = null;
        foreach (var attachPoint in _attachPoints)
        {
            // Compares height only. On a tie the strict comparison keeps the earlier point in the
            // list.
            if (resultPoint == null || Mathf.Abs(attachPoint.position.y - position.y) < Mathf.Abs(resultPoint.position.y - position.y))
            {
                resultPoint = attachPoint;
            }
        }

        return resultPoint;
    }
}
