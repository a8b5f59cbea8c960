// Stand-in for Unity's Transform: parent/children hierarchy, local and world position, rotation and scale, and the path look-up.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_pos, m_scale = new Vector3(1f, 1f, 1f);
		Quaternion m_rot = new Quaternion(0f, 0f, 0f, 1f);

		internal Transform() { }

		public Vector3 localPosition { get { return m_pos; } set { m_pos = value; } }
		public Quaternion localRotation { get { return m_rot; } set { m_rot = value; } }
		public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }
		public Vector3 localEulerAngles { get { return m_rot.eulerAngles; } set { m_rot = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 position
		{
			get { return m_parent == null ? m_pos : m_parent.TransformPoint(m_pos); }
			set { m_pos = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_rot : Mul(m_parent.rotation, m_rot); }
			set { m_rot = m_parent == null ? value : Mul(Inv(m_parent.rotation), value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 lossyScale
		{
			get { Vector3 p = m_parent == null ? new Vector3(1f, 1f, 1f) : m_parent.lossyScale; return new Vector3(p.x * m_scale.x, p.y * m_scale.y, p.z * m_scale.z); }
		}
		public Vector3 forward { get { return Rot(rotation, new Vector3(0f, 0f, 1f)); } set { rotation = Quaternion.LookRotation(value, new Vector3(0f, 1f, 0f)); } }
		public Vector3 up { get { return Rot(rotation, new Vector3(0f, 1f, 0f)); } }
		public Vector3 right { get { return Rot(rotation, new Vector3(1f, 0f, 0f)); } }

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public int GetChildCount() { return m_children.Count; }
		public Transform GetChild(int index)
		{
			while (m_gameObject.m_placeholder && index >= m_children.Count && index < 1000) Engine.NewPlaceholder("child" + m_children.Count, this);
			return m_children[index];
		}
		public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }
		public void SetAsLastSibling() { if (m_parent != null) { m_parent.m_children.Remove(this); m_parent.m_children.Add(this); } }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform parent) { for (Transform t = this; t != null; t = t.m_parent) if (t == parent) return true; return false; }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_parent || m_gameObject.m_destroyed) return;
			for (Transform t = parent; t != null; t = t.m_parent) if (t == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (m_parent != null) m_parent.m_children.Remove(this); else Engine.RemoveRoot(m_gameObject);
			m_parent = parent;
			if (parent != null) parent.m_children.Add(this); else Engine.AddRoot(m_gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 p = parent == null ? new Vector3(1f, 1f, 1f) : parent.lossyScale;
				m_scale = new Vector3(Div(scale.x, p.x), Div(scale.y, p.y), Div(scale.z, p.z));
			}
			Engine.RefreshTree(m_gameObject, false);
		}
		public void DetachChildren() { foreach (Transform t in m_children.ToArray()) t.SetParent(null); }

		public Transform Find(string name) { return Engine.FindPath(this, name, m_gameObject.m_placeholder); }
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = m_pos + Rot(m_rot, new Vector3(p.x * m_scale.x, p.y * m_scale.y, p.z * m_scale.z));
			return m_parent == null ? q : m_parent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Rot(Inv(m_rot), (m_parent == null ? p : m_parent.InverseTransformPoint(p)) - m_pos);
			return new Vector3(Div(q.x, m_scale.x), Div(q.y, m_scale.y), Div(q.z, m_scale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return Rot(rotation, d); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Rot(Inv(rotation), d); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo) { Turn(Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z), relativeTo); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { Turn(AngleAxis(angle, axis), relativeTo); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = AngleAxis(angle, axis);
			position = point + Rot(q, position - point);
			rotation = Mul(q, rotation);
		}
		public void LookAt(Transform target) { LookAt(target.position, new Vector3(0f, 1f, 0f)); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0f, 1f, 0f)); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.x != 0f || d.y != 0f || d.z != 0f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		void Turn(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) m_rot = Mul(m_rot, q); else rotation = Mul(q, rotation);
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		static Quaternion Inv(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f) n = 1f;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}
		static Vector3 Rot(Quaternion q, Vector3 v)
		{
			Quaternion r = Mul(Mul(q, new Quaternion(v.x, v.y, v.z, 0f)), Inv(q));
			return new Vector3(r.x, r.y, r.z);
		}
		static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			if (len == 0f) return new Quaternion(0f, 0f, 0f, 1f);
			float h = angle * (float)Math.PI / 360f, s = (float)Math.Sin(h) / len;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}
	}
}
