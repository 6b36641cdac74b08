/*
 * Shows a boss's pre-battle or post-battle conversation as a fading pop-up that stays until the
 * player taps. Generate builds it, picks the white or red line group, fills up to six lines from
 * story text found through the stage's library index, and starts the fade-in. After the fade,
 * Update goes back to None and the telop waits. DisplayPushed then starts the fade-out, and Update
 * erases it once that fade ends. Only the chosen group's lines get text and alpha changes.
 */
using UnityEngine;

/*===========================================================================*/
namespace Hunting
{
/*===========================================================================*/
/// <summary>
/// ボス戦の前後に出すテロップ（戦闘前会話・戦闘後会話）。タップで閉じる。
/// </summary>
public class TelopPopUp : MonoBehaviour
{
	private enum eStep
	{
		None = -1,
		AppearReady,
		AppearWait,
		DisappearWait,
	}

	/// <summary>
	/// At 0.02 per increment, a fade between 0 and 1 takes 50 increments.
	/// </summary>
	private const float POPUP_SPEED_ALPHA = 0.02f;//!<	ポップアップ透過速度
	private const int TELOP_LINE_MAX = 6;//!<	テロップの行数（戦闘前後の会話は６行）
	private const uint FLAG_GENERATE = (1<<0);//!<	生成済みフラグ

	/// <summary>
	/// Indexed by the telop type's integer value, so the order here must follow Demo.eTelopType.
	/// </summary>
	private static readonly string[] TELOP_GROUP = new string[]{ "White Telop", "Red Telop" };

	private GameObject m_PopUp = null;
	/// <summary>
	/// Chooses which group _GetLine reads from, so it must be set before any line is looked up.
	/// </summary>
	private Demo.eTelopType m_TelopType = Demo.eTelopType.WhiteTelop;

	private uint m_Flag = 0;
	private eStep m_Step = eStep.None;


	/*
	 *	初期化
	 */
	public void Awake()
	{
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
				_SetFade( 1.0f, POPUP_SPEED_ALPHA );
				m_Step = eStep.AppearWait;
			}
			break;
		case eStep.AppearWait:
			{
				Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
				if( !rend.isAnimated )
				{
					// Goes back to idle but leaves the telop open. It stays on screen until
					// DisplayPushed.
					m_Step = eStep.None;
				}
			}
			break;
		case eStep.DisappearWait:
			{
				Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
				if( !rend.isAnimated )
				{
					Erase();
					m_Step = eStep.None;
				}
			}
			break;
		}
	}

	/*
	 *	生成
	 *	isEnd : false なら戦闘前、true なら戦闘後の会話
	 */
	public void Generate( ushort stageID, bool isEnd )
	{
		//	ポップアップウィンドウ
		m_PopUp = GameObject.Instantiate( Resources.Load( "Hunting/Stage/Prefabs/Telop" ) ) as GameObject;
		m_PopUp.transform.localPosition = Vector3.zero;
		SetFlag( FLAG_GENERATE );

		//	ボスの出現は赤、討伐後は白のテロップ
		m_TelopType = isEnd ? Demo.eTelopType.WhiteTelop : Demo.eTelopType.RedTelop;

		//	会話文（ボス戦の並びは図鑑と同じ）
		int libIdx = Storage.Library.GetLibIdx( stageID );
		string[] msgs = null;
		if( libIdx >= 0 )
		{
			// After the battle uses the AF texts and before uses BF, both at the same library
			// index.
			msgs = isEnd ? Msg.StoryTextData.TextData_AF[libIdx] : Msg.StoryTextData.TextData_BF[libIdx];
		}

		// Lines past the end of the text, or every line when the stage has no library index, are
		// set to empty strings.
		for( int i = 0; i < TELOP_LINE_MAX; i++ )
		{
			UI.Label line = _GetLine( i );
			if( msgs != null && i < msgs.Length )
			{
				line.text = msgs[i];
			}
			else
			{
				line.text = string.Empty;
			}
		}

		//	透過初期化
		Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
		rend.alpha = 0.0f;
		for( int i = 0; i < TELOP_LINE_MAX; i++ )
		{
			// Every line of the chosen group starts invisible along with the window.
			_GetLine( i ).rend.alpha = 0.0f;
		}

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
		ResFlag( FLAG_GENERATE );
	}

	/*
	 *	アニメチェック
	 */
	public bool IsAnimated()
	{
		// True during either fade, and false both while the telop waits for a tap and when nothing
		// is shown.
		return( m_Step != eStep.None );
	}

	/*
	 *	押したよチェック：表示し終わっていれば閉じ始める
	 */
	public bool DisplayPushed()
	{
		//	透過中かポップアップしてないならダメよ
		if( IsAnimated() || !isOpen )
		{
			// A tap is ignored mid-fade or with no telop open, and false tells the caller nothing
			// happened.
			return false;
		}

		//	選択効果音
		Lib.Audio.GetClass().PlaySE( "DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );

		// Fades the window and all six lines out together.
		_SetFade( 0.0f, -POPUP_SPEED_ALPHA );
		m_Step = eStep.DisappearWait;

		return true;
	}

	/*
	 *	行ラベル取得
	 */
	private UI.Label _GetLine( int idx )
	{
		// Looks the line up through the chosen colour group, so a white and a red telop never
		// share labels.
		return m_PopUp.transform.FindChild("PopUp").FindChild( TELOP_GROUP[(int)m_TelopType] ).FindChild( "Line" + idx.ToString() ).GetComponent<UI.Label>();
	}

	/*
	 *	フェード設定
	 */
	private void _SetFade( float dstAlpha, float speedAlpha )
	{
		Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
		rend.dstAlpha = dstAlpha;
		rend.speedAlpha = speedAlpha;

		// Every line gets the window's target and speed, so the whole telop fades as one.
		for( int i = 0; i < TELOP_LINE_MAX; i++ )
		{
			UI.Label line = _GetLine( i );
			line.rend.dstAlpha = dstAlpha;
			line.rend.speedAlpha = speedAlpha;
		}
	}

//===========================================================================
//	外部へのインターフェース
//===========================================================================
	/*
	 *	オープンチェック
	 */
	public bool isOpen
	{
		// This is true from Generate until the telop has faded out and been erased.
		get{ return ChkFlag( FLAG_GENERATE ); }
	}

//===========================================================================
//	フラグ
//===========================================================================
	private bool ChkFlag( uint flag )
	{
		return( (m_Flag & flag) != 0 );
	}

	private void SetFlag( uint flag )
	{
		m_Flag |= flag;
	}

	private void ResFlag( uint flag )
	{
		// Clears only the given bits and leaves the other flags alone.
		m_Flag &= ~flag;
	}
}
/*===========================================================================*/
}
/*===========================================================================*/
