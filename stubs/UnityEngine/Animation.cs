// Stand-in for Unity's Animation, Animator and particle components: state only, nothing moves (there are no clips: a legacy Animation has a state for any name asked, a blank clip that does not loop and ends after its length in game time).
using System.Collections.Generic;

namespace UnityEngine {
	public enum PlayMode {
		StopSameLayer = 0,
		StopAll = 4
	}

	public class AnimationState {
		internal AnimationState(string name) { this.name = name; }

		internal string name { get; private set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		// a blank clip, one second long
		public float length { get { return 1f; } }
	}

	public class Animation : Behaviour {
		private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		private string _playing;
		private float _playedAt;

		public AnimationState this[string name] {
			get {
				AnimationState state;
				if (!_states.TryGetValue(name, out state)) {
					state = new AnimationState(name);
					_states[name] = state;
				}
				return state;
			}
		}

		public bool IsPlaying(string name) { return _playing == name && Time.time < _playedAt + this[name].length; }

		// the default clip, which has no name here
		public bool Play() { return Play(string.Empty); }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode) {
			_playing = this[animation].name;
			_playedAt = Time.time;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public void Rewind() {
			foreach (AnimationState state in _states.Values) {
				state.time = 0f;
			}
		}

		public void Rewind(string name) { this[name].time = 0f; }

		// no clips: sampling poses nothing
		public void Sample() { }
	}

	public class Animator : Behaviour {
		private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, int> _integers = new Dictionary<string, int>();

		public void SetBool(string name, bool value) { _bools[name] = value; }

		public bool GetBool(string name) {
			bool value;
			return _bools.TryGetValue(name, out value) && value;
		}

		public void SetInteger(string name, int value) { _integers[name] = value; }
	}

	public class ParticleSystem : Component {
		[SerializeField] private float _startSize = 1f;
		private bool _isPlaying;

		public float startSize { get { return _startSize; } set { _startSize = value; } }
		public bool isPlaying { get { return _isPlaying; } }

		public void Play() { _isPlaying = true; }
		public void Stop() { _isPlaying = false; }
		public void Clear() { }
		public void Emit(int count) { }
	}

	// the legacy particle component: only its type is used
	public class ParticleEmitter : Component {
	}
}
