// Stand-in for Unity's Resources, TextAsset and ScriptableObject: text assets are the files under GAME_RESOURCES_DIR
// (default: the Resources folder beside the program); anything else without a file is a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_bytes;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }

		public string text
		{
			get
			{
				bool bom = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF;
				return bom ? Encoding.UTF8.GetString(m_bytes, 3, m_bytes.Length - 3) : Encoding.UTF8.GetString(m_bytes);
			}
		}
		public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
			return (ScriptableObject)Engine.New(type, null);
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(string className)
		{
			return CreateInstance(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null));
		}
	}

	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] s_extensions = { ".txt", ".json", ".xml", ".bytes", ".csv" };

		static string Root
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
			}
		}

		static string FileFor(string path)
		{
			string basePath = Path.Combine(Root, path.Replace('\\', '/').TrimStart('/'));
			foreach (string ext in s_extensions) if (File.Exists(basePath + ext)) return basePath + ext;
			return File.Exists(basePath) ? basePath : null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			if (type == typeof(Object)) type = EngineHost.AssetType?.Invoke(path) ?? type;
			string key = path + "|" + type.FullName;
			if (s_cache.TryGetValue(key, out Object cached) && Object.Alive(cached)) return cached;
			string file = FileFor(path), name = path.Split('/').Last();
			Object asset;
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(name, File.ReadAllBytes(file));
			else if (file != null && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
			{
				asset = ScriptableObject.CreateInstance(type);
				JsonUtility.FromJsonOverwrite(new TextAsset("", File.ReadAllBytes(file)).text, asset);
			}
			else if (type == typeof(TextAsset)) { Debug.LogWarning("[engine] Resources.Load: no text asset " + path); return null; }
			else asset = Placeholder(type, name, path);
			if (asset == null) return null;
			asset.name = name;
			return s_cache[key] = asset;
		}

		internal static Object Placeholder(Type type, string name, string path)
		{
			if (type.IsAssignableFrom(typeof(GameObject)) || (typeof(Component).IsAssignableFrom(type) && Engine.Creatable(type)))
			{
				GameObject go = new GameObject(name);
				go.m_asset = true;
				Engine.RemoveRoot(go);
				EngineHost.PrefabLoader?.Invoke(path, go);
				foreach (GameObject g in Engine.Tree(go)) g.m_placeholder = true;
				return type.IsAssignableFrom(typeof(GameObject)) ? go : (Object)go.GetComponent(type);
			}
			if (type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(1, 1);
			if (type.IsAssignableFrom(typeof(AudioClip))) return AudioClip.Create(name, 1, 1, 44100, false, false, null);
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || typeof(Component).IsAssignableFrom(type)) return null;
			return (Object)Engine.New(type, null);
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Root, path ?? "");
			List<Object> found = new List<Object>();
			// This stub finds only text files, so any type a TextAsset cannot be assigned to gives
			// an empty array, unlike Unity, which returns every asset of that type in the folder.
			if (Directory.Exists(dir) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (string file in Directory.GetFiles(dir).Where(f => s_extensions.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal))
					found.Add(Load(Path.Combine(path ?? "", Path.GetFileNameWithoutExtension(file)).Replace('\\', '/'), systemTypeInstance));
			Object[] result = (Object[])Array.CreateInstance(systemTypeInstance, found.Count(o => o != null));
			found.Where(o => o != null).ToArray().CopyTo(result, 0);
			return result;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string key in s_cache.Where(p => p.Value == (object)assetToUnload).Select(p => p.Key).ToArray()) s_cache.Remove(key);
		}
		/// <summary>
		/// This stub frees nothing and leaves the cache as it is, unlike Unity, which unloads
		/// assets that nothing references any more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindAll(type, true); }

		internal static IEnumerable<Object> Assets() { return s_cache.Values.Where(Object.Alive).ToArray(); }
		internal static void Clear() { s_cache.Clear(); }
	}
}
