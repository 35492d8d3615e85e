/*
 * A scene singleton that owns the UI source, the background-music source and a set of registered
 * 3D sources, and mutes or unmutes them from the music and sound-effect settings. OnAwake builds
 * the 3D set and applies the current settings. The music toggles mute the background track
 * together with every registered 3D source. The sound-effect toggles mute the UI source and the
 * tk2d UI audio.
 */
using UnityEngine;
using System.Collections.Generic;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

public class AudioManager : MonoSingleton<AudioManager> {
    [SerializeField] private AudioSource _uiAudioSource;
    [SerializeField] private AudioSource _bgmAudioSource;
    /// <summary>
    /// Created in OnAwake, so Add3DAudioSource and the music toggles need OnAwake to have run.
    /// Destroyed sources left in the set are skipped by null checks rather than removed.
    /// </summary>
    private HashSet<AudioSource> _3dAudios;

    private void Start() {
        Settings.IsMusicEnabled = CmBillingAndroid.Instance.IsMusicEnabled();
        Settings.IsSoundEffectEnabled = CmBillingAndroid.Instance.IsMusicEnabled();
    }

    public void Add3DAudioSource(AudioSource audiosource) {
        // A new source starts muted according to the sound-effect setting, but later music toggles
        // set its mute state.
        audiosource.mute = !Settings.IsSoundEffectEnabled;
        _3dAudios.Add(audiosource);
    }

    public void Remove3DAudioSource(AudioSource audiosource) {
        _3dAudios.Remove(audiosource);
    }

    public void PlayUIAudio(AudioClip clip, float pitch = 1f) {
        _uiAudioSource.pitch = pitch;
        _uiAudioSource.PlayClip(clip);
    }

    public void PlayBgm(AudioClip clip, float startingTime = 0) {
        // AudioSource.time is the play position in seconds, so a startingTime of 12 starts the
        // looped track twelve seconds in.
        _bgmAudioSource.time = startingTime;
        _bgmAudioSource.PlayClip(clip, true);
    }

    public void StopAll() {
        _bgmAudioSource.Stop();
        _uiAudioSource.Stop();
    }
    
    public void EnableSoundEffects() {
        if (_uiAudioSource != null) {
            _uiAudioSource.mute = false;
        }
        tk2dUIAudioManager.Instance.audio.mute = false;
    }
    
    public void DisableSoundEffects() {
        _uiAudioSource.mute = true;
        tk2dUIAudioManager.Instance.audio.mute = true;
    }
    
    public void TryEnableMusic(bool needToRestart) {
        if (Settings.IsMusicEnabled) {
            EnableMusic(needToRestart);
        }
    }
    
    public void EnableMusic(bool needToRestart) {
        if (_bgmAudioSource != null) {
            var clip = _bgmAudioSource.clip;
            // The track restarts from the beginning only when a restart is requested, the source
            // is muted and a clip is assigned; otherwise unmuting resumes wherever it is.
            if (needToRestart && _bgmAudioSource.mute && clip != null) {
                _bgmAudioSource.Stop();
                _bgmAudioSource.PlayClip(clip, true);
            }
            _bgmAudioSource.mute = false;
            foreach(AudioSource audiosource in _3dAudios) {
                if (audiosource != null) {
                    audiosource.mute = false;
                }
            }
        }
    }
    
    public void DisableMusic() {
        _bgmAudioSource.mute = true;
        foreach (AudioSource audiosource in _3dAudios) {
            if (audiosource != null) {
                audiosource.mute = true;
            }
        }
    }
    
    protected override void OnAwake() {
        // The set must exist before the toggles below iterate it.
        _3dAudios = new HashSet<AudioSource>();
        if (Settings.IsMusicEnabled) {
            EnableMusic(true);
        } else {
            DisableMusic();
        }
        
        if (Settings.IsSoundEffectEnabled) {
            EnableSoundEffects();
        } else {
            DisableSoundEffects();
        }
    }
}
