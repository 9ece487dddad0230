// Stand-in for Unity's rendering types: textures (Texture2D keeps its pixels and encodes a real PNG),
// sprites, materials, meshes, renderers, text meshes, CanvasGroup and RenderSettings. They hold what
// the scripts set and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width => m_Width;
		public int height => m_Height;
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// format and mipChain are ignored. Pixels are always kept as Color values, where Unity
		/// stores them in the chosen format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			m_Width = width; m_Height = height;
			m_Pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = c; }
		/// <summary>
		/// Apply does nothing here, while Unity uploads the pixels to the GPU.
		/// </summary>
		public void Apply() { }
		/// <summary>Copies from the screen, which this stand-in keeps opaque black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color c = m_Pixels[y * m_Width + x];
					foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255));
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			BigEndian(header, 0, (uint)m_Width); BigEndian(header, 4, (uint)m_Height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, ~crc);
			s.Write(b);
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
		/// <summary>For example/: a blank placeholder sprite for art the scenes would hold.</summary>
		public static Sprite Blank(string name = "Blank") => new Sprite { rect = new Rect(0, 0, 1, 1), pivot = new Vector2(0.5f, 0.5f), name = name };
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			foreach (var kv in source.m_Values) m_Values[kv.Key] = kv.Value;
		}
		public void SetFloat(string n, float v) => m_Values[n] = v;
		public float GetFloat(string n) => m_Values.TryGetValue(n, out var v) && v is float f ? f : 0;
		public void SetColor(string n, Color v) => m_Values[n] = v;
	}

	public sealed class Font : Object
	{
		public Material material { get; set; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
		/// <summary>
		/// mergeSubMeshes is ignored and normals are copied without the transform, unlike Unity,
		/// which transforms them along with the vertices.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true)
		{
			var v = new List<Vector3>(); var n = new List<Vector3>(); var u = new List<Vector2>(); var t = new List<int>();
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null) continue;
				foreach (int i in c.mesh.triangles) t.Add(i + v.Count);
				foreach (Vector3 p in c.mesh.vertices) v.Add(c.transform.MultiplyPoint3x4(p));
				n.AddRange(c.mesh.normals); u.AddRange(c.mesh.uv);
			}
			vertices = v.ToArray(); normals = n.ToArray(); uv = u.ToArray(); triangles = t.ToArray();
		}
	}

	public struct BoneWeight
	{
		public int boneIndex0;
		public float weight0;
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		/// <summary>
		/// The mesh getter hands back the shared mesh itself, or a new empty one, unlike Unity,
		/// which gives this filter its own copy of the shared mesh on first use.
		/// </summary>
		public Mesh mesh { get => m_Mesh ??= new Mesh(); set => m_Mesh = value; }
		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
	}

	public class Renderer : Component
	{
		Material m_Material;
		bool m_Instanced;
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public Material sharedMaterial { get => m_Material; set { m_Material = value; m_Instanced = false; } }
		/// <summary>This renderer's own copy of its material, made on first use as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!m_Instanced) { m_Material = m_Material == null ? new Material((Shader)null) { name = "Default-Material" } : new Material(m_Material) { name = m_Material.name + " (Instance)" }; m_Instanced = true; }
				return m_Material;
			}
			set { m_Material = value; m_Instanced = true; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class MeshRenderer : Renderer { }
	public sealed class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public sealed class LineRenderer : Renderer { }

	public sealed class TrailRenderer : Renderer
	{
		public void Clear() { }
	}

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor anchor { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public static class RenderSettings
	{
		static RenderSettings() => EngineLoop.OnReset(() => { ambientLight = ambientSkyColor = default; skybox = null; });
		public static Color ambientLight { get; set; }
		public static Color ambientSkyColor { get; set; }
		public static Material skybox { get; set; }
	}
}
