// Engine stand-in for UnityEngine's GameObject, Component, Behaviour and MonoBehaviour (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject: Object {
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		/// <summary>Stands for what a scene file or prefab would hold: a missing child or component is served on request.</summary>
		internal bool m_Served;
		/// <summary>An asset (prefab placeholder): not in the scene, no life cycle.</summary>
		internal bool m_Asset;
		internal bool m_KeepOnLoad;
		internal bool m_ActiveSelf = true;

		public GameObject(): this("New Game Object") {}
		public GameObject(string name) : this(name, false, false) {}
		internal GameObject(string name, bool served, bool asset) {
			this.name = name;
			m_Served = served;
			m_Asset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		internal bool activeInHierarchy { get {
			for(Transform t = m_Transform; t != null; t = t.m_Parent) if(!t.m_GameObject.m_ActiveSelf) return false;
			return !m_Asset && !m_Destroyed;
		} }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T: Component { return (T)AddComponent(typeof(T)); }
		/// <summary>The name is a component class's simple name, of the engine or of the game.</summary>
		public Component AddComponent(string className) {
			Type t = Engine.FindComponentType(className);
			if(t == null) { Engine.Print("AddComponent: no component class " + className); return null; }
			return AddComponent(t);
		}
		internal Component AddComponent(Type componentType) {
			Component c = Engine.CreateComponent(this, componentType);
			// TextMesh needs a MeshRenderer, which the engine adds with it.
			if(componentType == typeof(TextMesh) && !m_Components.Exists(x => x is MeshRenderer && !x.m_Destroyed)) Engine.CreateComponent(this, typeof(MeshRenderer));
			Engine.AwakeNew(c);
			return c;
		}

		public T GetComponent<T>() where T: Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string className) {
			Type t = Engine.FindComponentType(className);
			return t == null ? null : GetComponent(t);
		}
		internal Component GetComponent(Type type) {
			foreach(Component c in m_Components) if(!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			// Scene contents: a concrete component the scene would hold is served on request.
			if(m_Served && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
			return null;
		}

		/// <summary>Finds an object by name or /path; where none exists an empty root object of that name is made.</summary>
		public static GameObject Find(string name) {
			GameObject go = Engine.FindObject(name);
			if(go != null) return go;
			string[] parts = name.Trim('/').Split('/');
			GameObject root = Engine.FindObject("/" + parts[0]) ?? new GameObject(parts[0], true, false);
			if(parts.Length == 1) return root;
			Transform t = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
			return t == null ? null : t.gameObject;
		}
	}

	public abstract class Component: Object {
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T GetComponent<T>() where T: Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string className) { return m_GameObject.GetComponent(className); }
	}

	public class Behaviour: Component {
		static long s_Order;
		bool m_Enabled = true;
		/// <summary>When it was made or last enabled (Physics2D.OverlapPoint: of equal z, the latest wins).</summary>
		internal long m_EnabledOrder = ++s_Order;

		public bool enabled {
			get { return m_Enabled; }
			set { if(value && !m_Enabled) m_EnabledOrder = ++s_Order; m_Enabled = value; }
		}
	}

	public class MonoBehaviour: Behaviour {
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(routine, this);
			m_Coroutines.Add(co);
			co.Step();	// runs at once up to its first yield, as in the engine
			return co;
		}
	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds: YieldInstruction {
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>A running IEnumerator; stepped once a frame after LateUpdate.</summary>
	public sealed class Coroutine: YieldInstruction {
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal readonly MonoBehaviour m_Owner;
		internal bool m_Done;
		internal readonly int m_Frame = Time.s_FrameCount;
		float m_WaitUntil = -1;
		object m_Current;

		internal Coroutine(IEnumerator routine, MonoBehaviour owner) { m_Stack.Push(routine); m_Owner = owner; }

		internal void Step() {
			if(m_Done) return;
			// Still waiting on what the routine last yielded?
			if(m_Current is WaitForSeconds && Time.time < m_WaitUntil) return;
			if(m_Current is WWW && !((WWW)m_Current).isDone) return;
			if(m_Current is Coroutine && !((Coroutine)m_Current).m_Done) return;
			while(m_Stack.Count > 0) {
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch(Exception e) { Engine.ReportException(e); m_Done = true; return; }
				if(!more) { m_Stack.Pop(); m_Current = null; continue; }
				m_Current = top.Current;
				if(m_Current is IEnumerator) { m_Stack.Push((IEnumerator)m_Current); m_Current = null; continue; }
				if(m_Current is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)m_Current).m_Seconds;
				return;
			}
			m_Done = true;
		}
	}
}
