// Stand-in for GoKit's tweens: AbstractGoTween, GoTween (properties of one target from their values at start to the end values, eased, repeated or ping-ponged), GoTweenChain (one after another) and GoTweenFlow (each from its start time).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractGoTween
{
	private Action<AbstractGoTween> _onComplete;

	public float totalElapsedTime { get; protected set; }

	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
	{
		_onComplete = onComplete;
	}

	public void play()
	{
		Go.AddTween(this);
	}

	// moves the tween on by deltaTime; true once it has finished
	internal abstract bool Advance(float deltaTime);

	internal abstract bool HasTarget(object target);

	internal abstract bool HasDestroyedTarget();

	internal void Finish()
	{
		if (_onComplete != null)
		{
			_onComplete(this);
		}
	}
}

public class GoTween : AbstractGoTween
{
	private readonly object _target;
	private readonly float _duration;
	private readonly GoTweenConfig _config;
	private bool _started;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		_target = target;
		_duration = duration;
		_config = config;
		if (config.OnCompleteHandler != null)
		{
			setOnCompleteHandler(config.OnCompleteHandler);
		}
	}

	internal override bool Advance(float deltaTime)
	{
		if (!_started)
		{
			_started = true;
			foreach (GoTweenProperty property in _config.Properties)
			{
				property.Prepare(_target);
			}
		}
		totalElapsedTime += deltaTime;
		int iterations = _config.Iterations;
		int iteration = _duration > 0f ? (int)(totalElapsedTime / _duration) : int.MaxValue;
		bool done = iterations >= 0 && iteration >= iterations;
		float time;
		if (done)
		{
			iteration = Math.Max(iterations, 1) - 1;
			time = 1f;
		}
		else
		{
			time = (totalElapsedTime - iteration * _duration) / _duration;
		}
		if (_config.LoopType == GoLoopType.PingPong && iteration % 2 == 1)
		{
			time = 1f - time;
		}
		float eased = GoEasing.Ease(_config.EaseType, time);
		foreach (GoTweenProperty property in _config.Properties)
		{
			property.Apply(_target, eased, time);
		}
		return done;
	}

	internal override bool HasTarget(object target)
	{
		return ReferenceEquals(_target, target);
	}

	internal override bool HasDestroyedTarget()
	{
		UnityEngine.Object obj = _target as UnityEngine.Object;
		return (object)obj != null && obj == null;
	}
}

public class GoTweenChain : AbstractGoTween
{
	private readonly List<AbstractGoTween> _items = new List<AbstractGoTween>();
	private int _current;

	public GoTweenChain append(AbstractGoTween tween)
	{
		_items.Add(tween);
		return this;
	}

	internal override bool Advance(float deltaTime)
	{
		totalElapsedTime += deltaTime;
		// Only the current item gets this frame's deltaTime. Time past that item's end is not
		// handed on, so the next item starts on the next frame. In GoKit, a chain places its items
		// end to end in time, so leftover time carries over.
		if (_current < _items.Count && _items[_current].Advance(deltaTime))
		{
			_current++;
			_items[_current - 1].Finish();
		}
		return _current >= _items.Count;
	}

	internal override bool HasTarget(object target)
	{
		return _items.Exists(item => item.HasTarget(target));
	}

	internal override bool HasDestroyedTarget()
	{
		return _items.Exists(item => item.HasDestroyedTarget());
	}
}

public class GoTweenFlow : AbstractGoTween
{
	private readonly List<float> _startTimes = new List<float>();
	private readonly List<AbstractGoTween> _items = new List<AbstractGoTween>();
	private readonly List<bool> _done = new List<bool>();

	public GoTweenFlow insert(float startTime, AbstractGoTween tween)
	{
		_startTimes.Add(startTime);
		_items.Add(tween);
		_done.Add(false);
		return this;
	}

	internal override bool Advance(float deltaTime)
	{
		totalElapsedTime += deltaTime;
		bool allDone = true;
		for (int i = 0; i < _items.Count; i++)
		{
			if (_done[i])
			{
				continue;
			}
			if (totalElapsedTime >= _startTimes[i])
			{
				if (_items[i].Advance(Math.Min(deltaTime, totalElapsedTime - _startTimes[i])))
				{
					_done[i] = true;
					_items[i].Finish();
					continue;
				}
			}
			allDone = false;
		}
		return allDone;
	}

	internal override bool HasTarget(object target)
	{
		return _items.Exists(item => item.HasTarget(target));
	}

	internal override bool HasDestroyedTarget()
	{
		return _items.Exists(item => item.HasDestroyedTarget());
	}
}
