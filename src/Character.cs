/*
 * Wraps one character prefab: it exposes the bones, offsets, scales and home-screen poses set in
 * the Inspector, and it recolours and re-skins the model's renderers. Three objects are built on
 * first need or at start-up. The animation driver is created lazily as a PlayerAnimLegacy on this
 * GameObject. The character config is looked up lazily from CharacterManager by _characterType.
 * The behaviour delegate comes from CharacterDelegateFactory in Awake, so Delegate stays null
 * until Awake has run. Helper methods reparent the whole character and mount a parachute on a
 * bone.
 */
using UnityEngine;
using System.Collections.Generic;
using Garlalor.WarriorMonk;

public class Character : MonoBehaviour, IView
{
    [SerializeField]
    private Transform _boneToGrabSwingRope;

    /// <summary>
    /// An unassigned bone means the character has no parachute: HasParachute is false and
    /// AttachParachute does nothing.
    /// </summary>
    [SerializeField]
    private Transform _boneToGrabParachute;

    /// <summary>
    /// Local position, rotation and uniform scale that AttachParachute gives the parachute once it
    /// is parented under _boneToGrabParachute.
    /// </summary>
    [SerializeField]
    private Vector3 _parachuteAttachPosition;

    [SerializeField]
    private Vector3 _parachuteAttachEuler;

    [SerializeField]
    private float _parachuteScale = 1.0f;

    [SerializeField]
    private SkinnedMeshRenderer _body;

    [SerializeField]
    private List<SkinnedMeshRenderer> _clothList;

    [SerializeField]
    private float _voicePitch;

    [SerializeField]
    private Vector3 _homeScreenPosition;

    [SerializeField]
    private Vector3 _homeScreenEulerAngle;

    [SerializeField]
    private Vector3 _standyWindowEulerAngle;

    [SerializeField]
    private Vector3 _rocketAttachPosition;

    /// <summary>
    /// Scale that ResetParent restores after reparenting, since the new parent can change the
    /// inherited scale.
    /// </summary>
    [SerializeField]
    private Vector3 _localscale;

    [SerializeField]
    private Vector3 _goldenBellMantleAttachPosition;

    [SerializeField]
    private GameObject _winterCostume;

    /// <summary>
    /// Read by the standby and intro-chaser states to decide whether the running animation plays
    /// while waiting to start.
    /// </summary>
    [SerializeField]
    private bool _isRunningOnStandby = true;

    [SerializeField]
    private float _celebrateAnimTime = 3.0f;

    [SerializeField]
    private CharacterType _characterType;

    /// <summary>
    /// Shows or hides the winter costume object to match the saved equipped state of that package,
    /// so call it again after the package is equipped or removed.
    /// </summary>
    public void UpdateWinterCostume()
    {
        _winterCostume.SetActive(PlayerPreservation.IsSpecialIapPackageEquipped(SpecialIapPackageType.WinterCostume));
    }

    private IPlayerAnimDelegate _anim;
    #region IView implement
    /// <summary>
    /// Built on first access and cached. It needs an Animation component on this GameObject,
    /// because PlayerAnimLegacy reads that component in its constructor.
    /// </summary>
    public IPlayerAnimDelegate Anim
    {
        get
        {
            if (_anim == null)
            {
                _anim = new PlayerAnimLegacy(this.gameObject);
            }
            return _anim;
        }
    }

    private ICharacterDelegate _delegate;

    public ICharacterDelegate Delegate
    {
        get
        {
            return _delegate;
        }
    }

    private CharacterConfig _data;

    /// <summary>
    /// Fetched from the CharacterManager singleton on first access and cached, so a later change to
    /// _characterType is not seen.
    /// </summary>
    public CharacterConfig Data
    {
        get
        {
            if (_data == null)
            {
                _data = MonoSingleton<CharacterManager>.Instance.GetCharacterByType(_characterType);
            }
            return _data;
        }
    }

    public Transform BoneToGrabSwingRope
    {
        get { return _boneToGrabSwingRope; }
    }

    public SkinnedMeshRenderer BodyRenderer
    {
        get
        {
            return _body;
        }
    }

    public float VoicePitch
    {
        get
        {
            return _voicePitch;
        }
    }

    public Vector3 HomeScreenPosition
    {
        get
        {
            return _homeScreenPosition;
        }
    }

    public Vector3 HomeScreenEulerAngle
    {
        get
        {
            return _homeScreenEulerAngle;
        }
    }

    public Vector3 StandbyWindowEulerAngle
    {
        get
        {
            return _standyWindowEulerAngle;
        }
    }

    public Vector3 RocketAttachPosition
    {
        get
        {
            return _rocketAttachPosition;
        }
    }

    public Vector3 GoldenBellMantleAttachPosition
    {
        get
        {
            return _goldenBellMantleAttachPosition;
        }
    }

    public bool IsRunningOnStandby
    {
        get
        {
            return _isRunningOnStandby;
        }
    }

    public bool HasParachute
    {
        get
        {
            return _boneToGrabParachute != null;
        }
    }

    public float CelebrateAnimTime
    {
        get { return _celebrateAnimTime; }
    }

    public CharacterType Type
    {
        get
        {
            return _characterType;
        }
    }

    /// <summary>
    /// The getter reports the first cloth renderer's material, or null when the list is empty. The
    /// setter applies one material to every cloth renderer. A null value leaves the current
    /// materials unchanged and only logs.
    /// </summary>
    public Material CostumeMaterial
    {
        get
        {
            return _clothList.Count > 0 ? _clothList[0].material : null;
        }
        set
        {
            if (value != null)
            {
                foreach (SkinnedMeshRenderer smr in _clothList)
                {
                    smr.material = value;
                }
            }
            else
            {
                Debug.Log("Couldn't find material for player, use model's default material");
            }
        }
    }

    /// <summary>
    /// The getter reads only the body's first material. The setter tints every material slot on the
    /// body renderer, because the body can use several.
    /// </summary>
    public Color Color
    {
        get
        {
            return _body.material.color;
        }
        set
        {
            for (int i = 0; i < _body.materials.Length; i++)
            {
                _body.materials[i].color = value;
            }
        }
    }

    #endregion

    #region Public methods

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The parent is set first so that the zero local position and _localscale are measured against
    /// the new parent. The result is the character sitting exactly at the parent's origin.
    /// </summary>
    public void ResetParent(Transform parent)
    {
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        transform.localScale = _localscale;
    }

    /// <summary>
    /// The caller keeps ownership of the parachute object. It is moved under the grab bone and
    /// posed with the serialized offsets, and nothing happens when no bone is assigned.
    /// </summary>
    public void AttachParachute(Transform parachute)
    {
        if (HasParachute)
        {
            parachute.parent = _boneToGrabParachute;
            parachute.localPosition = _parachuteAttachPosition;
            parachute.localRotation = Quaternion.Euler(_parachuteAttachEuler);
            parachute.localScale = Vector3.one * _parachuteScale;
        }
    }

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Runs before any state reads Delegate, such as the rush state's check on IsRushSkillActive.
    /// </summary>
    void Awake()
    {
        _delegate = CharacterDelegateFactory.Get(_characterType);
    }

    #endregion
}
