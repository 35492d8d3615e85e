// Stand-in for GoKit's ease, loop and shake types, with the ease curves (fraction of time in, fraction of the change out).
using System;

/// <summary>
/// Only these seven ease types exist in this stub; GoKit's GoEaseType has many more, such as the
/// InOut variants.
/// </summary>
public enum GoEaseType
{
	Linear,
	SineIn,
	SineOut,
	QuartIn,
	ElasticOut,
	BounceIn,
	BounceOut
}

public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}

public enum GoShakeType
{
	Position
}

internal static class GoEasing
{
	internal static float Ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.SineIn: return 1f - (float)Math.Cos(t * Math.PI / 2.0);
			case GoEaseType.SineOut: return (float)Math.Sin(t * Math.PI / 2.0);
			case GoEaseType.QuartIn: return t * t * t * t;
			case GoEaseType.ElasticOut: return ElasticOut(t);
			case GoEaseType.BounceIn: return 1f - BounceOut(1f - t);
			case GoEaseType.BounceOut: return BounceOut(t);
			default: return t;
		}
	}

	private static float ElasticOut(float t)
	{
		if (t <= 0f || t >= 1f)
		{
			return t <= 0f ? 0f : 1f;
		}
		const double period = 0.3;
		return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t - period / 4.0) * (2.0 * Math.PI) / period) + 1.0);
	}

	private static float BounceOut(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
