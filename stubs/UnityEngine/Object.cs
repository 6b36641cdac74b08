// Engine stand-in for UnityEngine.Object (Unity is not on these machines; see README.md).
using System;

namespace UnityEngine {
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	/// <summary>Base of every engine object. A destroyed object compares equal to null, as in the engine.</summary>
	public class Object {
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public HideFlags hideFlags;

		public override string ToString() { return name; }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); return o; }
		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if(an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) { return Engine.Clone(original); }
		public static T Instantiate<T>(T original) where T: Object { return (T)Engine.Clone(original); }
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>The object's root is kept when a level is loaded.</summary>
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if(go == null) return;
			go.transform.root.gameObject.m_KeepOnLoad = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode: Attribute {}
}
