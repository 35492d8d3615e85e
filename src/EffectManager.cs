/*
 * Plays short visual effects from pooled objects, reusing them instead of creating new ones for
 * each hit. OnAwake builds one ObjectRecycler per prefab, parented under this object, and every
 * Emit method draws from those pools. Sprite-animation effects go back to their pool when the
 * animation completes. Particle bursts and the HUD popup go back after a fixed delay, through
 * coroutines run on this component.
 */
using Garlalor.Components;
using Garlalor.Utils;
using UnityEngine;
using System.Collections;

 public class EffectManager : MonoSingleton<EffectManager>
{
    [SerializeField]
    private tk2dSpriteAnimator _dustPrefab;

    [SerializeField]
    private ParticleSystem _scoreEffectPrefab;

    [SerializeField]
    private ParticleSystem _stoneExplodeEffectPrefab;

    [SerializeField]
    private tk2dSpriteAnimator _waterSplatterPrefab;

    [SerializeField]
    private GameObject _doubleCoinHudPrefab;

    [SerializeField]
    private ParticleSystem _goldenBellMantleExplodeEffectPrefab;

    /// <summary>
    /// Pool sizes are set in OnAwake: 50 for coin effects, 5 for dust and 1 for each of the others.
    /// </summary>
    private ObjectRecycler _dustsPool;
    private ObjectRecycler _waterSplatterPool;
    private ObjectRecycler _scoreEffectPool;
    private ObjectRecycler _stoneExplodeEffectPool;
	private ObjectRecycler _doubleCoinHudPool;
    private ObjectRecycler _goldenBellMantleExplodeEffectPool;

    public void EmitDustEffect(Vector3 position)
    {
        Play2DAnimEffect(_dustsPool, position);
    }

    public void EmitWatterSplatterEffect(Vector3 position)
    {
        Play2DAnimEffect(_waterSplatterPool, position);
    }

    public void EmiStoneDebris(Vector3 position)
    {
        GameObject debris = _stoneExplodeEffectPool.GetNextFree();
        debris.transform.position = position;
        // Emits a burst of 10 particles; the object is freed after 0.5 s whether or not the
        // particles have finished.
        debris.particleSystem.Emit(10);
        StartCoroutine(DelayedFreeGameObject(debris, 0.5f));
    }

    public void EmitGoldenBellMantleDebris(Vector3 position)
    {
        GameObject debris = _goldenBellMantleExplodeEffectPool.GetNextFree();
        debris.transform.position = position;
        debris.particleSystem.Emit(10);
        StartCoroutine(DelayedFreeGameObject(debris, 0.5f));
    }

    public void EmitCoinEffect(Vector3 position, float sizeMultiplier)
    {
        // Only this pool is fetched with the true argument and has its result null-checked; when
        // no object comes back, the effect is skipped.
        GameObject scoreEffect = _scoreEffectPool.GetNextFree(true);

        if (scoreEffect != null)
        {
            scoreEffect.transform.position = position;
            // Start size scales linearly: a sizeMultiplier of 0.4 gives 0.4 × 5 = 2.
            scoreEffect.particleSystem.startSize = sizeMultiplier * 5f;
            scoreEffect.particleSystem.Emit(5);
            StartCoroutine(DelayedFreeGameObject(scoreEffect, 0.5f));
        }
    }

	public void EmitDoubleCoinHud(Vector3 position)
	{
		var hudObject = _doubleCoinHudPool.GetNextFree();
			
        // it seems like transform.localPosition not working with the object pool, so I have to use the world position
        hudObject.transform.position = Vector3.zero; 
		// Starts at zero scale so the tween grows it from nothing.
		hudObject.transform.localScale = new Vector3(0, 0, 0);

		// Grows to scale 1.5 over 0.3 s with an elastic overshoot, then stays until it is freed at
		// 1.2 s.
		Go.to(hudObject.transform, 0.3f, new GoTweenConfig().scale(1.5f).setEaseType(GoEaseType.ElasticOut));

		StartCoroutine(DelayedFreeGameObject(hudObject, 1.2f));
	}

    protected override void OnAwake()
    {
        _dustsPool = new ObjectRecycler(_dustPrefab.gameObject, 5, this.gameObject);
        _waterSplatterPool = new ObjectRecycler(_waterSplatterPrefab.gameObject, 1, this.gameObject);
        _scoreEffectPool = new ObjectRecycler(_scoreEffectPrefab.gameObject, 50, this.gameObject);
        _stoneExplodeEffectPool = new ObjectRecycler(_stoneExplodeEffectPrefab.gameObject, 1, this.gameObject);
		_doubleCoinHudPool = new ObjectRecycler(_doubleCoinHudPrefab, 1, this.gameObject);
        _goldenBellMantleExplodeEffectPool = new ObjectRecycler(_goldenBellMantleExplodeEffectPrefab.gameObject, 1, this.gameObject);
    }

    private void Play2DAnimEffect(ObjectRecycler pool, Vector3 position)
    {
        GameObject animEffect = pool.GetNextFree();
        animEffect.transform.position = position;
        animEffect.GetComponent<tk2dSpriteAnimator>().Play();
        // Assigning, rather than adding, replaces the handler left from an earlier use of the same
        // pooled object, so handlers do not pile up on reuse.
        animEffect.GetComponent<tk2dSpriteAnimator>().AnimationCompleted =
            (animator, clip) =>
            {
                ObjectRecycler.FreeObject(animEffect);
            };
    }

    /// <summary>
    /// The coroutine runs on this component, so the delayed free depends on the component staying
    /// active until the wait ends.
    /// </summary>
    private IEnumerator DelayedFreeGameObject(GameObject gameobject, float timeInSeconds)
    {
        yield return new WaitForSeconds(timeInSeconds);
        ObjectRecycler.FreeObject(gameobject);
    }
}
