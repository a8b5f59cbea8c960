// Stand-in-only: EngineHost, the host's and tests' handle on the engine stand-in, and Engine, the object model's workings
// (life cycle messages, the frame, cloning, placeholders, destroying and scene loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameStep = 1f / 30f;
		public static Func<string, int, string> SceneLoader;
		// Set by the host: gives the placeholder prefab made for a resource path the objects and classes it holds (their fields get no placeholders).
		public static Action<string, GameObject> PrefabLoader;
		// Set by the host: the kind of asset at a path that the game loads without naming one (null: a prefab).
		public static Func<string, Type> AssetType;
		public static bool QuitRequested;

		public static int FrameCount { get { return Time.frameCount; } }
		public static void Frame() { Engine.Frame(); }
		public static void LoadScene(int buildIndex) { Engine.RequestLoad(null, buildIndex); }
		public static void LoadScene(string name) { Engine.RequestLoad(name, -1); }
		public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", paused); }
		public static void Focus(bool focused) { Engine.Broadcast("OnApplicationFocus", focused); }
		public static void Quit() { Engine.Broadcast("OnApplicationQuit", null); }
		public static IEnumerable<GameObject> RootObjects() { return Engine.s_roots.ToArray(); }
		public static GameObject FindExisting(string path) { return Engine.FindExisting(path); }
		public static bool IsPlaceholder(GameObject go) { return Object.Alive(go) && go.m_placeholder; }
		public static void PressKey(KeyCode key) { Input.Queue(key); }
		public static void Touch(Vector2 screenPos) { Input.Queue(screenPos); }
		// Runs the host's input (a tap's handlers) at the end of the frame just run: a scene load asked for there waits until they have all run.
		public static void Deliver(Action input) { Engine.Deliver(input); }
		public static void Reset() { Engine.Reset(); }
		public static GameObject CreateSceneObject(string name) { return Engine.NewPlaceholder(name, null); }
		// Root objects that only one scene (or prefab) holds: GameObject.Find makes no placeholder for them while another scene is loaded.
		public static readonly HashSet<string> SceneRoots = new HashSet<string>();
		// Classes that the game adds itself where it wants them: a placeholder gets none on look-up.
		public static readonly HashSet<string> NotHeld = new HashSet<string>();
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> s_roots = new List<GameObject>();
		static readonly List<Behaviour> s_behaviours = new List<Behaviour>(), s_deferred = new List<Behaviour>();
		static readonly List<KeyValuePair<Object, float>> s_doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Component, List<KeyValuePair<FieldInfo, GameObject>>> s_filled = new Dictionary<Component, List<KeyValuePair<FieldInfo, GameObject>>>(ReferenceEqualityComparer.Instance);
		static readonly Assembly s_engine = typeof(Object).Assembly;
		static bool s_inFrame, s_pending;
		internal static bool s_movie;
		static int s_loading, s_fillDepth, s_held;
		internal static int s_depth;
		static string s_pendingName;
		static int s_pendingIndex;
		internal static string SceneName = "";
		internal static int SceneIndex = -1;
		internal static float SceneTime;

		internal static bool CreatingPlaceholders { get { return s_loading > 0 && s_depth == 0; } }

		internal static void AddRoot(GameObject go) { if (!go.m_asset) s_roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { Drop(s_roots, go); }

		// Removes by identity: a destroyed object equals null, and so every other destroyed object.
		internal static void Drop<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		// ---- messages ----
		static MethodInfo Method(Type type, string name, int args, Type stop)
		{
			(Type, string, int) key = (type, name, args);
			if (s_methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != stop; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && !x.IsGenericMethod && x.GetParameters().Length == args)
					?? t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && !x.IsGenericMethod && x.GetParameters().Length == 0);
			return s_methods[key] = m;
		}

		static object Invoke(Object target, MethodInfo m, object[] args)
		{
			s_depth++;
			// An animation event gives the method the parameter of the kind it takes.
			if (args != null && args.Length == 1 && args[0] is AnimationEvent ev && m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				// Only float and string parameters get the event's own value here. Unity also
				// passes intParameter to an int parameter and objectReferenceParameter to an
				// Object parameter.
				args = new[] { p == typeof(float) ? ev.floatParameter : p == typeof(string) ? ev.stringParameter : (object)ev };
			}
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			finally { s_depth--; }
			return null;
		}

		internal static void Send(Behaviour b, string message, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), message, args.Length, typeof(Behaviour));
			if (m == null) return;
			object r = Invoke(b, m, args);
			if (r is IEnumerator e && b is MonoBehaviour mb) Scheduler.Start(mb, e, message);
		}

		internal static object Call(MonoBehaviour b, string name, object[] args)
		{
			MethodInfo m = Method(b.GetType(), name, args.Length, typeof(MonoBehaviour));
			if (m == null) { Debug.LogError("Trying to call method " + b.GetType().Name + "." + name + " that couldn't be found."); return null; }
			return Invoke(b, m, args);
		}

		internal static void Broadcast(string message, object arg)
		{
			foreach (Behaviour b in s_behaviours.ToArray()) if (b.m_live) Send(b, message, arg == null ? new object[0] : new[] { arg });
		}

		// ---- life cycle ----
		internal static void Refresh(Behaviour b, bool dying)
		{
			GameObject go = b.m_gameObject;
			bool active = !dying && !b.m_destroyed && go != null && go.activeInHierarchy;
			if (active && !b.m_awake && CreatingPlaceholders) { s_deferred.Add(b); return; }
			if (active && !b.m_awake)
			{
				b.m_awake = true;
				Send(b, "Awake");
				Prune(b, false);
				active = !b.m_destroyed && go.activeInHierarchy;
			}
			if (!active && b is MonoBehaviour mb) Scheduler.Stop(mb, c => true);
			bool live = active && b.m_enabled;
			if (live == b.m_live) return;
			b.m_live = live;
			Send(b, live ? "OnEnable" : "OnDisable");
		}

		internal static void RefreshTree(GameObject go, bool dying)
		{
			foreach (Component c in go.m_components.ToArray()) if (c is Behaviour b && !b.m_destroyed) Refresh(b, dying);
			foreach (Transform t in go.m_transform.m_children.ToArray()) RefreshTree(t.m_gameObject, dying);
		}

		internal static bool Creatable(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}

		internal static object New(Type type, Action<object> before)
		{
			object o = RuntimeHelpers.GetUninitializedObject(type);
			before?.Invoke(o);
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
				?? type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length).FirstOrDefault();
			object[] args = ctor?.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
			try { ctor?.Invoke(o, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return o;
		}

		static Component NewComponent(GameObject go, Type type)
		{
			Component c = (Component)New(type, o => ((Component)o).m_gameObject = go);
			go.m_components.Add(c);
			if (c is Behaviour b) s_behaviours.Add(b);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type, bool fill = true)
		{
			if (!Object.Alive(go) || type == null) return null;
			if (type == typeof(Transform)) return go.m_transform;
			if (!Creatable(type)) { Debug.LogError("AddComponent: " + type + " is not a component type that can be added."); return null; }
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && !go.m_components.Any(x => t.IsInstanceOfType(x) && !x.m_destroyed)) AddComponent(go, t);
			Component c = NewComponent(go, type);
			if (go.m_placeholder && fill) Fill(c);
			if (c is Behaviour b) Refresh(b, false);
			return c;
		}

		// ---- placeholders ----
		internal static GameObject NewPlaceholder(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.m_placeholder = true;
			if (parent != null)
			{
				RemoveRoot(go);
				go.m_transform.m_parent = parent;
				parent.m_children.Add(go.m_transform);
			}
			return go;
		}

		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (s_fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly != s_engine && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						list.Add(f);
			return s_fields[type] = list.ToArray();
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t != typeof(string) && !t.IsArray && !t.IsGenericType && t.Assembly != s_engine && t.Assembly != typeof(object).Assembly;
		}

		static void Fill(object target)
		{
			// Nested filling stops once s_fillDepth passes 6, which is sooner than Unity's
			// serialization depth limit of 10.
			if (target.GetType().Assembly == s_engine || s_fillDepth > 6) return;
			s_fillDepth++;
			try
			{
				foreach (FieldInfo f in SerializedFields(target.GetType()))
				{
					if (f.GetValue(target) != null) continue;
					Type ft = f.FieldType;
					object v = null;
					// For a null serialized field, Unity's serializer gives an empty string, array
					// or list and a new [Serializable] class object, but leaves a GameObject or
					// component reference null. On a component, this stub instead fills such a
					// reference with the scene's root controller of that type or with a new child
					// placeholder named after the field.
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (target is Component && ft != typeof(GameObject) && Creatable(ft) && RootComponent(ft) is Component root) v = root;
					else if (target is Component c2 && s_fillDepth <= 3 && (ft == typeof(GameObject) || Creatable(ft)))
					{
						GameObject go = NewPlaceholder(f.Name, c2.m_gameObject.m_transform);
						if (!s_filled.TryGetValue(c2, out var made)) s_filled[c2] = made = new List<KeyValuePair<FieldInfo, GameObject>>();
						made.Add(new KeyValuePair<FieldInfo, GameObject>(f, go));
						v = ft == typeof(GameObject) ? go : (object)go.GetComponent(ft);
					}
					else if (IsSerializableClass(ft)) { v = New(ft, null); Fill(v); }
					if (v != null) f.SetValue(target, v);
				}
			}
			catch (Exception e) { Debug.LogException(e); }
			finally { s_fillDepth--; }
		}

		// A reference to a scene's root controller points at the one the scene holds.
		static Component RootComponent(Type t)
		{
			return s_roots.Where(g => !g.m_destroyed && EngineHost.SceneRoots.Contains(g.name)).SelectMany(g => g.m_components).FirstOrDefault(x => t.IsInstanceOfType(x) && !x.m_destroyed);
		}

		// A field that Awake or Start set itself held nothing in the scene: the placeholder made for it goes.
		static void Prune(Behaviour b, bool started)
		{
			if (!s_filled.TryGetValue(b, out var made)) return;
			if (started) s_filled.Remove(b);
			foreach (var p in made.ToArray())
			{
				object v = p.Key.GetValue(b);
				if (Object.Alive(p.Value) && !ReferenceEquals(v is Component x ? x.m_gameObject : v, p.Value)) { made.Remove(p); p.Value.SetActive(false); Object.Destroy(p.Value); }
			}
		}

		// ---- finding ----
		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.m_transform.m_children.ToArray())
				foreach (GameObject g in Tree(t.m_gameObject)) yield return g;
		}
		internal static IEnumerable<GameObject> SceneObjects() { return s_roots.ToArray().SelectMany(Tree); }

		static Transform Child(Transform t, string name)
		{
			foreach (Transform c in t.m_children) if (c.m_gameObject.name == name && !c.m_destroyed) return c;
			return null;
		}

		internal static Transform FindPath(Transform t, string path, bool create)
		{
			if (path == null) return null;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = part == ".." ? t.m_parent : Child(t, part);
				if (next == null && create && part != "..") next = NewPlaceholder(part, t).m_transform;
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		internal static GameObject FindExisting(string path)
		{
			return string.IsNullOrEmpty(path) ? null : FindExisting(s_roots.Select(g => g.m_transform), path.Trim('/').Split('/'), 0)?.m_gameObject;
		}

		// A part NAME[n] is the n-th (from 1) of the siblings so named; NAME alone, the first of them that holds the rest of the path.
		static Transform FindExisting(IEnumerable<Transform> siblings, string[] parts, int i)
		{
			string name = parts[i];
			int open = name.LastIndexOf('['), n = 0;
			if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out n)) name = name.Substring(0, open);
			Transform[] named = siblings.Where(t => t.m_gameObject.name == name && !t.m_destroyed).ToArray();
			foreach (Transform t in n > 0 ? named.Skip(n - 1).Take(1) : named)
				if ((i + 1 == parts.Length ? t : FindExisting(t.m_children.ToArray(), parts, i + 1)) is Transform found) return found;
			return null;
		}

		internal static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
			string rest = parts.Length > 1 ? parts[1] : "";
			GameObject[] named = (name.StartsWith("/") ? s_roots.ToArray() : SceneObjects().ToArray()).Where(g => g.name == parts[0] && !g.m_destroyed).ToArray();
			// The second pass also accepts an inactive match. Unity's GameObject.Find returns only
			// active objects.
			GameObject found = null;
			foreach (bool activeOnly in new[] { true, false })
				foreach (GameObject g in named)
					if (found == null && FindPath(g.m_transform, rest, false) is Transform t && (!activeOnly || t.m_gameObject.activeInHierarchy)) found = t.m_gameObject;
			if (found != null) return found;
			GameObject first = named.FirstOrDefault(g => g.m_placeholder);
			if (first == null && named.Length > 0) return null;
			if (first == null && EngineHost.SceneRoots.Contains(parts[0])) return null;
			// If nothing matches and none of the rules above returns null, a placeholder (and the
			// rest of the path below it) is made and returned. Unity's GameObject.Find returns
			// null in that case.
			if (first == null) { first = NewPlaceholder(parts[0], null); Debug.Log("[engine] placeholder created by GameObject.Find: " + parts[0]); }
			return FindPath(first.m_transform, rest, true).m_gameObject;
		}

		internal static Object[] FindAll(Type type, bool all)
		{
			IEnumerable<GameObject> objs = all ? SceneObjects().Concat(Resources.Assets().OfType<GameObject>().SelectMany(Tree)) : SceneObjects().Where(g => g.activeInHierarchy);
			List<Object> found = new List<Object>();
			foreach (GameObject g in objs)
			{
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
			}
			if (all) found.AddRange(Resources.Assets().Where(o => type.IsInstanceOfType(o) && !(o is GameObject)));
			Object[] result = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			found.CopyTo(result);
			return result;
		}

		// ---- cloning ----
		internal static Object Instantiate(Object original)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = (original as GameObject) ?? (original as Component)?.m_gameObject;
			if (src == null)
			{
				Object copy = original.GetType().Assembly == s_engine ? original.CloneShallow() : (Object)New(original.GetType(), null);
				if (original.GetType().Assembly != s_engine) CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneNode(src, null, map);
			root.name = src.name + "(Clone)";
			root.m_transform.localPosition = src.m_transform.position;
			root.m_transform.localRotation = src.m_transform.rotation;
			foreach (KeyValuePair<object, object> p in map.ToArray())
				if (p.Key is Component c && !(c is Transform)) CopyFields(c, (Object)p.Value, map);
			// The clone's placeholders made for fields go as the original's would.
			foreach (KeyValuePair<object, object> p in map.ToArray())
				if (p.Key is Component c && s_filled.TryGetValue(c, out var made)) s_filled[(Component)p.Value] = made.Where(m => map.ContainsKey(m.Value)).Select(m => new KeyValuePair<FieldInfo, GameObject>(m.Key, (GameObject)map[m.Value])).ToList();
			RefreshTree(root, false);
			return (Object)map[original];
		}

		static GameObject CloneNode(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			GameObject d = parent == null ? new GameObject(s.name) : NewPlaceholder(s.name, parent);
			d.m_placeholder = s.m_placeholder;
			if (s.m_placeholder && s.m_transform.root.m_gameObject.m_asset) d.m_prefab = s;
			d.m_activeSelf = s.m_activeSelf;
			d.layer = s.layer;
			d.tag = s.tag;
			d.hideFlags = s.hideFlags;
			d.m_transform.localPosition = s.m_transform.localPosition;
			d.m_transform.localRotation = s.m_transform.localRotation;
			d.m_transform.localScale = s.m_transform.localScale;
			map[s] = d;
			map[s.m_transform] = d.m_transform;
			foreach (Component c in s.m_components)
				if (!(c is Transform) && !c.m_destroyed)
				{
					Component k = NewComponent(d, c.GetType());
					if (c is Behaviour b) ((Behaviour)k).m_enabled = b.m_enabled;
					map[c] = k;
				}
			foreach (Transform t in s.m_transform.m_children.ToArray()) if (!t.m_destroyed) CloneNode(t.m_gameObject, d.m_transform, map);
			return d;
		}

		static void CopyFields(Object src, Object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				if (t.Assembly == s_engine)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(dst, Copy(f.GetValue(src), map, 0));
			foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, 0));
		}

		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out object r)) return r;
			if (v is Object || depth > 8) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) n.Add(Copy(x, map, depth + 1));
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) n[Copy(e.Key, map, depth + 1)] = Copy(e.Value, map, depth + 1);
				return n;
			}
			bool engine = t.Assembly == s_engine && !typeof(Delegate).IsAssignableFrom(t);
			if (!engine && !IsSerializableClass(t)) return v;
			object c = engine ? s_memberwise.Invoke(v, null) : New(t, null);
			map[v] = c;
			if (!engine) foreach (FieldInfo f in SerializedFields(t)) f.SetValue(c, Copy(f.GetValue(v), map, depth + 1));
			else for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(c, Copy(f.GetValue(v), map, depth + 1));
			return c;
		}

		internal static Object Place(Object o, Vector3 position, Quaternion rotation)
		{
			Transform t = (o as GameObject)?.m_transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}

		// ---- destroying ----
		internal static void Destroy(Object obj, float delay)
		{
			if (Object.Alive(obj)) s_doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				RefreshTree(go, true);
				End(go);
				Transform p = go.m_transform.m_parent;
				if (p != null) Drop(p.m_children, go.m_transform); else RemoveRoot(go);
			}
			else if (obj is Transform) Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c is Behaviour b) { Refresh(b, true); if (b.m_awake) Send(b, "OnDestroy"); Drop(s_behaviours, b); }
				if (c is MonoBehaviour mb) { Scheduler.Stop(mb, x => true); Scheduler.CancelInvoke(mb, null); }
				c.m_destroyed = true;
				if (c.m_gameObject != null) Drop(c.m_gameObject.m_components, c);
			}
			else obj.m_destroyed = true;
		}

		static void End(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is Behaviour b) { if (b.m_awake) Send(b, "OnDestroy"); Drop(s_behaviours, b); }
				if (c is MonoBehaviour mb) { Scheduler.Stop(mb, x => true); Scheduler.CancelInvoke(mb, null); }
				c.m_destroyed = true;
			}
			go.m_destroyed = true;
			foreach (Transform t in go.m_transform.m_children.ToArray()) End(t.m_gameObject);
		}

		internal static void KeepOnLoad(Object target)
		{
			Transform t = (target as GameObject)?.m_transform ?? (target as Component)?.transform;
			// The target's root is kept even when the target is a child. Unity's DontDestroyOnLoad
			// works only on root objects, or components on them, and only warns for anything else.
			if (t != null) t.root.m_gameObject.m_keep = true;
		}

		// ---- scenes ----
		internal static void RequestLoad(string name, int index)
		{
			s_pending = true;
			s_pendingName = name;
			s_pendingIndex = index;
			LoadIfFree();
		}

		internal static void Deliver(Action input)
		{
			s_held++;
			try { input(); }
			finally { s_held--; }
			LoadIfFree();
		}

		// A load asked for outside a frame, a load and the host's input runs at once; else when they end.
		static void LoadIfFree()
		{
			// Outside a frame, with no scene load running and no host input being delivered, the
			// load is applied within LoadScene itself. If asked for inside a frame, it is applied
			// at the end of Frame. Unity's SceneManager.LoadScene completes only in the next
			// frame.
			if (s_pending && !s_inFrame && s_loading == 0 && s_held == 0) ApplyLoad();
		}

		static void ApplyLoad()
		{
			for (int guard = 0; s_pending && guard < 100; guard++)
			{
				s_pending = false;
				string name = s_pendingName;
				int index = s_pendingIndex;
				foreach (GameObject root in s_roots.ToArray()) if (!root.m_keep) DestroyNow(root);
				s_doomed.RemoveAll(p => !Object.Alive(p.Key));
				SceneName = name ?? "";
				SceneIndex = index;
				SceneTime = Time.time;
				s_loading++;
				try { string loaded = EngineHost.SceneLoader?.Invoke(name, index); if (loaded != null) SceneName = loaded; }
				catch (Exception e) { Debug.LogException(e); }
				finally { s_loading--; }
				// As in a scene load, the scene's behaviours wake once all of its objects are there.
				Behaviour[] woken = s_deferred.ToArray();
				s_deferred.Clear();
				foreach (Behaviour b in woken) if (!b.m_destroyed) Refresh(b, false);
			}
		}

		// ---- the frame ----
		internal static void Frame()
		{
			if (s_inFrame) return;
			s_inFrame = true;
			try
			{
				Time.Advance(EngineHost.FrameStep);
				Input.NextFrame();
				for (int pass = 0; pass < 10; pass++)
				{
					Behaviour[] fresh = s_behaviours.Where(b => b.m_live && !b.m_started).ToArray();
					if (fresh.Length == 0) break;
					foreach (Behaviour b in fresh) if (b.m_live && !b.m_started) { b.m_started = true; Send(b, "Start"); Prune(b, true); }
				}
				// At most ten FixedUpdate phases run in one frame. Unity limits catching up by its
				// maximum allowed timestep instead.
				for (int i = 0; i < 10 && Time.NextFixedStep(); i++) Phase("FixedUpdate");
				Time.s_inFixed = false;
				Phase("Update");
				Scheduler.Run(false);
				Phase("LateUpdate");
				Scheduler.Run(true);
				for (int guard = 0; guard < 10; guard++)
				{
					KeyValuePair<Object, float>[] due = s_doomed.Where(p => p.Value <= Time.time).ToArray();
					if (due.Length == 0) break;
					s_doomed.RemoveAll(p => p.Value <= Time.time);
					foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
				}
			}
			finally { s_inFrame = false; }
			if (s_movie) { s_movie = false; Broadcast("OnApplicationPause", true); Broadcast("OnApplicationPause", false); }
			if (s_pending) ApplyLoad();
		}

		static void Phase(string message)
		{
			foreach (Behaviour b in s_behaviours.ToArray()) if (b.m_live && b.m_started) Send(b, message);
		}

		internal static void Reset()
		{
			foreach (GameObject root in s_roots.ToArray()) DestroyNow(root);
			s_roots.Clear();
			s_behaviours.Clear();
			s_deferred.Clear();
			s_filled.Clear();
			s_doomed.Clear();
			Scheduler.Clear();
			Resources.Clear();
			s_pending = false;
			s_loading = s_depth = s_fillDepth = 0;
			SceneName = "";
			SceneIndex = -1;
			SceneTime = 0f;
			EngineHost.QuitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Debug.Reset();
		}
	}
}
