// Plain stand-in for the Unity 4 engine: renderers, materials, cameras, lights, audio and particles.
// They hold their values; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public class AudioClip : Object
	{
		public float length = 1f;
	}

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
		public bool HasProperty(string property) { return props.ContainsKey(property); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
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

		public Material[] materials {
			get { for (int i = 0; i < shared.Length; i++) if (!instanced && shared[i] != null) shared[i] = new Material(shared[i]); instanced = true; return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); instanced = true; }
		}

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public enum LightShadows { None, Hard, Soft }
	public enum LightType { Spot, Directional, Point, Area }

	public class Light : Behaviour
	{
		public LightShadows shadows = LightShadows.None;
		public LightType type = LightType.Directional;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>Orthographic and perspective screen/world maths for a 1280x800 screen.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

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

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float halfH = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(local.x / (2f * halfH * aspect) + 0.5f, local.y / (2f * halfH) + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		float playStart = -1f;

		public bool isPlaying { get { return playStart >= 0f && (loop || clip == null || Time.time - playStart < clip.length / Mathf.Max(0.01f, pitch)); } }
		public void Play() { playStart = Time.time; }
		public void Stop() { playStart = -1f; }
		public void Pause() { playStart = -1f; }
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { playStart = Time.time; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float startSpeed = 1f;
		public float emissionRate = 10f;
		public bool loop = true;
		public int particleCount { get; private set; }
		public bool isPlaying { get; private set; }

		public void Emit(int count) { particleCount += count; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
	}
}
