// Plain stand-in for the Unity 4 engine: renderers, materials, cameras, lights, audio and particles.
// They hold their values; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, and two calls with one name give two different
		/// instances; Unity returns null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public class AudioClip : Object { }

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		readonly Dictionary<string, object> props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			shader = source.shader;
			mainTexture = source.mainTexture;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.props) props[p.Key] = p.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { Vector4 v = GetVector("_MainTex_Offset"); return new Vector2(v.x, v.y); } set { SetVector("_MainTex_Offset", new Vector4(value.x, value.y, 0f, 0f)); } }

		public void SetColor(string property, Color value) { props[property] = value; }
		public Color GetColor(string property) { object v; return props.TryGetValue(property, out v) ? (Color)v : Color.white; }
		public void SetFloat(string property, float value) { props[property] = value; }
		public float GetFloat(string property) { object v; return props.TryGetValue(property, out v) ? (float)v : 0f; }
		public void SetVector(string property, Vector4 value) { props[property] = value; }
		public Vector4 GetVector(string property) { object v; return props.TryGetValue(property, out v) ? (Vector4)v : Vector4.zero; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		bool instanced;

		public Material sharedMaterial {
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
		}

		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }

		/// <summary>The first use makes this renderer's own copy of the shared material.</summary>
		public Material material {
			get {
				if (!instanced && sharedMaterial != null) {
					sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows = LightShadows.None;
	}

	/// <summary>Orthographic and perspective screen/world maths for a 1280x800 screen.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float depth;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			float halfH = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((v.x - 0.5f) * 2f * halfH * aspect, (v.y - 0.5f) * 2f * halfH, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		/// <summary>
		/// Play does nothing in this stub; in Unity it starts playing the clip.
		/// </summary>
		public void Play() { }
	}

	public class AudioListener : Behaviour { }

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public int particleCount { get; private set; }
		public bool isPlaying { get; private set; }

		public void Emit(int count) { particleCount += count; }
		public void Play() { isPlaying = true; }
		public void Clear() { particleCount = 0; }
	}
}
