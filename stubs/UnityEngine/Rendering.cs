// Stand-in for the Unity engine's rendering: materials, shaders, textures (with real pixels and PNG encoding), cameras with real projection math, renderers, meshes and the inert graphics settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
	public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	[Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		static readonly List<string> s_propNames = new List<string>();
		internal static readonly HashSet<string> s_keywords = new HashSet<string>();
		internal static readonly Dictionary<string, object> s_globals = new Dictionary<string, object>();

		public static int globalMaximumLOD { get; set; } = int.MaxValue;
		public int maximumLOD { get; set; } = int.MaxValue;
		public bool isSupported { get { return true; } }
		public int renderQueue { get { return 2000; } }

		// Every shader name is found: the scene's shaders can't be had, so each stands as a named holder.
		public static Shader Find(string name)
		{
			lock (s_shaders)
			{
				if (!s_shaders.TryGetValue(name ?? "", out Shader s))
				{
					s = new Shader { name = name ?? "" };
					s_shaders[s.name] = s;
				}
				return s;
			}
		}

		public static int PropertyToID(string name)
		{
			lock (s_propNames)
			{
				int i = s_propNames.IndexOf(name);
				if (i < 0)
				{
					s_propNames.Add(name);
					i = s_propNames.Count - 1;
				}
				return i;
			}
		}

		internal static string IDToName(int id) { lock (s_propNames) return id >= 0 && id < s_propNames.Count ? s_propNames[id] : "#" + id; }

		public static void EnableKeyword(string keyword) { s_keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { s_keywords.Remove(keyword); }
		public static bool IsKeywordEnabled(string keyword) { return s_keywords.Contains(keyword); }
		public static void SetGlobalFloat(string name, float value) { s_globals[name] = value; }
		public static void SetGlobalFloat(int nameID, float value) { s_globals[IDToName(nameID)] = value; }
		public static void SetGlobalInt(string name, int value) { s_globals[name] = (float)value; }
		public static void SetGlobalColor(string name, Color value) { s_globals[name] = value; }
		public static void SetGlobalVector(string name, Vector4 value) { s_globals[name] = value; }
		public static void SetGlobalTexture(string name, Texture value) { s_globals[name] = value; }
		public static void SetGlobalTexture(int nameID, Texture value) { s_globals[IDToName(nameID)] = value; }
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_globals[name] = value; }
		public static float GetGlobalFloat(string name) { return s_globals.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public static Color GetGlobalColor(string name) { return s_globals.TryGetValue(name, out object v) && v is Color c ? c : default(Color); }
		public static Vector4 GetGlobalVector(string name) { return s_globals.TryGetValue(name, out object v) && v is Vector4 c ? c : default(Vector4); }
		public static Texture GetGlobalTexture(string name) { return s_globals.TryGetValue(name, out object v) ? v as Texture : null; }
		public static void WarmupAllShaders() { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		HashSet<string> m_keywords = new HashSet<string>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { CopyFrom(source); name = source.name; }
		public Material(string contents) { shader = Shader.Find(contents); }

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public int passCount { get { return 1; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public string[] shaderKeywords { get { return m_keywords.ToArray(); } set { m_keywords = new HashSet<string>(value ?? new string[0]); } }

		void CopyFrom(Material source)
		{
			m_props.Clear();
			foreach (KeyValuePair<string, object> p in source.m_props) m_props[p.Key] = p.Value;
			m_keywords = new HashSet<string>(source.m_keywords);
			shader = source.shader;
			renderQueue = source.renderQueue;
		}

		public void CopyPropertiesFromMaterial(Material mat) { CopyFrom(mat); }
		T Get<T>(string name, T fallback) { return m_props.TryGetValue(name, out object v) && v is T t ? t : fallback; }

		public bool HasProperty(string name) { return m_props.ContainsKey(name); }
		public bool HasProperty(int nameID) { return HasProperty(Shader.IDToName(nameID)); }
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.IDToName(nameID), value); }
		public float GetFloat(string name) { return Get(name, 0f); }
		public float GetFloat(int nameID) { return GetFloat(Shader.IDToName(nameID)); }
		public void SetInt(string name, int value) { m_props[name] = (float)value; }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetColor(string name, Color value) { m_props[name] = value; }
		public void SetColor(int nameID, Color value) { SetColor(Shader.IDToName(nameID), value); }
		public Color GetColor(string name) { return Get(name, name == "_Color" ? Color.white : default(Color)); }
		public Color GetColor(int nameID) { return GetColor(Shader.IDToName(nameID)); }
		public void SetVector(string name, Vector4 value) { m_props[name] = value; }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IDToName(nameID), value); }
		public Vector4 GetVector(string name) { return Get(name, default(Vector4)); }
		public void SetTexture(string name, Texture value) { m_props[name] = value; }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IDToName(nameID), value); }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public Texture GetTexture(int nameID) { return GetTexture(Shader.IDToName(nameID)); }
		public void SetMatrix(string name, Matrix4x4 value) { m_props[name] = value; }
		public Matrix4x4 GetMatrix(string name) { return Get(name, Matrix4x4.identity); }
		public void SetTextureOffset(string name, Vector2 value) { m_props[name + "_ST.offset"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { m_props[name + "_ST.scale"] = value; }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }
		public void EnableKeyword(string keyword) { m_keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_keywords.Contains(keyword); }
		public void SetPass(int pass) { }
	}

	public class Texture : Object
	{
		protected int m_width, m_height;
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
		public Vector2 texelSize { get { return new Vector2(1f / Math.Max(1, width), 1f / Math.Max(1, height)); } }
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.format = format;
			Resize(width, height);
		}

		public TextureFormat format { get; private set; }
		public int mipmapCount { get { return 1; } }
		public override int width { get { return m_width; } set { } }
		public override int height { get { return m_height; } set { } }
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); t.SetPixels(Enumerable.Repeat(Color.white, 16).ToArray()); return t; } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D(4, 4); t.SetPixels(Enumerable.Repeat(Color.black, 16).ToArray()); return t; } }

		public bool Resize(int width, int height)
		{
			m_width = Math.Max(0, width);
			m_height = Math.Max(0, height);
			m_pixels = new Color[m_width * m_height];
			return true;
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }
		public Color GetPixel(int x, int y) { x = Mathf.Clamp(x, 0, m_width - 1); y = Mathf.Clamp(y, 0, m_height - 1); return m_pixels.Length == 0 ? Color.clear : m_pixels[y * m_width + x]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = color; }
		public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(Mathf.Repeat(u, 1f) * m_width), (int)(Mathf.Repeat(v, 1f) * m_height)); }
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length)); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
		public Color32[] GetPixels32() { return m_pixels.Select(c => (Color32)c).ToArray(); }
		public void SetPixels32(Color32[] colors) { SetPixels(colors.Select(c => (Color)c).ToArray()); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public void Compress(bool highQuality) { }

		// Copies from the active render texture; rendering is inert, so the source holds its clear colour.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			Color fill = rt != null ? rt.m_clear : Color.black;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					SetPixel(destX + x, destY + y, fill);
				}
			}
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = m_height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_width; x++)
				{
					Color32 c = m_pixels[y * m_width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
			{
				raw.Position = 0;
				raw.CopyTo(zs);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, m_width);
			PutInt(ihdr, 4, m_height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		public byte[] EncodeToJPG() { return EncodeToPNG(); }

		// Takes the size from a PNG (or JPEG) header; an 8-bit RGB/RGBA PNG is decoded to its pixels.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
			{
				return false;
			}
			if (data[0] == 137 && data[1] == 80)
			{
				int w = GetInt(data, 16), h = GetInt(data, 20);
				Resize(w, h);
				DecodePng(data);
				return true;
			}
			for (int i = 2; i + 8 < data.Length; i++)
			{
				if (data[i] == 0xFF && (data[i + 1] == 0xC0 || data[i + 1] == 0xC2))
				{
					Resize(data[i + 7] << 8 | data[i + 8], data[i + 5] << 8 | data[i + 6]);
					return true;
				}
			}
			return false;
		}

		public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }

		void DecodePng(byte[] data)
		{
			int depth = data[24], type = data[25], bpp = type == 6 ? 4 : type == 2 ? 3 : 0;
			if (depth != 8 || bpp == 0 || data[28] != 0)
			{
				return;
			}
			MemoryStream idat = new MemoryStream();
			for (int p = 8; p + 8 <= data.Length;)
			{
				int len = GetInt(data, p);
				string kind = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
				if (kind == "IDAT") idat.Write(data, p + 8, len);
				p += 12 + len;
			}
			idat.Position = 0;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
			byte[] b = raw.ToArray();
			int stride = m_width * bpp;
			byte[] prev = new byte[stride], cur = new byte[stride];
			for (int y = 0; y < m_height && (y + 1) * (stride + 1) <= b.Length; y++)
			{
				int f = b[y * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= bpp ? cur[i - bpp] : 0, up = prev[i], c = i >= bpp ? prev[i - bpp] : 0, v = b[y * (stride + 1) + 1 + i];
					int pa = Math.Abs(up - c), pb = Math.Abs(a - c), pc = Math.Abs(a + up - 2 * c);
					int pred = f == 1 ? a : f == 2 ? up : f == 3 ? (a + up) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? up : c) : 0;
					cur[i] = (byte)(v + pred);
				}
				for (int x = 0; x < m_width; x++)
				{
					m_pixels[(m_height - 1 - y) * m_width + x] = new Color32(cur[x * bpp], cur[x * bpp + 1], cur[x * bpp + 2], bpp == 4 ? cur[x * bpp + 3] : (byte)255);
				}
				byte[] t = prev; prev = cur; cur = t;
			}
		}

		static int GetInt(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
		static void PutInt(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] body)
		{
			byte[] head = new byte[8];
			PutInt(head, 0, body.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte x in head.Skip(4).Concat(body))
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)~crc);
			s.Write(head, 0, 8);
			s.Write(body, 0, body.Length);
			s.Write(tail, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> s_pool = new List<RenderTexture>();
		bool m_created;
		internal Color m_clear = Color.black;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_width = width;
			m_height = height;
			this.depth = depth;
			this.format = format;
		}

		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public bool useMipMap { get; set; }
		public bool autoGenerateMips { get; set; }
		public int antiAliasing { get; set; } = 1;
		public bool isPowerOfTwo { get; set; }

		public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite) { return GetTemporary(width, height, depthBuffer, format); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			lock (s_pool)
			{
				RenderTexture rt = s_pool.FirstOrDefault(r => r.width == width && r.height == height && r.depth == depthBuffer && r.format == format);
				if (rt != null)
				{
					s_pool.Remove(rt);
					return rt;
				}
			}
			return new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer" };
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp == null) return;
			lock (s_pool) if (!s_pool.Contains(temp) && s_pool.Count < 32) s_pool.Add(temp);
		}

		public bool Create() { m_created = true; return true; }
		public bool IsCreated() { return m_created; }
		public void Release() { m_created = false; }
		public void DiscardContents() { }
		public void DiscardContents(bool discardColor, bool discardDepth) { }
		public void MarkRestoreExpected() { }
	}

	public class Camera : Behaviour
	{
		static Camera s_current;
		Matrix4x4? m_projection;
		float? m_aspect;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public DepthTextureMode depthTextureMode { get; set; }
		public RenderTexture targetTexture { get; set; }
		public bool hdr { get; set; }
		public bool allowHDR { get { return hdr; } set { hdr = value; } }
		public bool useOcclusionCulling { get; set; } = true;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderingPath renderingPath { get; set; }

		public static Camera current { get { return s_current ?? main; } }
		public static Camera main { get { return Live().FirstOrDefault(c => c.tag == "MainCamera"); } }
		public static Camera[] allCameras { get { return Live().ToArray(); } }
		public static int allCamerasCount { get { return Live().Count(); } }
		static IEnumerable<Camera> Live() { return FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).OrderBy(c => c.depth); }

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
			set { float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height; rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h); }
		}

		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { return m_aspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); } set { m_aspect = value; } }
		public void ResetAspect() { m_aspect = null; }

		public Matrix4x4 projectionMatrix
		{
			get { return m_projection ?? (orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane) : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane)); }
			set { m_projection = value; }
		}

		public void ResetProjectionMatrix() { m_projection = null; }

		// Unity's view space looks down -z.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint(position);
			Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
			float w = clip.w == 0f ? 1f : clip.w;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Matrix4x4 inv = (projectionMatrix * worldToCameraMatrix).inverse;
			float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
			Vector3 near = inv.MultiplyPoint(new Vector3(nx, ny, -1f)), far = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
			Vector3 fwd = transform.forward, eye = transform.position;
			float dn = Vector3.Dot(near - eye, fwd), df = Vector3.Dot(far - eye, fwd);
			float t = Math.Abs(df - dn) < 1E-12f ? 0f : (position.z - dn) / (df - dn);
			return Vector3.LerpUnclamped(near, far, t);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 from = orthographic ? ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)) : transform.position;
			return new Ray(from, ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane)) - from);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

		public void Render() { s_current = this; if (targetTexture != null) targetTexture.m_clear = backgroundColor; s_current = null; }
		public void RenderWithShader(Shader shader, string replacementTag) { Render(); }
		public void SetReplacementShader(Shader shader, string replacementTag) { }
		public void ResetReplacementShader() { }

		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
			orthographic = other.orthographic; orthographicSize = other.orthographicSize; depth = other.depth;
			cullingMask = other.cullingMask; backgroundColor = other.backgroundColor; clearFlags = other.clearFlags;
			depthTextureMode = other.depthTextureMode; targetTexture = other.targetTexture; hdr = other.hdr; rect = other.rect;
			m_projection = other.m_projection; m_aspect = other.m_aspect;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}
	}

	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

	public class Renderer : Component
	{
		Material[] m_shared = new Material[0];
		bool m_instanced;

		public bool enabled { get; set; } = true;
		public bool useLightProbes { get; set; }
		public bool castShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Bounds bounds { get { MeshFilter f = gameObject.GetComponents<MeshFilter>().FirstOrDefault(); return new Bounds(transform.position, f != null && f.sharedMesh != null ? f.sharedMesh.bounds.size : Vector3.zero); } }

		// A prefab's renderer always holds a material; a placeholder gets a blank one.
		public Material sharedMaterial
		{
			get { if (m_shared.Length == 0) m_shared = new Material[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } }; return m_shared[0]; }
			set { if (m_shared.Length == 0) m_shared = new Material[1]; m_shared[0] = value; m_instanced = false; }
		}

		public Material[] sharedMaterials { get { sharedMaterial.ToString(); return (Material[])m_shared.Clone(); } set { m_shared = (Material[])(value ?? new Material[0]).Clone(); m_instanced = false; } }

		// Reading material or materials makes this renderer's own copies, once.
		public Material material { get { Instance(); return m_shared[0]; } set { sharedMaterial = value; m_instanced = true; } }
		public Material[] materials { get { Instance(); return (Material[])m_shared.Clone(); } set { sharedMaterials = value; m_instanced = true; } }

		void Instance()
		{
			if (m_instanced && m_shared.Length > 0) return;
			sharedMaterial.ToString();
			m_shared = m_shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
			m_instanced = true;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public Mesh sharedMesh { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public Bounds localBounds { get; set; }
	}

	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); RecalculateBounds(); } }
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get; set; } = new int[0];
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
		public Bounds bounds { get; set; }
		public int vertexCount { get { return m_vertices.Length; } }
		public int subMeshCount { get; set; } = 1;

		public void Clear() { m_vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; bounds = default(Bounds); }
		public void Clear(bool keepVertexLayout) { Clear(); }
		public int[] GetTriangles(int submesh) { return triangles; }
		public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
		public void Optimize() { }
		public void MarkDynamic() { }

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { bounds = default(Bounds); return; }
			Bounds b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (Vector3 v in m_vertices) b.Encapsulate(v);
			bounds = b;
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 f = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			normals = n.Select(v => v.normalized).ToArray();
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
		public Mesh mesh { get { return m_mesh ?? (m_mesh = new Mesh { name = name }); } set { m_mesh = value; } }
	}

	public class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null, -1); }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest, mat, -1); }
		public static void Blit(Texture source, Material mat) { }
		public static void Blit(Texture source, Material mat, int pass) { }

		// Inert but for the target's content: it takes the source's clear colour.
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
			RenderTexture s = source as RenderTexture;
			if (dest != null && s != null) dest.m_clear = s.m_clear;
		}

		public static void DrawTexture(Rect screenRect, Texture texture) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
		public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
	}

	public sealed class GL
	{
		public static bool invertCulling { get; set; }
		public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture) { return proj; }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { if (clearColor && RenderTexture.active != null) RenderTexture.active.m_clear = backgroundColor; }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void LoadIdentity() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void TexCoord2(float x, float y) { }
		public static void MultiTexCoord2(int unit, float x, float y) { }
		public static void Color(Color c) { }
		public const int QUADS = 7, LINES = 1, TRIANGLES = 4;
	}

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1f;
		public int cullingMask { get; set; } = -1;
	}

	public sealed class LensFlare : Behaviour
	{
		public float brightness { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}

	public class Projector : Behaviour
	{
		public Material material { get; set; }
		public float nearClipPlane { get; set; } = 0.1f;
		public float farClipPlane { get; set; } = 100f;
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 10f;
		public int ignoreLayers { get; set; }
	}

	public class GUIElement : Behaviour { }

	public sealed class GUITexture : GUIElement
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
	}

	public sealed class RenderSettings : Object
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Material skybox { get; set; }
	}

	public sealed class LightProbes : Object { }

	public sealed class LightmapSettings : Object
	{
		public static LightProbes lightProbes { get; set; }
	}

	public sealed class QualitySettings : Object
	{
		static int s_level = 2;
		public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static bool softVegetation { get; set; }
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
		public static float shadowDistance { get; set; } = 40f;
		public static int masterTextureLimit { get; set; }
		public static int pixelLightCount { get; set; } = 1;
		public static float lodBias { get; set; } = 1f;
		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { s_level = Mathf.Clamp(index, 0, names.Length - 1); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
	}
}
