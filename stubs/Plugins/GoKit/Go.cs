// Stand-in for GoKit's Go: the running tweens, advanced every frame by Time.deltaTime from a hidden updater object made on first use and kept across scenes.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	private static readonly List<AbstractGoTween> _tweens = new List<AbstractGoTween>();
	private static GoUpdater _updater;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		tween.play();
		return tween;
	}

	public static void removeTween(AbstractGoTween tween)
	{
		_tweens.Remove(tween);
	}

	public static void killAllTweensWithTarget(object target)
	{
		_tweens.RemoveAll(tween => tween.HasTarget(target));
	}

	internal static void AddTween(AbstractGoTween tween)
	{
		if (_updater == null)
		{
			_tweens.Clear();
			GameObject go = new GameObject("GoKit");
			Object.DontDestroyOnLoad(go);
			_updater = go.AddComponent<GoUpdater>();
		}
		if (!_tweens.Contains(tween))
		{
			_tweens.Add(tween);
		}
	}

	internal static void Update(float deltaTime)
	{
		foreach (AbstractGoTween tween in _tweens.ToArray())
		{
			if (!_tweens.Contains(tween))
			{
				continue;
			}
			if (tween.HasDestroyedTarget())
			{
				_tweens.Remove(tween);
			}
			else if (tween.Advance(deltaTime))
			{
				_tweens.Remove(tween);
				tween.Finish();
			}
		}
	}

	internal static void Clear()
	{
		_tweens.Clear();
	}
}

internal sealed class GoUpdater : MonoBehaviour
{
	/// <summary>
	/// Every tween moves on here, in Update, by Time.deltaTime; GoKit can also update tweens in
	/// LateUpdate, in FixedUpdate or independent of the time scale.
	/// </summary>
	void Update()
	{
		Go.Update(Time.deltaTime);
	}

	void OnDestroy()
	{
		Go.Clear();
	}
}
