// Stand-in for Unity's renderers, materials, textures, TextMesh and Gizmos: state only, nothing is drawn; a renderer's bounds are those of a unit mesh placed by its transform.
using System.Collections.Generic;

namespace UnityEngine {
	public class Renderer : Component {
		[SerializeField] private bool _enabled = true;
		[SerializeField] private Material[] _materials = new Material[0];
		// the copies made for this renderer alone, as Unity makes when material or materials is read
		private readonly List<Material> _instances = new List<Material>();

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		public Material material {
			get {
				return _materials.Length == 0 ? null : Instance(0);
			}
			set {
				if (_materials.Length == 0) {
					_materials = new Material[1];
				}
				_materials[0] = value;
			}
		}

		public Material[] materials {
			get {
				Material[] result = new Material[_materials.Length];
				for (int i = 0; i < result.Length; i++) {
					result[i] = Instance(i);
				}
				return result;
			}
		}

		public Bounds bounds { get { return Collider.WorldBounds(transform, Vector3.zero, Vector3.one); } }

		private Material Instance(int index) {
			Material shared = _materials[index];
			if (shared == null || _instances.Contains(shared)) {
				return shared;
			}
			Material copy = new Material(shared);
			copy.name = shared.name + " (Instance)";
			_materials[index] = copy;
			_instances.Add(copy);
			return copy;
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class Material : Object {
		[SerializeField] private Color _color = Color.white;
		[SerializeField] private List<string> _textureNames = new List<string>();
		[SerializeField] private List<Texture> _textures = new List<Texture>();

		private Material() { }

		public Material(Material source) {
			_color = source._color;
			_textureNames = new List<string>(source._textureNames);
			_textures = new List<Texture>(source._textures);
			name = source.name;
		}

		public Color color { get { return _color; } set { _color = value; } }

		public void SetTexture(string propertyName, Texture texture) {
			int index = _textureNames.IndexOf(propertyName);
			if (index < 0) {
				_textureNames.Add(propertyName);
				_textures.Add(texture);
			} else {
				_textures[index] = texture;
			}
		}
	}

	public class Texture : Object {
		internal Texture() { }
	}

	// no pixels are kept
	public class Texture2D : Texture {
		private Texture2D() { }

		public Texture2D(int width, int height) { }
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component {
		[SerializeField] private string _text = "Hello World";
		[SerializeField] private Color _color = Color.white;

		public string text { get { return _text; } set { _text = value; } }
		public Color color { get { return _color; } set { _color = value; } }
	}

	// the editor's scene drawing: nothing is drawn
	public static class Gizmos {
		public static Color color { get; set; } = Color.white;

		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
