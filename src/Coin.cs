/*
 * A coin that is collected either on direct trigger contact or by being pulled in by an absorbing
 * player through the Absorbable base. Both paths end in ConsumeCoin, which credits the coin type,
 * deactivates the object, reports big coins and spawns a pickup effect. The absorb path skips the
 * pickup sound because AbsorbCoroutine has already played the absorb sound.
 */
using System.Collections;
using UnityEngine;
using Garlalor.WarriorMonk;
using Garlalor.Utils;

public class Coin : Absorbable
{
    public static readonly float CoinSpacing = 1f;
    private static readonly float AbsorbDuration = 0.5f;

    [SerializeField] private CoinType _type;
    [SerializeField] private AudioClip _sfx;
    [SerializeField] private float _effectSizeMultiplier = 1;

    private Transform _transform = null;
    private tk2dSprite _sprite = null;
    private Color _absorbFinishColor = Color.white;

    public override IEnumerator AbsorbCoroutine(Player player)
    {
        player.Audios.PlayAbsorbCoin();
        // The target is offset from the player by a random amount between -1 and 1 horizontally
        // and 0 and 2 vertically, so each coin heads for a slightly different point.
        Vector3 deltaPosition = new Vector3(Random.Range(-1, 1f), Random.Range(0f, 2f));
        var startTime = Time.time;

        // The loop runs for a fixed 0.5 s whether or not the coin has arrived. Each frame it moves
        // a fraction deltaTime * 5 of the remaining distance, which is about 8% at 60 fps, keeps
        // the coin's own z, and fades alpha toward 0 the same way.
        while (Time.time < startTime + AbsorbDuration)
        {
            var position = Vector2.Lerp(_transform.position, player.transform.position + deltaPosition, Time.deltaTime * 5);

            _transform.position = new Vector3(position.x, position.y, _transform.position.z);
            _sprite.color = Color.Lerp(_sprite.color, _absorbFinishColor, Time.deltaTime * 5);

            yield return new WaitForEndOfFrame();
        }
    }

    protected override void FinishAbsorb(Player player)
    {
        ConsumeCoin(player, true);
        _sprite.color = Color.white;
    }

    void Awake()
    {
        _transform = transform;
        _sprite = GetComponent<tk2dSprite>();
        _absorbFinishColor = Color.white;
        _absorbFinishColor.a = 0;
    }

    void OnEnable()
    {
        _sprite.color = Color.white;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, CoinSpacing);
    }

    /// <summary>
    /// Direct pickup is skipped while the coin is being absorbed, so it is not credited twice.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!IsBeingAbsorbed && other.collider.CompareTag(UnityLayers.PlayerTag))
        {
            var player = other.collider.GetComponent<Player>();
            if ((bool)player)
            {
                if (!player.Model.IsDead)
                {
                    ConsumeCoin(player);
                }
            } 
            else
            {
                Debug.LogError("Couldn't find Player component from an object tagged with 'Player'");
            }
        }
    }

    private void ConsumeCoin(Player player, bool isAbsorbed = false)
    {
        _sprite.color = Color.white;
        player.Model.AddCoin(_type);
        gameObject.SetActive(false);
        if (_type == CoinType.Big)
        {
            player.Statistics.OnGetPowerup(PowerupType.MegaCoin);
            if (player.Statistics.OnGetBigCoin != null)
            {
                player.Statistics.OnGetBigCoin();
            }
        }

        if (_sfx != null && !isAbsorbed)
        {
            player.Audios.PlayCoinPickup(_sfx);
        }

        // The effect size is tripled while a coin multiplier above 1 is active, then capped at 4;
        // for example 1 becomes 3, and 2 would become 6 and then be capped to 4.
        float sizeMultiplier = player.Model.CurrentCoinMultiplier > 1 ? _effectSizeMultiplier * 3 : _effectSizeMultiplier;
        sizeMultiplier = Mathf.Min(4, sizeMultiplier);
        EffectManager.Instance.EmitCoinEffect(transform.position, sizeMultiplier);
    }
}
