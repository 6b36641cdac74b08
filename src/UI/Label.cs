/*
 * Wraps a TextMesh in a hidden child object and keeps it in step with the inspector fields. Awake
 * destroys any earlier "Main Text" child and builds a new one carrying TextMesh, Lib.Trans and
 * Lib.Rend. It then calls _Apply, which OnValidate also calls. Rich-text mode is kept as a bit in
 * m_Flag and copied to the mesh whenever text or fields are applied. The runtime properties write
 * straight to the mesh or renderer and leave the serialized fields unchanged.
 */
using UnityEngine;

namespace UI {
	[ExecuteInEditMode]
	public sealed class Label: MonoBehaviour {
		public void Awake() {
			// DestroyImmediate
			Transform tx = gameObject.transform.FindChild("Main Text");
			// Removes the text child built by an earlier Awake, since this component also runs in
			// edit mode.
			if(tx != null) {
				tx.parent = null;
				GameObject.DestroyImmediate(tx.gameObject);
			}
			// Main Text
			m_TextObj = new GameObject("Main Text");
			m_TextObj.transform.parent = transform;
			m_TextObj.transform.localPosition = Vector3.zero;
			m_TextObj.transform.localScale = Vector3.one;
			m_TextObj.hideFlags |= HideFlags.HideInHierarchy;
			m_Mesh = m_TextObj.AddComponent("TextMesh") as TextMesh;
			// The MeshRenderer is fetched rather than added, and _Apply checks it for null before
			// use.
			m_MeshRend = m_TextObj.GetComponent("MeshRenderer") as MeshRenderer;
			m_Trans = m_TextObj.AddComponent("Trans") as Lib.Trans;
			m_Rend = m_TextObj.AddComponent("Rend") as Lib.Rend;
			
			
			// Apply
			_Apply();
		}
		
		public void OnValidate() {
			_Apply();
		}
		
		/// <summary>
		/// When no m_Font is assigned, the built-in Arial font is used, and the renderer's material
		/// is taken from whichever font was chosen.
		/// </summary>
		private void _Apply() {
			if(m_Mesh != null) {
				Font font = null;
				if(m_Font != null) {
					font = m_Font;
				} else {
					font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
				}
				m_Mesh.font = font;
				if(m_MeshRend != null) {
					m_MeshRend.material = font.material;
				}
				m_Mesh.fontSize = m_FontSize;
				m_Mesh.color = m_FontColor;
				m_Mesh.text = m_Text;
				m_Mesh.anchor = m_Anchor;
				
				_ApplyRichText();
			}
			// Sorting layer and order go on the child's renderer, not on this object.
			if(m_TextObj != null) {
				m_TextObj.renderer.sortingLayerName = m_SortingLayerName;
				m_TextObj.renderer.sortingOrder = m_OrderInLayer;
			}
		}
		private void _ApplyRichText() {
			if(ChkFlag(FLAG_RICH_TEXT)) {
				m_Mesh.richText = true;
			} else {
				m_Mesh.richText = false;
			}
		}
		
		private bool ChkFlag(uint flag) {
			return ((m_Flag & flag) != 0)? true: false;
		}
		
		private void ClrFlag() {
			m_Flag = 0;
		}
		
		private void SetFlag(uint flag) {
			m_Flag |= flag;
		}
		
		private void ResFlag(uint flag) {
			m_Flag &= ~flag;
		}
		
		public Lib.Trans trans { get {
			return m_Trans;
		} }
		
		public Lib.Rend rend { get {
			return m_Rend;
		} }
		
		public int ID { get {
			return m_ID;
		} }
		
		/// <summary>
		/// Setting the text also re-applies the rich-text flag to the mesh.
		/// </summary>
		public string text { get {
			return m_Mesh.text;
		} set {
			m_Mesh.text = value;
			
			_ApplyRichText();
		} }
		
		/// <summary>
		/// Only the flag changes here; the mesh picks it up the next time text is set or _Apply
		/// runs.
		/// </summary>
		public bool isRichText { get {
			return ChkFlag(FLAG_RICH_TEXT);
		} set {
			if(value) {
				SetFlag(FLAG_RICH_TEXT);
			} else {
				ResFlag(FLAG_RICH_TEXT);
			}
		} }
		
		public Color color { get {
			return m_Mesh.color;
		} set {
			m_Mesh.color = value;
		} }
		
		/// <summary>
		/// Color is a struct, so it is copied, its alpha is changed, and the whole value is written
		/// back.
		/// </summary>
		public float alpha { get {
			return m_Mesh.color.a;
		} set {
			Color col = m_Mesh.color;
			col.a = value;
			m_Mesh.color = col;
		} }
		
		public TextAnchor anchor { get {
			return m_Mesh.anchor;
		} set {
			m_Mesh.anchor = value;
		} }
		
		public string sortingLayerName { get {
			return m_TextObj.renderer.sortingLayerName;
		} set {
			m_TextObj.renderer.sortingLayerName = value;
		} }
		
		public int orderInLayer { get {
			return m_TextObj.renderer.sortingOrder;
		} set {
			m_TextObj.renderer.sortingOrder = value;
		} }
		
		/// <summary>
		/// Visibility goes through the Lib.Rend added in Awake.
		/// </summary>
		public bool visible { get {
			return m_Rend.visible;
		} set {
			m_Rend.visible = value;
		} }
		
		public int m_ID = -1;
		
		GameObject m_TextObj;
		TextMesh m_Mesh;
		MeshRenderer m_MeshRend;
		Lib.Trans m_Trans;
		Lib.Rend m_Rend;
		
		public string m_Text;
		public Font m_Font;
		public int m_FontSize;
		public TextAnchor m_Anchor;
		/// <summary>
		/// Text is white unless the inspector changes it.
		/// </summary>
		public Color m_FontColor = Color.white;
		public string m_SortingLayerName;
		public int m_OrderInLayer;
		
		uint m_Flag;
		
		/// <summary>
		/// Bit value 1 in m_Flag turns on rich-text markup.
		/// </summary>
		static readonly uint FLAG_RICH_TEXT		= (1 << 0);
	}
}
