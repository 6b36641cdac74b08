// Engine stand-in for UnityEngine's input and 2D collision types; the player's commands drive them (see README.md).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { Escape = 27 }

	/// <summary>The mouse (or one finger) as the engine driver sets it; Down/Up hold for the one frame.</summary>
	public static class Input {
		internal static Vector3 s_MousePosition;
		internal static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
		internal static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return s_Held[button]; }
		public static bool GetMouseButtonDown(int button) { return s_Down[button]; }
		public static bool GetMouseButtonUp(int button) { return s_Up[button]; }
		/// <summary>One finger while the button is held or released this frame.</summary>
		public static int touchCount { get { return (s_Held[0] || s_Up[0]) ? 1 : 0; } }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

		/// <summary>Called at the end of each frame: the one-frame states end.</summary>
		internal static void EndFrame() {
			for(int i = 0; i < 3; i++) { s_Down[i] = false; s_Up[i] = false; }
			s_KeysUp.Clear();
		}
	}

	public abstract class Collider2D: Behaviour {
		internal abstract bool OverlapPoint(Vector2 point);
	}

	/// <summary>A 1x1 box (scene files are not read, so size and offset keep their defaults) placed by its
	/// transform's world position and scale.</summary>
	public sealed class BoxCollider2D: Collider2D {
		internal Vector2 m_Size = new Vector2(1, 1);
		internal override bool OverlapPoint(Vector2 point) {
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position;
			float hw = Math.Abs(s.x * m_Size.x) / 2, hh = Math.Abs(s.y * m_Size.y) / 2;
			return Math.Abs(point.x - c.x) <= hw && Math.Abs(point.y - c.y) <= hh;
		}
	}

	public static class Physics2D {
		/// <summary>The enabled collider of an active object over the point; of several, the nearest to the
		/// camera (lowest z), and of equal z the one made or enabled last (a marker shown over a unit).</summary>
		public static Collider2D OverlapPoint(Vector2 point) {
			Collider2D best = null;
			float bestZ = 0;
			foreach(GameObject go in Engine.SceneObjects()) {
				if(!go.activeInHierarchy) continue;
				foreach(Component c in go.m_Components) {
					Collider2D col = c as Collider2D;
					if(col == null || col.m_Destroyed || !col.enabled || !col.OverlapPoint(point)) continue;
					float z = go.transform.position.z;
					if(ReferenceEquals(best, null) || z < bestZ || (z == bestZ && col.m_EnabledOrder > best.m_EnabledOrder)) { best = col; bestZ = z; }
				}
			}
			return best;
		}
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	/// <summary>The on-screen keyboard: what is typed on it is the next line of the player's input
	/// (Engine.In), read when it opens; it is then done at once and never stays visible. No line left: the text given.</summary>
	public sealed class TouchScreenKeyboard {
		public string text;
		public bool done { get { return true; } }
		public static bool isSupported { get { return true; } }
		public static bool visible { get { return false; } }
		TouchScreenKeyboard(string text) { this.text = text; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) {
			string typed = (Engine.In ?? Console.In).ReadLine();
			return new TouchScreenKeyboard(typed ?? text);
		}
	}
}
