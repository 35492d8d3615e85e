/*
 * Plays the player's sounds through separate sources per channel: voice, action, footstep, item,
 * vehicle and coin magnet. Sounds on different channels overlap, while a new clip on one channel
 * replaces that channel's clip. Pickups instead draw a source from a recycler of 20 and return it
 * when the clip ends, so many can overlap. Enable and OnEnable set every channel's mute from the
 * sound-effect setting and cache that setting for pickups, and Disable mutes them all.
 * UpdateCharacter sets the pitch used by voice clips.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.Utils.Animation;
using Garlalor.WarriorMonk;

public class PlayerAudios : MonoBehaviour, IView {
	[SerializeField] private AudioClip	    _footstepOnLand;
	[SerializeField] private AudioClip	    _footstepOnWater;
	[SerializeField] private AudioClip	    _jump;
	[SerializeField] private AudioClip[]	_jumpHaGroup;
    [SerializeField] private AudioClip	    _glide;
	[SerializeField] private AudioClip	    _hi;
	[SerializeField] private AudioClip	    _hehe;
	[SerializeField] private AudioClip	    _hurt;
	[SerializeField] private AudioClip	    _hurtAh;
	[SerializeField] private AudioClip	    _hurtAyo;
	[SerializeField] private AudioClip	    _hurtAhDead;
	[SerializeField] private AudioClip	    _hurtAhDeadInAir;
	[SerializeField] private AudioClip	    _drownedDead;
	[SerializeField] private AudioClip	    _drownedAyo;
	[SerializeField] private AudioClip	    _knockback;
	[SerializeField] private AudioClip	    _drum;
	[SerializeField] private AudioClip	    _frog;
	[SerializeField] private AudioClip	    _kylin;
	[SerializeField] private AudioClip	    _rocketStart;
	[SerializeField] private AudioClip	    _rocketLoop;
	[SerializeField] private AudioClip	    _lotus;
	[SerializeField] private AudioClip	    _rulai;
	[SerializeField] private AudioClip	    _rulaiLoop;
	[SerializeField] private AudioClip	    _shuishangpiao;
	[SerializeField] private AudioClip	    _vehicleLaunch;
	[SerializeField] private AudioClip	    _absorbCoin;
	[SerializeField] private AudioClip	    _pickupItem;
	[SerializeField] private AudioClip	    _pickupCoinMagnet;
	[SerializeField] private AudioClip	    _pickupGoldenleaf;
	[SerializeField] private AudioSource 	_voiceAudio;
	[SerializeField] private AudioSource	_actionAudio;
    [SerializeField] private AudioSource	_footstepAudio;
    [SerializeField] private AudioSource	_itemAudio;
	[SerializeField] private AudioSource	_vehicleAudio;
	[SerializeField] private AudioSource	_coinMagnetAudio;
	[SerializeField] private AudioSource	_audioSourcePrefab;

	/* Private members */
	private ObjectRecycler      _pickupAudiosPool;
    private AudioClip		    _currentFootstepClip;
    private Job				    _rocketAudioJob;
	/// <summary>
	/// A pitch of zero or less makes PlayJump and PlayHurt skip voice lines and use the action
	/// sound instead.
	/// </summary>
	private float			    _voicePitch = 0.8f;
	/// <summary>
	/// Read by PlayPickup, because pooled pickup sources aren't covered by the channel mutes.
	/// </summary>
	private bool                _isSfxEnabled;

    /* Accessors */
    public AudioClip FootstepOnLand { get { return _footstepOnLand; } }
    public AudioClip FootstepOnWater { get { return _footstepOnWater; } }

	public void UpdateCharacter(Character avatar) {
        _voicePitch = avatar.VoicePitch;
    }

	public void StopAllAudios() {
		StopFootstepAudio();
		StopItemAudio();
		StopPickupAudios();
		StopVehicleAudio();
	}

	public void StopFootstepAudio() {
		_footstepAudio.Stop();
	}

	public void StopItemAudio() {
		_itemAudio.Stop();
	}

	public void StopPickupAudios() {
		_pickupAudiosPool.FreeAllObjects();
	}

	public void StopVehicleAudio() {
		// Killing the job ends the start-clip coroutine before it can switch to the loop.
		if ( _rocketAudioJob != null) {
			_rocketAudioJob.Kill();
		}
		_vehicleAudio.Stop();
	}

	public void PlayFootstep(AudioClip footstepClip, float pitch) {
		// Restarts only when the loop has stopped, the clip changed or the pitch changed, so
		// calling this every frame keeps one loop running.
		if(     !_footstepAudio.isPlaying ||
				_currentFootstepClip != footstepClip ||
				pitch != _footstepAudio.pitch) {
			_footstepAudio.pitch = pitch;
			_footstepAudio.PlayClip(footstepClip, true);
			_currentFootstepClip = footstepClip;
		}
	}

	public void PlayHi() {
		PlayVoiceAudio(_hi);
	}

	public void PlayHehe() {
		PlayVoiceAudio(_hehe);
	}

	public void PlayJump() {
		StopFootstepAudio();
		// Random.Range(0, 100) yields 0 to 99, and 34 of those are divisible by 3, so a voice line
		// has a 34% chance when no voice is already playing.
		int rand = Random.Range(0, 100) % 3;
		if(rand == 0 && _voicePitch>0 && !IsPlayingVoice()) {
			// The integer Range upper bound is exclusive, so every index in the group can be
			// picked and none falls outside it.
			PlayVoiceAudio(_jumpHaGroup[Random.Range(0, _jumpHaGroup.Length)]);
		} else {
			PlayActionAudio(_jump);
		}
	}

	public void PlayAction() {
		PlayActionAudio(_jump);
	}

	public void PlayHurt() {
		if(_voicePitch > 0 && !IsPlayingVoice()) {
			// The values 0 to 99 modulo 4 give 25 of each remainder, so each of the four outcomes
			// has a 25% chance.
			int rand = Random.Range(0, 100) % 4;
			switch(rand) {
				case 0:
					PlayActionAudio(_hurt);
					break;
				case 1:
					PlayVoiceAudio(_hurtAh);
					break;
				case 2:
					PlayVoiceAudio(_hurtAyo);
					break;
				default:
					PlayVoiceAudio(_hurtAhDead);
					break;
			}
		} else {
			PlayActionAudio(_hurt);
		}
	}

	public void PlayHurtDead() {
		PlayVoiceAudio(_hurtAhDead);
	}

	public void PlayDeadInAir() {
		PlayVoiceAudio(_hurtAhDeadInAir, _voicePitch);
	}

	public void PlayDrowned() {
		// The voice and the drowning sound use different sources, so both play together.
		PlayVoiceAudio(_drownedAyo);
		_itemAudio.PlayClip(_drownedDead);
	}

	public void PlayGlide() {
		StopFootstepAudio();
		PlayActionAudio(_glide);
	}

	public void PlayKnockback() {
		PlayActionAudio(_knockback);
	}
	
	public void PlayAbsorbCoin() {
		// Skipped while a clip is playing, so repeated absorb calls don't keep restarting it.
		if(!_coinMagnetAudio.isPlaying) {
			_coinMagnetAudio.PlayClip(_absorbCoin);
		}
	}

	public void PlayCoinPickup(AudioClip coinPickupAudioClip) {
		PlayPickup(coinPickupAudioClip, true);
	}
	
	public void PlayItemPickup() {
		PlayPickup(_pickupItem);
	}
	
	public void PlayGoldenleafPickup() {
		PlayPickup(_pickupGoldenleaf);
	}

	public void PlayPickupCoinMagnet() {
		PlayPickup(_pickupCoinMagnet);
	}
	
	public void PlayRocket() {
		StopFootstepAudio();
		// The start clip plays first, and its completion callback switches the vehicle source to
		// the looping clip; the job is kept so StopVehicleAudio can kill it.
		_rocketAudioJob = Job.Make(_vehicleAudio.PlayClip(_rocketStart, () => {
                _vehicleAudio.PlayClip(_rocketLoop, true);
            }));
	}

	public void PlayDrum() {
		_itemAudio.PlayClip(_drum);
	}

	public void PlayKylin() {
		_vehicleAudio.PlayClip(_kylin);
	}

	public void PlayFrog() {
		_itemAudio.PlayClip(_frog);
	}
	
	public void PlayNpcAudio(AudioClip _npcAudioClip) {
		_itemAudio.PlayClip(_npcAudioClip);
	}

	public void PlayVehicleLaunch() {
		_vehicleAudio.PlayClip(_vehicleLaunch);
	}
	
	public void PlayLotus() {
		StopFootstepAudio();
		_itemAudio.PlayClip(_lotus, true);
	}
	
	public void PlayRulai() {
		StopFootstepAudio();
		PlayVoiceAudio(_rulai);
		_vehicleAudio.PlayClip(_rulaiLoop, true);
	}
	
	public void PlayShuishangpiao() {
		// Raises the pitch slightly above the character voice; for example, 0.8 becomes 0.9.
		PlayVoiceAudio(_shuishangpiao, _voicePitch + 0.1f);
	}

	public void Enable() {
		TryEnableAudios();
	}

	public void Disable() {
		DisableAudios();
	}

    private void Awake() {
        // The recycler is built with 20 copies from the prefab's GameObject.
        _pickupAudiosPool = new ObjectRecycler(_audioSourcePrefab.gameObject, 20, gameObject);
    }

	private void OnEnable() {
		TryEnableAudios();
	}

	private void TryEnableAudios() {
		_isSfxEnabled = Settings.IsSoundEffectEnabled;
		if (_actionAudio != null) {
			_voiceAudio.mute = !_isSfxEnabled;
			_actionAudio.mute = !_isSfxEnabled;
			_footstepAudio.mute = !_isSfxEnabled;
			_itemAudio.mute = !_isSfxEnabled;
			_vehicleAudio.mute = !_isSfxEnabled;
			_coinMagnetAudio.mute = !_isSfxEnabled;
		}
	}

	private void DisableAudios() {
		// Clearing the cached flag stops PlayPickup from taking new pooled sources.
		_isSfxEnabled = false;
		_voiceAudio.mute = true;
		_actionAudio.mute = true;
		_footstepAudio.mute = true;
		_itemAudio.mute = true;
		_vehicleAudio.mute = true;
		_coinMagnetAudio.mute = true;
	}
	
	private void PlayActionAudio(AudioClip clip) {		
		_actionAudio.pitch = 1.0f;
		_actionAudio.PlayClip(clip);
	}

	private void PlayVoiceAudio(AudioClip clip) {		
		_voiceAudio.pitch = _voicePitch;
		_voiceAudio.PlayClip(clip);
	}
	
	private void PlayVoiceAudio(AudioClip clip, float customVoicePitch) {
		_voiceAudio.pitch = customVoicePitch;
		_voiceAudio.PlayClip(clip);
	}

	private bool IsPlayingVoice() {
		return _voiceAudio.isPlaying;
	}

	private void PlayPickup(AudioClip clip, bool needRandomPitch = false) {
        if (_isSfxEnabled) {
            // A null result means no free source is available, and that pickup plays nothing.
            GameObject audioSourceGO = _pickupAudiosPool.GetNextFree(true);
            if (audioSourceGO != null) {
                AudioSource audioSource = audioSourceGO.audio;
                // Pooled sources keep their last pitch, so each use resets it to 1.
                audioSource.pitch = 1;
                if (needRandomPitch) {
                    float rand = Random.Range(0, 1.0f);
                    // About one coin pickup in ten gets a random pitch between 1 and 2.
                    if (rand > 0.9f) {
                        audioSource.pitch = Random.Range(1.0f, 2.0f);
                    }
                }
                StartCoroutine(audioSource.PlayClip(clip, () => {
                    // The source returns to the pool when its clip finishes.
                    ObjectRecycler.FreeObject(audioSourceGO);
                }));
            }
        }
	}
}
