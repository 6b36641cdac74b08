/*
 * Fades a full-screen curtain sprite on this same GameObject and runs a callback once the fade
 * ends. OnFadeIn snaps the alpha to 1 and OnFadeOut keeps the current alpha. Either call sets a
 * step, and Update then moves m_Alpha by deltaTime/FADE_TIME each frame, so a full fade takes 0.25
 * seconds. When the alpha reaches its limit, _End clears the step and runs the stored callback.
 */
using UnityEngine;

namespace Draw
{
	/// <summary>
	/// 場面転換のフェード。シーンの "Intermission" 子オブジェクトにある全画面の幕のスプライトを
	/// FadeIn で不透明から透明へ、FadeOut で透明から不透明へ変え、終わったらコールバックを呼ぶ。
	/// </summary>
	public class IntermissionEffector : MonoBehaviour
	{
		//----------------------------------------------------
		public delegate void FadeEndCallback();

		//----------------------------------------------------
		private enum eStep {
			None = -1,
			FadeIn,
			FadeOut,
		};

		//----------------------------------------------------
		private const float	FADE_TIME = 0.25f;		// フェードにかかる時間（秒）

		//----------------------------------------------------
		private eStep			m_Step = eStep.None;
		/// <summary>
		/// The fade works on this value; the renderer only sees it through _SetAlpha.
		/// </summary>
		private float			m_Alpha = 0.0f;			// 幕の不透明度
		private FadeEndCallback	m_Callback = null;

		//----------------------------------------------------
		public void Update()
		{
			switch( m_Step ) {
			case eStep.FadeIn:
				// At 60 fps the step is about 0.0167/0.25 ≈ 0.067, so a fade from 1 to 0 takes
				// about 15 frames.
				m_Alpha -= Time.deltaTime / FADE_TIME;
				if( m_Alpha <= 0.0f ) {
					m_Alpha = 0.0f;
					_End();
				}
				_SetAlpha( m_Alpha );
				break;
			case eStep.FadeOut:
				m_Alpha += Time.deltaTime / FADE_TIME;
				if( m_Alpha >= 1.0f ) {
					m_Alpha = 1.0f;
					_End();
				}
				_SetAlpha( m_Alpha );
				break;
			}
		}

		//----------------------------------------------------
		// フェードイン（幕が開く）
		//----------------------------------------------------
		public void OnFadeIn( FadeEndCallback callback )
		{
			m_Callback = callback;
			m_Alpha = 1.0f;
			_SetAlpha( m_Alpha );
			m_Step = eStep.FadeIn;
		}

		//----------------------------------------------------
		// フェードアウト（幕が閉じる）
		//----------------------------------------------------
		public void OnFadeOut( FadeEndCallback callback )
		{
			m_Callback = callback;
			// No reset here: a fade-out that starts halfway through a fade-in carries on from that
			// partial alpha.
			_SetAlpha( m_Alpha );
			m_Step = eStep.FadeOut;
		}

		//----------------------------------------------------
		// フェード中か？
		//----------------------------------------------------
		public bool IsAnimating() { return ( m_Step != eStep.None ) ? true : false; }

		//----------------------------------------------------
		private void _End()
		{
			// The step and callback are cleared before the call, so a callback that starts a new
			// fade keeps it running.
			m_Step = eStep.None;
			FadeEndCallback callback = m_Callback;
			m_Callback = null;
			if( callback != null ) {
				callback();
			}
		}

		private void _SetAlpha( float alpha )
		{
			// Without a SpriteRenderer nothing is drawn, but the timing and the callback still
			// run.
			SpriteRenderer rend = GetComponent<SpriteRenderer>();
			if( rend == null ) {
				return;
			}
			Color col = rend.color;
			col.a = alpha;
			rend.color = col;
		}
	}
}
