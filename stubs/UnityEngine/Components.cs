// Stand-in for the Unity engine (UnityEngine): the camera, rendering and audio components and assets. They
// keep the values set on them and draw or sound nothing; the orthographic camera maps screen pixels to the
// world. Texture2D keeps its pixels and encodes a real PNG. Not Unity's code: written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An orthographic camera: orthographicSize is half the view's height in world units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float aspect => Screen.width / (float)Screen.height;

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main => (Camera)Engine.ActiveComponents().FirstOrDefault(c => c is Camera cam && cam.enabled && cam.CompareTag("MainCamera"));

		/// <summary>
		/// Always maps as an orthographic camera and ignores the orthographic flag, unlike Unity,
		/// which projects through a perspective camera when that flag is false.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float x = (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
			float y = (p.y / Screen.height - 0.5f) * 2f * orthographicSize;
			return transform.position + transform.right * x + transform.up * y + transform.forward * p.z;
		}
		/// <summary>
		/// This also ignores the orthographic flag, where Unity would use the perspective
		/// projection.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float x = Vector3.Dot(d, transform.right), y = Vector3.Dot(d, transform.up);
			return new Vector3((x / (2f * orthographicSize * aspect) + 0.5f) * Screen.width, (y / (2f * orthographicSize) + 0.5f) * Screen.height, Vector3.Dot(d, transform.forward));
		}
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);
	}


	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingLayerID;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;
		public bool enableEmission = true;
		public bool isPlaying { get; private set; } = true;
		public bool isPaused { get; private set; }
		public void Play() { isPlaying = true; isPaused = false; }
		public void Pause() { isPlaying = false; isPaused = true; }
		public void Stop() { isPlaying = false; isPaused = false; }
	}

	/// <summary>Keeps its parameters and the triggers set on it; plays nothing.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public readonly List<string> triggers = new List<string>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		public void SetTrigger(string name) => triggers.Add(name);
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>Knows what it plays; nothing is heard.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called, unlike Unity, where it turns false once a
		/// non-looping clip has finished.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
		/// <summary>
		/// Ignores the clip and volumeScale, unlike Unity, which plays the given clip scaled by
		/// volumeScale.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) => isPlaying = true;
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioClip : Object { }
	public class Sprite : Object { }
	public class Material : Object
	{
		public int renderQueue = 2000;
		public Color color = Color.white;
	}

	public enum TextureFormat { ARGB32, RGB24, RGBA32 }

	/// <summary>Keeps its pixels; ReadPixels leaves them blank (nothing renders here); EncodeToPNG writes a real PNG.</summary>
	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }
		readonly Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		/// <summary>
		/// The format and mipmap arguments are ignored here, unlike Unity, which builds the texture
		/// in that format with or without a mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
		public Color GetPixel(int x, int y) => pixels[y * width + x];
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float v in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Mathf.Clamp(v * 255f, 0f, 255f));
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true)) raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4], crc = new byte[4];
			BigEndian(len, 0, data.Length);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint c = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			BigEndian(crc, 0, (int)~c);
			s.Write(len); s.Write(body); s.Write(crc);
		}
	}
}
