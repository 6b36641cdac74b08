// Engine stand-in for UnityEngine.Transform (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Position, Euler rotation and scale relative to the parent; the children in order.</summary>
	public class Transform: Component, IEnumerable {
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Vector3 m_LocalEuler = Vector3.zero;
		Vector3 m_LocalScale = Vector3.one;

		internal Transform() {}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		/// <summary>Read back as the engine does, each angle in [0, 360) (the engine keeps a rotation, not the angles set).</summary>
		public Vector3 localEulerAngles { get { return new Vector3(Angle(m_LocalEuler.x), Angle(m_LocalEuler.y), Angle(m_LocalEuler.z)); } set { m_LocalEuler = value; } }
		static float Angle(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position {
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		internal Vector3 eulerAngles { get {
			Vector3 e = m_LocalEuler;
			for(Transform p = m_Parent; p != null; p = p.m_Parent) e += p.m_LocalEuler;
			return e;
		} }
		internal Vector3 lossyScale { get {
			Vector3 s = m_LocalScale;
			for(Transform p = m_Parent; p != null; p = p.m_Parent) s = Vector3.Scale(s, p.m_LocalScale);
			return s;
		} }

		public Transform parent {
			get { return m_Parent; }
			set { SetParent(value); }
		}
		/// <summary>Keeps the local values, as the old parent property does in 2D use.</summary>
		internal void SetParent(Transform newParent) {
			if(m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if(newParent != null) newParent.m_Children.Add(this);
		}
		internal Transform root { get { Transform t = this; while(t.m_Parent != null) t = t.m_Parent; return t; } }
		public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

		/// <summary>Child by name or relative /path. A served object (scene or prefab) answers a missing
		/// child with a new empty one, standing for what its scene file holds.</summary>
		public Transform Find(string name) {
			Transform t = this;
			foreach(string part in name.Split('/')) {
				if(part.Length == 0) continue;
				Transform next = null;
				foreach(Transform c in t.m_Children) if(!c.m_GameObject.m_Destroyed && c.m_GameObject.name == part) { next = c; break; }
				if(next == null) {
					if(!t.m_GameObject.m_Served) return null;
					GameObject go = new GameObject(part, true, t.m_GameObject.m_Asset);
					go.transform.SetParent(t);
					next = go.transform;
				}
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>Local point to world: scale, rotate (Z, X, then Y), move; then the parent's.</summary>
		internal Vector3 TransformPoint(Vector3 p) {
			Vector3 w = m_LocalPosition + Rotate(m_LocalEuler, Vector3.Scale(m_LocalScale, p));
			return m_Parent == null ? w : m_Parent.TransformPoint(w);
		}
		internal Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 l = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			l = RotateBack(m_LocalEuler, l - m_LocalPosition);
			return new Vector3(Div(l.x, m_LocalScale.x), Div(l.y, m_LocalScale.y), Div(l.z, m_LocalScale.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		static Vector3 Rotate(Vector3 e, Vector3 v) {
			v = RotZ(v, e.z); v = RotX(v, e.x); return RotY(v, e.y);
		}
		static Vector3 RotateBack(Vector3 e, Vector3 v) {
			v = RotY(v, -e.y); v = RotX(v, -e.x); return RotZ(v, -e.z);
		}
		static Vector3 RotZ(Vector3 v, float deg) {
			if(deg == 0) return v;
			double r = deg * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}
		static Vector3 RotX(Vector3 v, float deg) {
			if(deg == 0) return v;
			double r = deg * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3(v.x, (float)(v.y * c - v.z * s), (float)(v.y * s + v.z * c));
		}
		static Vector3 RotY(Vector3 v, float deg) {
			if(deg == 0) return v;
			double r = deg * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(-v.x * s + v.z * c));
		}
	}
}
