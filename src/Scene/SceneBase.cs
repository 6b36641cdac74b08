/*
 * Base scene component that runs a per-frame step machine: fade in, main, fade out, then load the
 * next level. Awake fetches the audio component and calls the load hooks, Start picks the first
 * step, and Update advances the steps while subclasses override the hooks. _GoNextScene begins the
 * exit, and once the fade ends, _LoadNextScene runs the unload hooks and loads the named level.
 */
using UnityEngine;

namespace Scene{
	//=============================================================
	public class SceneBase: MonoBehaviour {
		/// <summary>
		/// Bit masks kept in m_Flag and read or changed through ChkFlag, SetFlag and ResFlag.
		/// </summary>
		protected const uint FLAG_BGM_CONTINUE		= (1<<28);
		protected const uint FLAG_INIT_FADE_OK		= (1<<29);
		protected const uint FLAG_SKIP_FADE			= (1<<30);
	
		//=============================================================
		public enum eBaseStep {
			/// <summary>
			/// No case in Update handles None or End, so the machine idles in both.
			/// </summary>
			None	= -1,

			Start	= 0,
			FadeInWait,
			Main,
			FadeOutWait,
			End,

			Num,
		};
		//=============================================================
		private eBaseStep			m_BaseStep		= eBaseStep.None;
		protected	Lib.Audio		m_AudioManager;	// AudioManager

		private Draw.IntermissionEffector	m_Fade;			// フェード
		private string				m_NextSceneName;
		private uint				m_Flag;

		//=============================================================
		public virtual void Awake () {
			GameObject audioObj = Lib.Audio.GetInstance();
			m_AudioManager = audioObj.GetComponent<Lib.Audio>();
		
			_LoadGraphics();
			_LoadSound();
		}

		public virtual void Start () {
			// The flag must already be set when Start runs; skipping straight to Main also skips
			// the _OnMainScene call.
			if( ChkFlag( FLAG_SKIP_FADE ) ) {
				m_BaseStep = eBaseStep.Main;
			}
			else{
				m_BaseStep = eBaseStep.Start;
			}
		}

		public virtual void Update () {
			_InputCheck();

			switch( m_BaseStep ) {
			case eBaseStep.Start:
				_InitFade();
				_FadeIn();
				m_BaseStep = eBaseStep.FadeInWait;
				break;
			case eBaseStep.FadeInWait:
				// Without a fade effector _IsFade returns false, so this wait lasts a single
				// frame.
				if( ! _IsFade() ) {
					_OnMainScene();
					m_BaseStep = eBaseStep.Main;
				}
				break;
			case eBaseStep.Main:
				break;
			case eBaseStep.FadeOutWait:
				if( ! _IsFade() ) {
					_LoadNextScene();
					m_BaseStep = eBaseStep.End;
				}
				break;
			}
		}

		public virtual void LastUpdate() {
		}

		public virtual void OnDestroy () {
		}

		protected virtual void OnApplicationQuit() {
		}
		protected virtual void _LoadGraphics() {
		}
		protected virtual void _UnloadGraphics() {
		}

		protected virtual void _LoadSound() {
		}
		protected virtual void _UnloadSound() {
		}

		protected bool IsMainMode() {
			return ( m_BaseStep == eBaseStep.Main )? true: false;
		}

		//screenName
		protected virtual void _GoNextScene( string nextSceneName ) {
			// A null name is ignored and the current step is kept.
			if( nextSceneName == null ) {
				return;
			}

			m_NextSceneName = nextSceneName;
			// Both branches end in FadeOutWait; if no fade is animating, the next Update loads the
			// scene at once.
			if( ChkFlag( FLAG_SKIP_FADE ) ) {
				m_BaseStep = eBaseStep.FadeOutWait;
			}
			else {
				_FadeOut();
				m_BaseStep = eBaseStep.FadeOutWait;
			}
		}
		protected void _InitFade() {
			// If no direct child has this name, m_Fade becomes null and every fade helper turns
			// into a no-op.
			Transform intermission = this.gameObject.transform.FindChild( "Intermission" );
			m_Fade = ( intermission != null )? intermission.GetComponent<Draw.IntermissionEffector>(): null;

			ChkFlag( FLAG_INIT_FADE_OK );
		}
		protected bool _IsFade() {
			if( m_Fade == null ) {
				return false;
			}
			return m_Fade.IsAnimating();
		}
		protected void _FadeIn() {
			if( m_Fade == null ) {
				return;
			}
			m_Fade.OnFadeIn( null );
		}
		protected void _FadeOut() {
			if( m_Fade == null ) {
				return;
			}
			m_Fade.OnFadeOut( null );
		}

		
		protected virtual void _InputCheck() {
			// Update calls this every frame in every step, before the step switch.
			if( ! IsMainMode() ) {
				return;
			}
		}

		protected virtual void _OnMainScene() {
		}

		protected virtual void _OnEndScene() {
			_UnloadSound();
			_UnloadGraphics();
		}

		private void _LoadNextScene() {
			// Unload hooks run before the level load.
			_OnEndScene();

			string nextSceneName = m_NextSceneName;
			m_NextSceneName = null;

			Application.LoadLevel( nextSceneName );
		}

		/// <summary>
		/// True if any bit of the mask is set, so a multi-bit mask tests any, not all.
		/// </summary>
		protected bool ChkFlag( uint flag ) {
			return ( ( m_Flag & flag ) != 0 )? true: false;
		}
		protected void ClrFlag() {
			m_Flag = 0;
		}
		protected void SetFlag( uint flag ) {
			m_Flag |= flag;
		}
		protected void ResFlag( uint flag ) {
			m_Flag &= ~flag;
		}
	};
}
