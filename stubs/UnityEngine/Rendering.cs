// Stand-in for Unity's rendering types. The renderer is not rebuilt: a camera's Render fills its target with
// the background colour, and a texture's pixels are real so that EncodeToPNG writes a real PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32,
	}

	public enum RenderTextureFormat
	{
		ARGB32,
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get { return (Camera)World.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").SelectMany(g => g.components).FirstOrDefault(c => c is Camera cam && cam.enabled); }
		}

		public void Render()
		{
			if (targetTexture != null)
				Array.Fill(targetTexture.pixels, backgroundColor);
		}

		public void ResetProjectionMatrix()
		{
		}
	}

	public class RenderTexture : Object
	{
		internal readonly Color[] pixels;
		public bool useMipMap;
		public int antiAliasing;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public int width { get; }
		public int height { get; }

		public static RenderTexture active { get; set; }
	}

	public class Texture2D : Object
	{
		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipChain = true)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public int width { get; }
		public int height { get; }

		// Only the size is read from a loaded PNG; its pixels stay blank.
		internal static Texture2D FromPng(byte[] png)
		{
			int Int(int at) { return png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3]; }
			return new Texture2D(Int(16), Int(20));
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			// With no active render texture Unity reads from the screen, but this stub then
			// dereferences null and throws.
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
					pixels[(destY + y) * width + destX + x] = from.pixels[((int)source.y + y) * from.width + (int)source.x + x];
			}
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float channel in new[] { c.r, c.g, c.b, c.a })
						raw.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp(channel, 0f, 1f) * 255f));
				}
			}
			var compressed = new MemoryStream();
			using (var zlib = new ZLibStream(compressed, CompressionLevel.Fastest, true))
				raw.WriteTo(zlib);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", compressed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int value) { return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }; }

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] typed = type.Select(c => (byte)c).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			png.Write(BigEndian(data.Length));
			png.Write(typed);
			png.Write(BigEndian((int)~crc));
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// The pivot is dropped here; Unity keeps it in the sprite's pivot property.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	public static class RenderSettings
	{
		public static float reflectionIntensity { get; set; } = 1f;
	}

	public static class QualitySettings
	{
		static int level = 5;

		public static int GetQualityLevel() { return level; }

		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, 5); }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];

		public int vertexCount { get { return vertices.Length; } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public struct LOD
	{
		public float screenRelativeTransitionHeight;
		public Renderer[] renderers;

		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
		{
			this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
			this.renderers = renderers;
		}
	}

	public class LODGroup : Component
	{
		LOD[] lods = new LOD[0];

		public int lodCount { get { return lods.Length; } }

		public LOD[] GetLODs() { return lods; }

		public void SetLODs(LOD[] levels) { lods = levels; }

		// Shows only the renderers of that level; a negative level shows them all again.
		public void ForceLOD(int index)
		{
			// Unity forces a level without touching Renderer.enabled; here the flags themselves
			// are overwritten, so renderers switched off by other code can be switched back on.
			foreach (Renderer r in lods.SelectMany(l => l.renderers))
				r.enabled = index < 0;
			if (index >= 0 && index < lods.Length)
			{
				foreach (Renderer r in lods[index].renderers)
					r.enabled = true;
			}
		}
	}

	public class BoxCollider2D : Behaviour
	{
	}
}
