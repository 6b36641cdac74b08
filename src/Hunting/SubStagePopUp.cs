/*
 * Shows the current stage's name when an area starts, as a step machine driven by Update. Generate
 * creates the pop-up fully transparent and sets AppearReady. Update then fades it in, starts a
 * display alarm once the fade ends, waits for the alarm to run out or for a tap, fades out and
 * erases. Each fade's end is read from the PopUp sprite's isAnimated. FLAG_GENERATE in m_Flag
 * backs isOpen from Generate until Erase.
 */
using UnityEngine;

/*===========================================================================*/
namespace Hunting
{
/*===========================================================================*/
/// <summary>
/// エリア開始時に狩場の名前を出す。しばらく表示したら（タップでも）自分で閉じる。
/// </summary>
public class SubStagePopUp : MonoBehaviour
{
	/// <summary>
	/// None is the idle step. It is used both before Generate and after the pop-up has been erased.
	/// </summary>
	private enum eStep
	{
		None = -1,
		AppearReady,
		AppearWait,
		DisplayWait,
		DisappearWait,
	}

	/// <summary>
	/// At 0.04 per increment, a fade between 0 and 1 takes 25 increments.
	/// </summary>
	private const float POPUP_SPEED_ALPHA = 0.04f;//!<	ポップアップ透過速度
	private const float DISPLAY_TIME = 1.0f;//!<	表示時間（秒）
	/// <summary>
	/// Key used for this pop-up's timer in the shared Lib.Alarm.
	/// </summary>
	private const string DISPLAY_ALARM = "SUBSTAGE_POPUP";
	private const uint FLAG_GENERATE = (1<<0);//!<	生成済みフラグ

	private GameObject m_PopUp = null;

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
				// The title's fade is started together with the window's, and only the window's
				// progress is checked.
				Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
				if( !rend.isAnimated )
				{
					// The display time shrinks with the battle speed, like the other start animations.
					Lib.Alarm.GetClass().Set( DISPLAY_ALARM, DISPLAY_TIME/Storage.Option.GetInstance().battleSpeedRate );
					m_Step = eStep.DisplayWait;
				}
			}
			break;
		case eStep.DisplayWait:
			{
				//	時間切れかタップで閉じる
				Lib.InputCheck input = Lib.InputCheck.GetInstance().GetComponent<Lib.InputCheck>();
				// A tap closes the pop-up early, but only in this step, so taps during the fade-in
				// are ignored.
				if( !Lib.Alarm.GetClass().IsRest( DISPLAY_ALARM ) || input.GetTap() == Lib.eTap.Yes )
				{
					// A negative speed fades alpha down toward 0.
					_SetFade( 0.0f, -POPUP_SPEED_ALPHA );
					m_Step = eStep.DisappearWait;
				}
			}
			break;
		case eStep.DisappearWait:
			{
				Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
				if( !rend.isAnimated )
				{
					// Erase clears FLAG_GENERATE, so isOpen turns false only after the fade-out
					// ends.
					Erase();
					m_Step = eStep.None;
				}
			}
			break;
		}
	}

	/*
	 *	生成
	 */
	public void Generate( ushort stageID )
	{
		//	ポップアップウィンドウ
		m_PopUp = GameObject.Instantiate( Resources.Load( "Hunting/Stage/Prefabs/SubStage" ) ) as GameObject;
		m_PopUp.transform.localPosition = Vector3.zero;
		SetFlag( FLAG_GENERATE );

		//	狩場の名前
		UI.Label title = m_PopUp.transform.FindChild("PopUp").FindChild("Title").GetComponent<UI.Label>();
		// The title text is taken from the stage data for the given ID.
		title.text = ZenbeZo.ZenbeZoManager.GetStageData( stageID ).name;

		//	透過初期化
		Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
		// Both window and title start invisible, so the fade-in starts from 0.
		rend.alpha = 0.0f;
		title.rend.alpha = 0.0f;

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
	 *	フェード設定
	 */
	private void _SetFade( float dstAlpha, float speedAlpha )
	{
		// Both the window sprite and the title label get the same target and speed, so they fade
		// together.
		Lib.SpriteRend rend = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.SpriteRend>();
		rend.dstAlpha = dstAlpha;
		rend.speedAlpha = speedAlpha;

		UI.Label title = m_PopUp.transform.FindChild("PopUp").FindChild("Title").GetComponent<UI.Label>();
		title.rend.dstAlpha = dstAlpha;
		title.rend.speedAlpha = speedAlpha;
	}

//===========================================================================
//	外部へのインターフェース
//===========================================================================
	/*
	 *	オープンチェック
	 */
	public bool isOpen
	{
		// This is true from Generate until the pop-up has faded out and been erased.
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
