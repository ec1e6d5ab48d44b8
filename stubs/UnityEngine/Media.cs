// Stand-in for the Unity engine's media and scene components: textures, audio, animation, cameras, terrain (not the real engine; nothing is drawn or heard).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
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
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
	}

	public class AudioClip : Object
	{
		/// <summary>Blank clips here last one second.</summary>
		public float length { get; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		float m_start = -1f, m_pausedAt = -1f;
		// Playing from Play until the clip's length has passed (at its pitch), or Stop, when not looping.
		public bool isPlaying
		{
			get
			{
				if (m_start < 0f || m_pausedAt >= 0f || clip == null) return false;
				return loop || Time.time - m_start < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
			}
		}
		internal override void OnEngineEnable() { if (clip != null) Play(); }
		internal override void OnEngineDisable() { Stop(); }
		public void Play() { if (clip != null) { m_start = Time.time; m_pausedAt = -1f; } }
		public void Stop() { m_start = -1f; m_pausedAt = -1f; }
		public void Pause() { if (m_start >= 0f && m_pausedAt < 0f) m_pausedAt = Time.time; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float speed = 1f, time;
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	// The clip's state plays once and stops at its end (no clip here loops).
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		readonly List<AnimationState> m_states = new List<AnimationState>();

		internal override bool Ticks { get { return true; } }
		internal override void Tick(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in m_states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.speed >= 0f ? s.time >= s.length : s.time <= 0f) { s.enabled = false; s.time = 0f; }
			}
		}
		internal override void OnEngineEnable() { if (clip != null) Play(); }

		// The state of the clip, made on first use.
		AnimationState State()
		{
			foreach (AnimationState s in m_states) if (s.name == clip.name) return s;
			AnimationState n = new AnimationState { name = clip.name, clip = clip };
			m_states.Add(n);
			return n;
		}
		public IEnumerator GetEnumerator()
		{
			if (clip != null) State();
			return new List<AnimationState>(m_states).GetEnumerator();
		}
		public bool Play()
		{
			if (clip == null) return false;
			AnimationState st = State();
			foreach (AnimationState s in m_states) if (s != st) { s.enabled = false; s.time = 0f; }
			st.enabled = true;
			if (st.speed < 0f && st.time == 0f) st.time = st.length;
			return true;
		}
	}

	/// <summary>No state machine runs; only names are hashed.</summary>
	public class Animator : Behaviour
	{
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
	}

	public class TerrainData : Object
	{
		public int baseMapResolution = 1024;
		public void SetDetailResolution(int detailResolution, int resolutionPerPatch) { }
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData = new TerrainData();
		public float basemapDistance = 1000f, heightmapPixelError = 5f;
	}
}
