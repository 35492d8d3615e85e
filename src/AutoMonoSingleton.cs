/*
 * A singleton that makes itself on first use: a new persistent game object carrying T.
 */
using UnityEngine;

public abstract class AutoMonoSingleton<T> : MonoSingleton<T> where T : AutoMonoSingleton<T> {

	static T _created;

	public static new T Instance {
		get {
			if (_created == null) {
				_created = MonoSingleton<T>.Instance;
				if (_created == null && !IsQuiting) {
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					_created = go.AddComponent<T>();
				}
			}
			return _created;
		}
	}
}
