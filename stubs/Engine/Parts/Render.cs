// Stand-in for the Unity engine (no renderer, no sound output): meshes, materials, textures, cameras,
// lights and legacy GUI as plain data; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		List<int[]> subs = new List<int[]> { new int[0] };
		public Mesh() { name = ""; }
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public int subMeshCount { get { return subs.Count; } }
		public int[] triangles {
			get { List<int> all = new List<int>(); foreach (int[] t in subs) all.AddRange(t); return all.ToArray(); }
			set { subs = new List<int[]> { (int[])value.Clone() }; }
		}
		public int[] GetTriangles(int submesh) { return (int[])subs[submesh].Clone(); }

		/// <summary>
		/// Only positions and triangle indices are merged, because this mesh keeps no other data;
		/// Unity also combines normals, UVs and other channels.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true) {
			List<Vector3> v = new List<Vector3>(); List<int[]> s = new List<int[]>(); List<int> merged = new List<int>();
			foreach (CombineInstance ci in combine) {
				if (!ci.mesh) continue;
				int baseIndex = v.Count;
				foreach (Vector3 p in ci.mesh.verts) v.Add(useMatrices ? ci.transform.MultiplyPoint3x4(p) : p);
				int[] t = ci.mesh.GetTriangles(ci.subMeshIndex);
				for (int i = 0; i < t.Length; i++) t[i] += baseIndex;
				if (mergeSubMeshes) merged.AddRange(t); else s.Add(t);
			}
			if (mergeSubMeshes) s.Add(merged.ToArray());
			verts = v.ToArray(); subs = s.Count > 0 ? s : new List<int[]> { new int[0] };
		}
	}

	public struct CombineInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public class Shader : Object {
		static Dictionary<string, Shader> all = new Dictionary<string, Shader>();
		public static Shader Find(string name) {
			Shader s;
			// Any name yields a shader, created and cached on first request, so this never returns
			// null, unlike Unity, where an unknown name gives null.
			if (!all.TryGetValue(name, out s) || !s) { s = new Shader(); s.name = name; all[name] = s; }
			return s;
		}
	}

	public class Material : Object {
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source) {
			shader = source.shader; name = source.name;
			colors = new Dictionary<string, Color>(source.colors); textures = new Dictionary<string, Texture>(source.textures);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string prop) { Color c; return colors.TryGetValue(prop, out c) ? c : Color.white; }
		public void SetColor(string prop, Color c) { colors[prop] = c; }
		public void SetTexture(string prop, Texture t) { textures[prop] = t; }
	}

	public class Renderer : Component {
		Material[] mats = new Material[0];
		[NonSerialized] bool instanced;
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = false; } }
		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { sharedMaterials = new Material[] { value }; } }
		// Like Unity, the first read makes per-renderer copies of the materials.
		public Material material {
			get {
				if (!instanced) {
					for (int i = 0; i < mats.Length; i++) if (mats[i]) { mats[i] = new Material(mats[i]); mats[i].name += " (Instance)"; }
					instanced = true;
				}
				return mats.Length > 0 ? mats[0] : null;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public class Texture : Object {
		public int width, height;
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture {
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; name = ""; }
		/// <summary>
		/// Does nothing, so the texture holds no pixels; Unity copies them from the active render
		/// target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		// A real PNG of a black image of this size (there is no screen to read).
		public byte[] EncodeToPNG() {
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true)) {
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Be(ihdr, 0, width); Be(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", raw.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data) {
			byte[] head = new byte[8]; Be(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4]; Be(tail, 0, (int)~crc);
			s.Write(head, 0, 8); s.Write(data, 0, data.Length); s.Write(tail, 0, 4);
		}
	}

	public class Cubemap : Texture { }

	public class Sprite : Object {
		/// <summary>
		/// All arguments are ignored and the sprite keeps no texture or rect, unlike Unity's
		/// sprite, which refers to its texture.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public static Camera main {
			get {
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
	}

	public class Light : Behaviour {
		public float intensity = 1f;
	}

	public class ReflectionProbe : Behaviour {
		public int RenderProbe() { return 0; }
	}

	// Legacy particle emitter: only its settings are kept, no particles exist.
	public class EllipsoidParticleEmitter : Component {
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f;
	}

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUIUtility {
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {
			Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
