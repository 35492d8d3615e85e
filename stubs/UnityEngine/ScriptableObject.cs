// Stand-in for Unity's ScriptableObject and TextAsset: OnEnable runs when one is created or loaded.
using System;
using System.Text;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			instance.name = string.Empty;
			Messages.Send(instance, "Awake", null);
			Messages.Send(instance, "OnEnable", null);
			return instance;
		}

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class TextAsset : Object {
		private readonly byte[] _bytes;

		internal TextAsset(byte[] bytes) { _bytes = bytes; }

		public string text { get { return Encoding.UTF8.GetString(_bytes); } }
		public byte[] bytes { get { return _bytes; } }
	}
}
