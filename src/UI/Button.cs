/*
 * Builds a two-state sprite button. Awake rebuilds two hidden child objects, one for the default
 * sprite and one for the pushed sprite, each with its own SpriteRenderer and Lib.SpriteRend.
 * _Apply copies the inspector fields onto both renderers, both from Awake and from each
 * OnValidate. Unity mouse events drive a small bit-flag state machine in m_Flag, which swaps which
 * child is visible and, on release, calls the registered callback with m_ID. Because the component
 * runs in edit mode, Awake first removes any child of the same name built by an earlier run.
 */
using UnityEngine;

namespace UI {
	[ExecuteInEditMode]
	public sealed class Button: MonoBehaviour {
		public void Awake() {
			// DestroyImmediate
			Lib.SpriteRend rt = (Lib.SpriteRend)gameObject.transform.GetComponent<Lib.SpriteRend>();
			if(rt != null) {
				GameObject.DestroyImmediate(rt);
			}
			// SpriteRend
			gameObject.AddComponent("SpriteRend");
			
			
			// DestroyImmediate
			Transform tx1 = gameObject.transform.FindChild("Default Button");
			// A child left by an earlier Awake is detached from this transform and then destroyed
			// immediately, so the new child does not sit beside it.
			if(tx1 != null) {
				GameObject go1 = tx1.gameObject;
				if(go1 != null) {
					go1.transform.parent = null;
					GameObject.DestroyImmediate(go1);
				}
			}
			// Default Button
			m_Default = new GameObject("Default Button");
			m_Default.transform.parent = transform;
			m_Default.transform.localPosition = Vector3.zero;
			m_Default.transform.localScale = Vector3.one;
			// The child stays out of the Hierarchy window; its sprite and sorting come from this
			// component's fields through _Apply.
			m_Default.hideFlags |= HideFlags.HideInHierarchy;
			m_DefaultSprRend = m_Default.AddComponent("SpriteRenderer") as SpriteRenderer;
			m_DefaultRend = m_Default.AddComponent("SpriteRend") as Lib.SpriteRend;
			// The button starts in its released look: the default child is visible and the pushed
			// child below is hidden.
			m_DefaultRend.visible = true;
			
			
			// DestroyImmediate
			Transform tx2 = gameObject.transform.FindChild("Pushed Button");
			if(tx2 != null) {
				GameObject go2 = tx2.gameObject;
				if(go2 != null) {
					go2.transform.parent = null;
					GameObject.DestroyImmediate(go2);
				}
			}
			// Pushed Button
			m_Pushed = new GameObject("Pushed Button");
			m_Pushed.transform.parent = transform;
			m_Pushed.transform.localPosition = Vector3.zero;
			m_Pushed.transform.localScale = Vector3.one;
			m_Pushed.hideFlags |= HideFlags.HideInHierarchy;
			m_PushedSprRend = m_Pushed.AddComponent("SpriteRenderer") as SpriteRenderer;
			m_PushedRend = m_Pushed.AddComponent("SpriteRend") as Lib.SpriteRend;
			m_PushedRend.visible = false;
			
			// Apply
			_Apply();
		}
		
		/// <summary>
		/// A press starts a gesture. PUSHED marks the button as held and ACT_OK marks the pointer
		/// as still over it. The press is ignored when the button is disabled or already held.
		/// </summary>
		public void OnMouseDown() {
			if(ChkFlag(FLAG_UNABLED)) return;
			
			if(!ChkFlag(FLAG_PUSHED)) {
				SetFlag(FLAG_PUSHED|FLAG_ACT_OK);
				
				m_DefaultRend.visible = false;
				m_PushedRend.visible = true;
			}
		}
		
		/// <summary>
		/// Re-entering during a held press restores ACT_OK and the pushed look; entering without a
		/// press changes nothing.
		/// </summary>
		public void OnMouseEnter() {
			if(ChkFlag(FLAG_UNABLED)) return;
			
			if(ChkFlag(FLAG_PUSHED)) {
				SetFlag(FLAG_ACT_OK);
				
				m_DefaultRend.visible = false;
				m_PushedRend.visible = true;
			}
		}
		
		/// <summary>
		/// Leaving during a held press clears ACT_OK, so a release outside will not fire the
		/// callback, and shows the default look again.
		/// </summary>
		public void OnMouseExit() {
			if(ChkFlag(FLAG_UNABLED)) return;
			
			if(ChkFlag(FLAG_PUSHED)) {
				ResFlag(FLAG_ACT_OK);
				
				m_DefaultRend.visible = true;
				m_PushedRend.visible = false;
			}
		}
		
		/// <summary>
		/// Example: down sets flags 2|4=6 and exit leaves 2, so up gives no callback; with down,
		/// exit, enter (back to 6), up calls m_Callback(m_ID). Both bits are then cleared.
		/// </summary>
		public void OnMouseUp() {
			if(ChkFlag(FLAG_UNABLED)) return;
			
			if(ChkFlag(FLAG_PUSHED)) {
				m_DefaultRend.visible = true;
				m_PushedRend.visible = false;
				
				if(ChkFlag(FLAG_ACT_OK)) {
					if(m_Callback != null) {
						m_Callback(m_ID);
					}
				}
				
				ResFlag(FLAG_PUSHED|FLAG_ACT_OK);
			}
		}
		
		public void OnValidate() {
			_Apply();
		}
		
		/// <summary>
		/// Copies the inspector fields onto both SpriteRenderers. OnValidate can also call this,
		/// and the null checks skip any renderer that Awake has not created yet.
		/// </summary>
		private void _Apply() {
			if(m_DefaultSprRend != null) {
				m_DefaultSprRend.sprite = m_DefaultSprite;
				m_DefaultSprRend.sortingLayerName = m_SortingLayerName;
				m_DefaultSprRend.sortingOrder = m_OrderInLayer;
			}
			if(m_PushedSprRend != null) {
				m_PushedSprRend.sprite = m_PushedSprite;
				m_PushedSprRend.sortingLayerName = m_SortingLayerName;
				m_PushedSprRend.sortingOrder = m_OrderInLayer;
			}
		}
		
		/// <summary>
		/// Returns true if any bit of the given mask is set, not only when all of them are.
		/// </summary>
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
		
		public int ID { get {
			return m_ID;
		} }
		
		/// <summary>
		/// Setting clears any press in progress and shows or hides the button to match, so a
		/// disabled button is also invisible. PUSHED is cleared first, so enabling shows the
		/// default sprite.
		/// </summary>
		public bool touchable { get {
			return !ChkFlag(FLAG_UNABLED);
		} set {
			ResFlag(FLAG_PUSHED|FLAG_ACT_OK);
			visible = value;
			
			if(value) {
				ResFlag(FLAG_UNABLED); // enable the @Button.
			} else {
				SetFlag(FLAG_UNABLED); // disable the @Button.
			}
		} }
		
		public PushedCallback pushedCallback { set {
			m_Callback = value;
		} }
		
		public Color color { get {
			return m_DefaultRend.color;
		} set {
			m_DefaultRend.color = value;
			m_PushedRend.color = value;
		} }
		
		public float alpha { get {
			return m_DefaultRend.alpha;
		} set {
			m_DefaultRend.alpha = value;
			m_PushedRend.alpha = value;
		} }
		
		public Sprite defaultSprite { get {
			return m_DefaultSprRend.sprite;
		} set {
			m_DefaultSprRend.sprite = value;
		} }
		
		public Sprite pushedSprite { get {
			return m_PushedSprRend.sprite;
		} set {
			m_PushedSprRend.sprite = value;
		} }
		
		/// <summary>
		/// The getter reads only the default child, while the setter keeps both children in step;
		/// orderInLayer works the same way.
		/// </summary>
		public string sortingLayerName { get {
			return m_DefaultSprRend.sortingLayerName;
		} set {
			m_DefaultSprRend.sortingLayerName = value;
			m_PushedSprRend.sortingLayerName = value;
		} }
		
		public int orderInLayer { get {
			return m_DefaultSprRend.sortingOrder;
		} set {
			m_DefaultSprRend.sortingOrder = value;
			m_PushedSprRend.sortingOrder = value;
		} }
		
		/// <summary>
		/// The getter reports the default child's visibility and falls back to the pushed child
		/// when the default one is missing. Setting true shows the child that matches the PUSHED
		/// flag, and false hides both. Unity's implicit bool check skips destroyed components.
		/// </summary>
		public bool visible { get {
			if(m_DefaultRend) return m_DefaultRend.visible;
			if(m_PushedRend) return m_PushedRend.visible;
			return false;
		} set {
			if(value) {
				if(ChkFlag(FLAG_PUSHED)) {
					if(m_DefaultRend) m_DefaultRend.visible = false;
					if(m_PushedRend) m_PushedRend.visible = true;
				} else {
					if(m_DefaultRend) m_DefaultRend.visible = true;
					if(m_PushedRend) m_PushedRend.visible = false;
				}
			} else {
				if(m_DefaultRend) m_DefaultRend.visible = false;
				if(m_PushedRend) m_PushedRend.visible = false;
			}
		} }
		
		/// <summary>
		/// Receives the m_ID of the button that was released.
		/// </summary>
		public delegate void PushedCallback(int id);
		
		/// <summary>
		/// Public so it can be set in the inspector; it is -1 until assigned.
		/// </summary>
		public int m_ID = -1;
		
		PushedCallback m_Callback;
		
		GameObject m_Default;
		SpriteRenderer m_DefaultSprRend;
		Lib.SpriteRend m_DefaultRend;
		GameObject m_Pushed;
		SpriteRenderer m_PushedSprRend;
		Lib.SpriteRend m_PushedRend;
		
		public Sprite m_DefaultSprite;
		public Sprite m_PushedSprite;
		public string m_SortingLayerName;
		public int m_OrderInLayer;
		
		/// <summary>
		/// A bit set built from the FLAG_ constants; 0 means enabled and released.
		/// </summary>
		uint m_Flag;
		
		/// <summary>
		/// Values 1, 2 and 4: disabled, held down, and pointer still over the button.
		/// </summary>
		static readonly uint FLAG_UNABLED		= (1 << 0);
		static readonly uint FLAG_PUSHED		= (1 << 1);
		static readonly uint FLAG_ACT_OK		= (1 << 2);
	}
}
