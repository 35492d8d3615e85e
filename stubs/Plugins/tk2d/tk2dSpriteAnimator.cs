// Stand-in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dSpriteAnimation, clips and frames): plays a clip's frames on the sprite at the clip's rate and reports a finished one-shot clip; where there is no clip, a blank one that does not loop ends after 1 s in game time.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	[SerializeField] private tk2dSpriteAnimation _library;
	[SerializeField] private int _defaultClipId = 0;
	[SerializeField] private bool _playAutomatically = false;

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	// played where there is no clip: no frames shown, over after its length
	private static readonly tk2dSpriteAnimationClip Blank = new tk2dSpriteAnimationClip { name = string.Empty, fps = 1f, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once };

	private tk2dSpriteAnimationClip _currentClip;
	private float _clipTime;
	private int _frame = -1;
	private bool _playing;

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return _currentClip; }
	}

	public tk2dBaseSprite Sprite
	{
		get { return GetComponent<tk2dBaseSprite>(); }
	}

	private tk2dSpriteAnimationClip DefaultClip
	{
		get
		{
			if (_library == null || _defaultClipId < 0 || _defaultClipId >= _library.clips.Length)
			{
				return null;
			}
			return _library.clips[_defaultClipId];
		}
	}

	void Start()
	{
		if (_playAutomatically)
		{
			Play();
		}
	}

	public void Play()
	{
		Play(_currentClip ?? DefaultClip, 0f);
	}

	public void Play(string name)
	{
		// An unknown name or a missing library plays the blank clip here, so AnimationCompleted
		// still fires after 1 s; 2D Toolkit logs an error and plays nothing.
		Play(_library == null ? null : _library.GetClipByName(name), 0f);
	}

	public void PlayFrom(float clipStartTime)
	{
		Play(_currentClip ?? DefaultClip, clipStartTime);
	}

	private void Play(tk2dSpriteAnimationClip clip, float startTime)
	{
		_currentClip = clip == null || clip.frames.Length == 0 ? Blank : clip;
		_clipTime = startTime;
		_frame = -1;
		_playing = true;
		UpdateAnimation(0f);
	}

	public void Stop()
	{
		_playing = false;
	}

	public bool IsPlaying(string name)
	{
		return _playing && _currentClip != null && _currentClip.name == name;
	}

	public bool IsPlaying(tk2dSpriteAnimationClip clip)
	{
		return _playing && clip != null && _currentClip == clip;
	}

	public void UpdateAnimation(float deltaTime)
	{
		if (!_playing)
		{
			return;
		}
		_clipTime += deltaTime;
		int count = Mathf.Max(_currentClip.frames.Length, 1);
		int frame = Mathf.FloorToInt(_clipTime * _currentClip.fps);
		bool finished = false;
		if (_currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
		{
			frame %= count;
		}
		else if (frame >= count)
		{
			frame = count - 1;
			finished = true;
		}
		if (frame != _frame)
		{
			_frame = frame;
			tk2dBaseSprite sprite = Sprite;
			if (sprite != null && _currentClip != Blank)
			{
				tk2dSpriteAnimationFrame f = _currentClip.frames[frame];
				sprite.SetSprite(f.spriteCollection ?? sprite.Collection, f.spriteId);
			}
		}
		if (finished)
		{
			_playing = false;
			if (AnimationCompleted != null)
			{
				AnimationCompleted(this, _currentClip);
			}
		}
	}

	public virtual void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		foreach (tk2dSpriteAnimationClip clip in clips)
		{
			if (clip != null && clip.name == name)
			{
				return clip;
			}
		}
		return null;
	}
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	/// <summary>
	/// Only Loop and Once exist in this stub; 2D Toolkit's clips have more wrap modes, such as
	/// PingPong and Single.
	/// </summary>
	public enum WrapMode
	{
		Loop,
		Once
	}

	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}

// the older sprite with its own animation; here it plays through the animator beside it
[RequireComponent(typeof(tk2dSpriteAnimator))]
public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return GetComponent<tk2dSpriteAnimator>().CurrentClip; }
	}

	public void Play()
	{
		GetComponent<tk2dSpriteAnimator>().Play();
	}

	public bool IsPlaying(tk2dSpriteAnimationClip clip)
	{
		return GetComponent<tk2dSpriteAnimator>().IsPlaying(clip);
	}
}
