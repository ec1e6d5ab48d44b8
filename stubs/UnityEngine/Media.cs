// Stand-in for the Unity engine's media and scene components: textures, audio, animation, cameras, renderers, terrain (not the real engine; nothing is drawn or heard).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] m_image;
		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void Apply() { }

		// Keeps the image bytes and reads the size from a PNG header (pixels are not decoded).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			m_image = (byte[])data.Clone();
			if (data[0] == 0x89 && data[1] == (byte)'P')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		// The loaded image, else a blank (transparent) PNG of the texture's size.
		public byte[] EncodeToPNG()
		{
			if (m_image != null) return (byte[])m_image.Clone();
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(new byte[(width * 4 + 1) * height], 0, (width * 4 + 1) * height);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			Be(ihdr, 0, width); Be(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Be(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] td = new byte[8 + data.Length];
			Be(td, 0, data.Length);
			for (int i = 0; i < 4; i++) td[4 + i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, td, 8, data.Length);
			s.Write(td, 0, td.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < td.Length; i++) { crc ^= td[i]; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1; }
			byte[] c = new byte[4]; Be(c, 0, (int)~crc); s.Write(c, 0, 4);
		}
	}

	public class Shader : Object
	{
		public static int globalMaximumLOD = int.MaxValue;
		public int maximumLOD = int.MaxValue;
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Shader shader;
		internal Material() : this(Shader.Find("Diffuse")) { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; m_props = new Dictionary<string, object>(source.m_props); name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		T Get<T>(string n, T def) { object v; return m_props.TryGetValue(n, out v) && v is T t ? t : def; }
		public bool HasProperty(string n) { return true; }
		public void SetColor(string n, Color c) { m_props[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float f) { m_props[n] = f; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetTexture(string n, Texture t) { m_props[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
	}

	public class Renderer : Component
	{
		public bool enabled = true, castShadows = true, receiveShadows = true;
		public Material sharedMaterial;
		public Material material
		{
			get { if (sharedMaterial == null) sharedMaterial = new Material(Shader.Find("Diffuse")); return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

		/// <summary>The enabled camera tagged MainCamera, else the first enabled one.</summary>
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				foreach (Camera c in all) if (c.CompareTag("MainCamera")) return c;
				return all.Length > 0 ? all[0] : null;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> r = new List<Camera>();
				foreach (Object o in EngineHost.FindAll(typeof(Camera))) if (((Camera)o).enabled) r.Add((Camera)o);
				return r.ToArray();
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Screen points: pixels from the lower left, z the distance along the view.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hy = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * l.z;
			if (Mathf.Abs(hy) < 1e-6f) hy = 1e-6f;
			return new Vector3((0.5f + l.x / (hy * aspect) * 0.5f) * Screen.width, (0.5f + l.y / hy * 0.5f) * Screen.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float hy = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
			Vector3 l = new Vector3((p.x / Screen.width - 0.5f) * 2f * hy * aspect, (p.y / Screen.height - 0.5f) * 2f * hy, p.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 a = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), b = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1f));
			return new Ray(a, b - a);
		}
	}

	public class AudioClip : Object
	{
		/// <summary>Blank clips here last one second.</summary>
		public float length { get; internal set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool mute, loop, playOnAwake = true;
		float m_start = -1f, m_pausedAt = -1f;
		public float time { get { return m_start < 0f ? 0f : (m_pausedAt >= 0f ? m_pausedAt : Time.time) - m_start; } }
		// Playing from Play until the clip's length has passed (at its pitch), or Stop, when not looping.
		public bool isPlaying
		{
			get
			{
				if (m_start < 0f || m_pausedAt >= 0f || clip == null) return false;
				return loop || Time.time - m_start < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
			}
		}
		internal override void OnEngineEnable() { if (playOnAwake && clip != null) Play(); }
		internal override void OnEngineDisable() { Stop(); }
		public void Play() { if (clip != null) { m_start = Time.time; m_pausedAt = -1f; } }
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_start = -1f; m_pausedAt = -1f; }
		public void Pause() { if (m_start >= 0f && m_pausedAt < 0f) m_pausedAt = Time.time; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float speed = 1f, weight, time;
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		readonly List<AnimationState> m_states = new List<AnimationState>();

		internal override bool Ticks { get { return true; } }
		internal override void Tick(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in m_states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip != null ? s.clip.wrapMode : WrapMode.Default;
				if (w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)) { s.enabled = false; s.time = 0f; }
			}
		}
		internal override void OnEngineEnable() { if (playAutomatically && clip != null) Play(); }

		AnimationState State(string name, bool create)
		{
			foreach (AnimationState s in m_states) if (s.name == name) return s;
			if (!create) return null;
			AnimationState n = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name } };
			m_states.Add(n);
			return n;
		}
		// A name not added yet gets a blank one-second clip, as no animation data exists here.
		public AnimationState this[string name] { get { return State(name, true); } }
		public IEnumerator GetEnumerator()
		{
			if (clip != null) State(clip.name, true);
			return new List<AnimationState>(m_states).GetEnumerator();
		}
		public bool isPlaying { get { return m_states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = State(name, false); return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState st = State(animation, true);
			foreach (AnimationState s in m_states) if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) { s.enabled = false; s.time = 0f; }
			st.enabled = true; st.weight = 1f;
			if (st.speed < 0f && st.time == 0f) st.time = st.length;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Stop() { foreach (AnimationState s in m_states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = State(name, false); if (s != null) { s.enabled = false; s.time = 0f; } }
		public void AddClip(AnimationClip clip, string newName) { State(newName, true).clip = clip; }
		public int GetClipCount() { return m_states.Count; }
	}

	/// <summary>Keeps the parameters set on it; no state machine runs.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_params = new Dictionary<int, object>();
		public float speed = 1f;

		// CRC-32 of the name, as Unity hashes animator names.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}
		T Get<T>(int id) { object v; return m_params.TryGetValue(id, out v) && v is T t ? t : default(T); }
		public void SetBool(string name, bool value) { m_params[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_params[id] = value; }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_params[id] = value; }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_params[id] = value; }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		public void SetTrigger(string name) { m_params[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_params[id] = true; }
		public void ResetTrigger(string name) { m_params[StringToHash(name)] = false; }
		public void ResetTrigger(int id) { m_params[id] = false; }
	}

	public class TerrainData : Object
	{
		public int baseMapResolution = 1024;
		public int detailResolution { get; private set; } = 1024;
		public int detailResolutionPerPatch { get; private set; } = 8;
		public void SetDetailResolution(int detailResolution, int resolutionPerPatch) { this.detailResolution = detailResolution; detailResolutionPerPatch = resolutionPerPatch; }
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData = new TerrainData();
		public float basemapDistance = 1000f, heightmapPixelError = 5f, detailObjectDistance = 80f, treeDistance = 5000f;
	}
}
