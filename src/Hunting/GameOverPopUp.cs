/*
 * Shows a game-over popup that fades in and reports when the player dismisses it. Generate builds
 * the popup from a prefab, writes the wording for a wiped-out party or a starved one, zeroes the
 * alphas and arms the step machine. Update then sets the fade targets once and waits for the
 * panel's fade to end. DisplayPushed refuses input until that wait is over, then plays a sound and
 * runs the callback set earlier. Erase destroys the popup, and a bit flag records whether one
 * exists for isOpen.
 */
using UnityEngine;
using System;

/*===========================================================================*/
namespace Hunting
{
/*===========================================================================*/
public class GameOverPopUp : MonoBehaviour
{
	/// <summary>
	/// Fade-in steps driven by Update; None means idle, either before Generate or after the fade
	/// has finished.
	/// </summary>
	private enum eStep
	{
		None = -1,
		AppearReady,
		AppearWait,
	}

	private const float POPUP_SPEED_ALPHA = 0.02f;//!<	ポップアップ透過速度
	/// <summary>
	/// Bit 0 of m_Flag; set by Generate and cleared by Erase, so isOpen follows the popup's
	/// lifetime.
	/// </summary>
	private const uint FLAG_GENERATE = (1<<0);//!<	生成済みフラグ

	private GameObject m_PopUp = null;

	/// <summary>
	/// Must be assigned through callback before DisplayPushed gets past its fade check, since it is
	/// invoked without a null check and a null delegate would throw.
	/// </summary>
	private System.Action m_SelectedCallback = null;
	private uint m_Flag = 0;
	private eStep m_Step = eStep.None;


	/*
	 *	初期化
	 */
	public void Awake()
	{
		// Starting idle keeps Update from touching m_PopUp, which stays null until Generate runs.
		m_Step = eStep.None;
	}

	/*
	 *	更新
	 */
	public void Update()
	{
		//	ステップ処理
		switch( m_Step  )
		{
		case eStep.None:
			{
			}
			break;
		case eStep.AppearReady:
			{
				//	予告
				Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
				// Only targets and speeds are set here; the panel and labels move their own alpha
				// from the zero set in Generate toward 1.
				rend.dstAlpha = 1.0f;
				rend.speedAlpha = POPUP_SPEED_ALPHA;

				UI.Label title = m_PopUp.transform.FindChild("PopUp").FindChild("Explain0").GetComponent<UI.Label>();
				UI.Label explain = m_PopUp.transform.FindChild("PopUp").FindChild("Explain1").GetComponent<UI.Label>();
				UI.Label button = m_PopUp.transform.FindChild("PopUp").FindChild("Explain2").GetComponent<UI.Label>();
				title.rend.dstAlpha = 1.0f;
				explain.rend.dstAlpha = 1.0f;
				button.rend.dstAlpha = 1.0f;
				title.rend.speedAlpha = POPUP_SPEED_ALPHA;
				explain.rend.speedAlpha = POPUP_SPEED_ALPHA;
				button.rend.speedAlpha = POPUP_SPEED_ALPHA;

				// Advancing right away means the targets are written on a single frame only.
				m_Step = eStep.AppearWait;
			}
			break;
		case eStep.AppearWait:
			{
				Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
				// Only the panel sprite's fade is polled; the three labels share its speed and
				// target but are not checked.
				if( !rend.isAnimated )
				{
					m_Step = eStep.None;
				}
			}
			break;
		}
	}

	/*
	 *	HP０生成
	 */
	public void Generate( HuntingScene scene, bool isAllDead )
	{
		//	ポップアップウィンドウ
		m_PopUp = GameObject.Instantiate( Resources.Load( "Hunting/Stage/Prefabs/GameOver" ) ) as GameObject;
		m_PopUp.transform.localPosition = Vector3.zero;
		// The flag is set before the texts and alphas are written, so isOpen is true from this
		// call on.
		SetFlag( FLAG_GENERATE );

		//	全滅時
		if( isAllDead )
		{
			UI.Label title = m_PopUp.transform.FindChild("PopUp").FindChild("Explain0").GetComponent<UI.Label>();
			UI.Label explain = m_PopUp.transform.FindChild("PopUp").FindChild("Explain1").GetComponent<UI.Label>();
			UI.Label button = m_PopUp.transform.FindChild("PopUp").FindChild("Explain2").GetComponent<UI.Label>();

			title.text = "猟師団は壊滅した";
			explain.text = "このままでは\u3000自分も獲物達に食べられてしまう";
			button.text = "仲間の亡骸を背に\u3000一目散に狩場を逃げ出した…";
		}
		//	餓死時
		else
		{
			Lib.SpriteRend pic = m_PopUp.transform.FindChild("PopUp").FindChild("Title").GetComponent<Lib.SpriteRend>();
			// The starved case also swaps the title picture; the wiped-out case keeps whatever the
			// prefab holds.
			pic.LoadMultiple( "Hunting/Stage/Textures/StarvationPopUpParts", "StarvationPopUpParts" );

			UI.Label title = m_PopUp.transform.FindChild("PopUp").FindChild("Explain0").GetComponent<UI.Label>();
			UI.Label explain = m_PopUp.transform.FindChild("PopUp").FindChild("Explain1").GetComponent<UI.Label>();
			UI.Label button = m_PopUp.transform.FindChild("PopUp").FindChild("Explain2").GetComponent<UI.Label>();

			title.text = "食料が尽きてしまった";
			explain.text = "このままでは飢えてしまいそうなので";
			button.text = "獲得品を全て捨て\u3000一目散に狩場を逃げ出した…";
		}

		//	透過初期化
		Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
		// Alphas start at zero so the popup stays invisible until Update raises the targets on the
		// next frame.
		rend.alpha = 0.0f;

		UI.Label title0 = m_PopUp.transform.FindChild("PopUp").FindChild("Explain0").GetComponent<UI.Label>();
		UI.Label explain0 = m_PopUp.transform.FindChild("PopUp").FindChild("Explain1").GetComponent<UI.Label>();
		UI.Label button0 = m_PopUp.transform.FindChild("PopUp").FindChild("Explain2").GetComponent<UI.Label>();
		title0.rend.alpha = 0.0f;
		explain0.rend.alpha = 0.0f;
		button0.rend.alpha = 0.0f;

		//	ステップ初期化
		m_Step = eStep.AppearReady;
	}

	/*
	 *	消去
	 */
	public void Erase()
	{
		//	ポップアップウィンドウ
		GameObject.Destroy( m_PopUp ); m_PopUp = null;
		// Clearing the flag makes isOpen false; m_Step is left as it is.
		ResFlag( FLAG_GENERATE );
	}

	/*
	 *	アニメチェック
	 */
	public bool IsAnimated()
	{
		return( m_Step != eStep.None );
	}

	/*
	 *	押したよチェック
	 */
	public bool DisplayPushed( HuntingScene scene, bool isAllDead )
	{
		//	透過中かポップアップしてないならダメよ
		if( IsAnimated() )
		{
			// Returning false leaves the popup waiting, so the caller can try again on a later
			// input.
			return false;
		}

		if( isAllDead )
		{
			scene.battleManager.AllDead();
		}

		//	選択効果音
		Lib.Audio.GetClass().PlaySE( "CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );

		//	コールバック
		m_SelectedCallback.Invoke();

		return true;
	}

//===========================================================================
//	外部へのインターフェース
//===========================================================================
	/*
	 *	コールバック
	 */
	public System.Action callback
	{
		set{ m_SelectedCallback = value; }
	}

	/*
	 *	オープンチェック
	 */
	public bool isOpen
	{
		get{ return ChkFlag( FLAG_GENERATE ); }
	}

//===========================================================================
//	フラグ
//===========================================================================
	/*
	 *	フラグチェック
	 */
	private bool ChkFlag( uint flag )
	{
		// Example: with m_Flag 1 and flag 1, 1 & 1 is nonzero, so true; after ResFlag clears bit 0
		// the result is 0, so false.
		return( (m_Flag & flag) != 0 );
	}

	/*
	 *	フラグクリア
	 */
	private void ClrFlag()
	{
		m_Flag = 0;
	}

	/*
	 *	フラグセット
	 */
	private void SetFlag( uint flag )
	{
		m_Flag |= flag;
	}

	/*
	 *	フラグリセット
	 */
	private void ResFlag( uint flag )
	{
		// Clears only the given bits; with flag 1, ~1 keeps every other bit of m_Flag.
		m_Flag &= ~flag;
	}
}
/*===========================================================================*/
}
/*===========================================================================*/
