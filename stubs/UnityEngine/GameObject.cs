// Stand-in for Unity's GameObject: a named node of the scene hierarchy holding components, active state and the Find/GetComponent look-ups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true, m_placeholder, m_asset, m_keep;
		// The placeholder prefab part this object was cloned from: a component found missing here was on the prefab.
		internal GameObject m_prefab;

		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_placeholder = Engine.CreatingPlaceholders;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.AddRoot(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf) return false;
				Transform p = m_transform.m_parent;
				return p == null ? !m_asset : p.m_gameObject.activeInHierarchy;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			m_activeSelf = value;
			Engine.RefreshTree(this, false);
		}
		public bool CompareTag(string tag) { return this.tag == tag; }

		// A component the game adds itself starts with its fields empty; only one that a placeholder holds is filled.
		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T), false); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, false); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			// On a placeholder, a missing component is created, added and returned, whereas
			// Unity's GetComponent returns null when the object has no such component.
			if (!m_placeholder || !Engine.Creatable(type) || EngineHost.NotHeld.Contains(type.Name)) return null;
			if (Object.Alive(m_prefab)) m_prefab.GetComponent(type);
			return Engine.AddComponent(this, type);
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return m_components.FirstOrDefault(c => c.GetType().Name == type && !c.m_destroyed); }
		public T[] GetComponents<T>() { return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component found = Collect(typeof(T), includeInactive).FirstOrDefault();
			// On a placeholder, a search that finds nothing creates the component on this object,
			// whereas Unity returns null.
			if (found == null && m_placeholder && Engine.Creatable(typeof(T))) found = Collect(typeof(T), true).FirstOrDefault() ?? Engine.AddComponent(this, typeof(T));
			return (T)(object)found;
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
				if (t.m_gameObject.activeInHierarchy) foreach (Component c in t.m_gameObject.m_components) if (c is T r && !c.m_destroyed) return r;
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = Collect(type, includeInactive).ToList();
			Component[] result = (Component[])Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Count);
			list.CopyTo(result);
			return result;
		}

		IEnumerable<Component> Collect(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (Component c in m_components.ToArray()) if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
			foreach (Transform child in m_transform.m_children.ToArray())
				foreach (Component c in child.m_gameObject.Collect(type, includeInactive)) yield return c;
		}

		public static GameObject Find(string name) { return Engine.Find(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, whereas Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}
}
