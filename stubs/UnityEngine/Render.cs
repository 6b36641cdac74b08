// Engine stand-in for UnityEngine's drawing types: nothing is drawn, each keeps the values set (see README.md).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public abstract class Renderer: Component {
		public bool enabled = true;
		Material m_Material;
		bool m_OwnMaterial;
		/// <summary>As in the engine: reading it gives this renderer its own copy of an assigned (shared) material.</summary>
		public Material material {
			get {
				if(ReferenceEquals(m_Material, null)) m_Material = new Material(name);
				else if(!m_OwnMaterial) m_Material = new Material(m_Material);
				m_OwnMaterial = true;
				return m_Material;
			}
			set { m_Material = value; m_OwnMaterial = false; }
		}
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public sealed class SpriteRenderer: Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class MeshRenderer: Renderer {}

	/// <summary>Needs a MeshRenderer, which the engine adds with it.</summary>
	public sealed class TextMesh: Component {
		public string text = "";
		public Font font;
		public int fontSize;
		public Color color = Color.white;
		public TextAnchor anchor;
		public bool richText = true;
	}

	/// <summary>The old full-screen image (pixel inset on the screen).</summary>
	public sealed class GUITexture: Behaviour {
		public Rect pixelInset;
	}

	public class Material: Object {
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
		public Material(Material source) {
			name = source.name; color = source.color;
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
		}
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }
	}

	public class Texture: Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public sealed class Texture2D: Texture {
		internal byte[] m_Data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Reads the size from PNG or JPEG data; nothing is decoded further.</summary>
		public bool LoadImage(byte[] data) {
			m_Data = data;
			if(data == null || data.Length < 24) return false;
			if(data[0] == 0x89 && data[1] == 'P') {
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			for(int i = 2; i + 9 < data.Length; ) {
				if(data[i] != 0xFF) break;
				int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
				if(marker >= 0xC0 && marker <= 0xC3) {
					height = (data[i + 5] << 8) | data[i + 6];
					width = (data[i + 7] << 8) | data[i + 8];
					return true;
				}
				i += 2 + len;
			}
			return false;
		}
	}

	public sealed class Sprite: Object {
		internal Texture2D m_Texture;
		internal Rect m_Rect;
		internal float m_PixelsPerUnit = 100;
		internal Sprite(string name) { this.name = name; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			Sprite s = new Sprite(texture == null ? "" : texture.name);
			s.m_Texture = texture;
			s.m_Rect = rect;
			s.m_PixelsPerUnit = pixelsPerUnit;
			return s;
		}
	}

	public sealed class Font: Object {
		Material m_Material;
		internal Font(string name) { this.name = name; }
		public Material material { get { if(ReferenceEquals(m_Material, null)) m_Material = new Material(name); return m_Material; } set { m_Material = value; } }
	}

	/// <summary>The one fixed orthographic camera: a 640x1136 screen, 100 pixels a unit, world (0,0) at
	/// the screen's centre (ortho size 5.68), standing at z -10.</summary>
	public sealed class Camera: Behaviour {
		const float PixelsPerUnit = 100f;
		static Camera s_Main;
		public static Camera main { get {
			if(IsNull(s_Main)) {
				GameObject go = new GameObject("Main Camera", false, true);
				s_Main = go.AddComponent<Camera>();
				go.transform.position = new Vector3(0, 0, -10);
			}
			return s_Main;
		} }
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
		}
		internal Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) * PixelsPerUnit + Screen.width / 2f, (w.y - c.y) * PixelsPerUnit + Screen.height / 2f, w.z - c.z);
		}
	}

	//---- Immediate-mode GUI: used only to measure text; nothing is drawn ----
	public class GUIContent {
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		internal int m_PaddingH;
		/// <summary>Width: half the font size for each narrow (ASCII) character, the full size for a wide one,
		/// plus the style's side padding; height: one line.</summary>
		public Vector2 CalcSize(GUIContent content) {
			int size = fontSize > 0 ? fontSize : 13;
			float w = 0;
			foreach(char ch in content.text ?? "") w += (ch < 0x80 || (ch >= 0xFF61 && ch <= 0xFF9F)) ? size / 2f : size;
			return new Vector2(w + m_PaddingH, size + 4);
		}
	}

	public class GUISkin {
		readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string styleName) {
			GUIStyle s;
			if(!m_Styles.TryGetValue(styleName, out s)) { s = new GUIStyle(); s.m_PaddingH = styleName == "Box" ? 8 : 0; m_Styles[styleName] = s; }
			return s;
		}
	}

	public static class GUI {
		public static readonly GUISkin skin = new GUISkin();
		public static void Label(Rect position, string text, GUIStyle style) {}
	}
}
