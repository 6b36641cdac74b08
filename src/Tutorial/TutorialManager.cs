/*
 * Runs a scripted tutorial on top of a turn-based hunting stage from one persistent GameObject
 * that carries a TutorialManager. Init turns the stage ID into a starting eTutorialStep. Each
 * turn, one of the ReadyMyTurn variants loads a conversation list from TutorialData.MainData for
 * the current step, spawns the tutorial prefab and applies the first entry's commands;
 * AdvanceMyTurn then walks that list and destroys the prefab once the list is empty. Update types
 * the front message out into m_DrawMsg, and OnGUI splits that text across four labels and then
 * clears it. CheckAction matches the player's move or item use against the step's actData and
 * stores the matched index in m_ActNo, which GoNextStep, ReadyMyTurn_End and isReplaceTarget read
 * to choose the next step and the follow-up conversation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tutorial
{
	/// <summary>
	/// チュートリアルデータ管理（シングルトン）
	/// </summary>
	public class TutorialManager : MonoBehaviour
	{
		// 表示メッセージ制御関連
		private const	int					ACT_MISTAKE										= -2;				// 間違った行動をした
		/// <summary>
		/// Both sentinels are negative, so any m_ActNo &gt;= 0 is a real index into the current
		/// step's actData, and isCorrect tests exactly that.
		/// </summary>
		private const	int					ACT_UNKNOWN										= -1;				// 未知の行動をした
		/// <summary>
		/// Update adds this rate to m_MsgLiteralNum through Lib.FPS.Value each frame while a
		/// message is typing; msgSpeed can replace it.
		/// </summary>
		private const	float				DEFAULT_MSG_SPEED								= 0.5f;				// メッセージ表示速度デフォルト
		/// <summary>
		/// The width and font size are passed to Msg.MsgUnit.SetMsg in OnGUI to break the message
		/// into label lines.
		/// </summary>
		private const	int					DEFAULT_MSG_WIDTH								= 460;				// メッセージ表示幅デフォルト
		private const	int					DEFAULT_FONT_SIZE								= 28;				// メッセージ文字サイズデフォルト
		/// <summary>
		/// _ReactSubCmd picks one of these Y values from the window-position command bits; SP_DOWN
		/// is also the fallback when no bit is set.
		/// </summary>
		private const	float				WINDOW_SP_UP_POS_Y								=	0f;				// メッセージウインドウ初期位置Y座標上（表示ウインドウに対しての座標）
		private const	float				WINDOW_UP_POS_Y									= -20f;				// メッセージウインドウ初期位置Y座標上（表示ウインドウに対しての座標）
		private const	float				WINDOW_MIDDLE_POS_Y								= -45f;				// メッセージウインドウ初期位置Y座標中（表示ウインドウに対しての座標）
		private const	float				WINDOW_DOWN_POS_Y								= -70f;				// メッセージウインドウ初期位置Y座標下（表示ウインドウに対しての座標）
		private const	float				WINDOW_SP_DOWN_POS_Y							= -80f;				// メッセージウインドウ初期位置Y座標下（表示ウインドウに対しての座標）

		// 管理データ
		private	eTutorialStep				m_Step											= eTutorialStep.None;	// 現在のチュートリアルステップ（チュートリアルで敗北チェックの際に初期化する必要がある）
		/// <summary>
		/// Holds either the actData index matched by CheckAction or one of the two sentinels; Init
		/// and ReadyMyTurn reset it to ACT_UNKNOWN.
		/// </summary>
		private	int							m_ActNo											= ACT_UNKNOWN;		// 正解のプレイヤー行動No（プレイヤー行動チェックの際に初期化する必要がある）
		/// <summary>
		/// Null whenever no conversation is on screen, and OnGUI and UpdateMyTurn do nothing while
		/// it is null.
		/// </summary>
		private	GameObject					m_TutorialObj									= null;				// チュートリアルオブジェクト
		/// <summary>
		/// m_TaskList[0] is the entry currently shown; AdvanceMyTurn removes entries from the
		/// front, and IsTalk reports true while any remain.
		/// </summary>
		private List<stConvData>			m_TaskList										= new List<stConvData>();	// 現在のステップでの会話システム
		/// <summary>
		/// Written by Update or AdvanceMyTurn and consumed by OnGUI, so the labels are rewritten
		/// only on frames where new text was produced.
		/// </summary>
		private	string						m_DrawMsg										= null;				// 表示前メッセージ（メッセージの表示はMsgクラスを用いて分割する）
		private	Msg.MsgUnit					m_MsgDivide										= new Msg.MsgUnit();// メッセージ分割クラス
		private	float						m_MsgSpeed										= DEFAULT_MSG_SPEED;// メッセージスピード
		/// <summary>
		/// A float, so fractional per-frame increments build up; it is floored to give the number
		/// of tag-free characters that are visible.
		/// </summary>
		private	float						m_MsgLiteralNum;						// 表示が済んでいるメッセージの文字数
		private	uint						m_Flag;									// 状態フラグ

		// 状態フラグ
		private	uint						FLAG_MSG_DRAW									= (1 << 0);			// 文字描画演算中
		/// <summary>
		/// Bits in m_Flag: MSG_DRAW is set while Update types the front message, TUTORIAL_SKIP
		/// makes the next ReadyMyTurn show nothing, and NO_ATTACK is toggled by conversation
		/// commands and read through isNoAttack.
		/// </summary>
		private	uint						FLAG_TUTORIAL_SKIP								= (1 << 1);			// チュートリアル飛ばし
		private	uint						FLAG_NO_ATTACK									= (1 << 2);			// 攻撃が許されていない

		/// <summary>
		/// コンストラクタ
		/// （対策）プレイヤーが直接呼び出せないように実装
		/// </summary>
		private TutorialManager() { }

		/// <summary>
		/// 单例子
		/// </summary>
		private	static	bool	s_bCreated	= false;

		/// <summary>
		/// インスタンスの取得
		/// </summary>
		/// <returns>インスタンス</returns>
		public	static	GameObject	GetInstance()
		{
			// The first call creates the object named "TutorialManager" and attaches the
			// component; later calls find it again by that name, so the name must stay unique in
			// the hierarchy.
			if( s_bCreated ){
				GameObject	obj	= GameObject.Find( "TutorialManager" );
				return	obj;
			}else{

				GameObject	obj		= new GameObject( "TutorialManager" );
				obj.AddComponent<TutorialManager>();
				s_bCreated	= true;
				return obj;
			}
		}

		/// <summary>
		/// インスタンスの取得
		/// </summary>
		/// <returns>ゲームシーンのインスタンス</returns>
		public static TutorialManager GetClass()
		{
			// Goes through GetInstance, so the first call here also creates the object.
			TutorialManager cls	= GetInstance().GetComponent<TutorialManager>();
			return	cls;
		}

		/// <summary>
		/// インスタンスの削除
		/// </summary>
		public	static	void	DestroyInstance()
		{
			// Resetting the static flag makes the next GetInstance build a new object.
			if( s_bCreated ){
				GameObject	obj	= GameObject.Find( "TutorialManager" );
				Destroy( obj );
				s_bCreated	= false;
			}
		}


		/* ============================================================================================
		 * 静的関数
		 * ============================================================================================ */
		public static Hunting.StageGenerator.stSetParam[] GetTutorialSet( eTutorialStep step )
		{
			// 条件に一致するデータをリストから発見した感じになる

			if( step != eTutorialStep.None ){
				// MainData is indexed by the enum's integer value, so table entries must follow
				// eTutorialStep order.
				return TutorialData.MainData[(int)step].enemyData;
			}else{
				// For a non-tutorial stage this returns a one-element array with fixed parameters
				// instead of a table lookup.
				return new Hunting.StageGenerator.stSetParam[]{ new Hunting.StageGenerator.stSetParam( 0, -1, -1 ) };
			}
		}

		/* ============================================================================================
		 * 基本関数
		 * ============================================================================================ */
		/// <summary>
		/// MonoBehaviourの処理①
		/// </summary>
		public void Awake()
		{
			// Keeps the manager, and with it m_Step, alive across scene loads.
			DontDestroyOnLoad( gameObject );
		}

		/// <summary>
		/// MonoBehaviourの処理②
		/// </summary>
		public void Update()
		{
			// メッセージ描画処理
			if( ChkFlag( FLAG_MSG_DRAW ) ){
				// The length check uses the tag-free text so markup tags are not counted as
				// characters; GetTargetMsg then rebuilds the first msgNum visible characters with
				// their tags. For example, with 12 tag-free characters and the accumulator at
				// 12.4, msgNum is 12 >= 12, so it is clamped, MSG_DRAW is cleared and the full
				// message shows on this last frame.
				string	noTagMsg	= Msg.MsgTag.GetNoTagString( (m_TaskList[0]).msg );
				m_MsgLiteralNum		+= Lib.FPS.Value( m_MsgSpeed );
				int	msgNum			= (int)System.Math.Floor( m_MsgLiteralNum );
				if( msgNum >= noTagMsg.Length ){
					msgNum			= noTagMsg.Length;
					ResFlag( FLAG_MSG_DRAW );
				}
				m_DrawMsg			= Msg.MsgTag.GetTargetMsg( (m_TaskList[0]).msg, msgNum );		// タグだけ付けて制御文字は残す
			}
		}

		/// <summary>
		/// MonoBehaviourの処理③
		/// </summary>
		public void OnGUI()
		{
			// Nothing is drawn without a prefab or without new text in m_DrawMsg.
			if( m_TutorialObj == null ){
				return;
			}else{
				if( m_DrawMsg == null ){
					return;
				}else{
					// ウインドウ周りの必要な作業
					List<UI.Label>	labelList	= new List<UI.Label>();
					UI.Label linePtr0			= m_TutorialObj.transform.FindChild("Window").FindChild("Line0").GetComponent<UI.Label>();
					linePtr0.isRichText			= true;
					labelList.Add( linePtr0 );
					UI.Label linePtr1			= m_TutorialObj.transform.FindChild("Window").FindChild("Line1").GetComponent<UI.Label>();
					linePtr1.isRichText			= true;
					labelList.Add( linePtr1 );
					UI.Label linePtr2			= m_TutorialObj.transform.FindChild("Window").FindChild("Line2").GetComponent<UI.Label>();
					linePtr2.isRichText			= true;
					labelList.Add( linePtr2 );
					UI.Label linePtr3			= m_TutorialObj.transform.FindChild("Window").FindChild("Line3").GetComponent<UI.Label>();
					linePtr3.isRichText			= true;
					labelList.Add( linePtr3 );

					// 描画
					m_MsgDivide.SetMsg( m_DrawMsg, labelList.Count, DEFAULT_MSG_WIDTH, DEFAULT_FONT_SIZE );
					// SetMsg splits the text into at most four lines; labels beyond msgLine are
					// blanked so lines left over from a longer earlier message disappear.
					for( int i = 0; i < labelList.Count; i++ ){
						UI.Label lb	= labelList[i];
						if( i < m_MsgDivide.msgLine ){
							lb.text	= m_MsgDivide[i];
						}else{
							lb.text	= string.Empty;
						}
					}
					// Clearing here stops the text being split again on every later OnGUI call,
					// which Unity can make several times per frame.
					m_DrawMsg		= null;		// メッセージ一回分を描画したのでクリア
				}
				return;
			}
		}

		/// <summary>
		/// 初期化
		/// （チュートリアルを使うのが正しいステージか判定）
		/// </summary>
		/// <param name="scene">ゲームシーン</param>
		public void Init( Hunting.HuntingScene scene, ushort stageID )
		{
			// When isGrownUp is set, this returns before touching m_Step or m_ActNo, so their
			// previous values stay.
			if( Storage.ProcessManager.GetInstance().isGrownUp ){
				return;
			}

			// データ初期化
			m_ActNo		= ACT_UNKNOWN;

			// チュートリアルステージを判断
			if( stageID == ZenbeZo.ZenbeZoManager.GetStageID( ZenbeZo.eStage.TutorialA_1 ) )			// ステージがチュートリアルA第一ステージのとき
			{
				// Each tutorial stage starts at its first sub-step; any other stage ID sets None,
				// which turns every tutorial method off through IsTutorial.
				m_Step	= eTutorialStep.Step1_1;
			}else if( stageID == ZenbeZo.ZenbeZoManager.GetStageID( ZenbeZo.eStage.TutorialA_2 ) ){		// 第二ステージのとき
				m_Step	= eTutorialStep.Step2_1;
			}else if( stageID == ZenbeZo.ZenbeZoManager.GetStageID( ZenbeZo.eStage.TutorialA_3 ) ){		// 第三ステージのとき
				m_Step	= eTutorialStep.Step3_1;
			}else if( stageID == ZenbeZo.ZenbeZoManager.GetStageID( ZenbeZo.eStage.TutorialA_4 ) ){		// 第四ステージのとき
				m_Step	= eTutorialStep.Step4_1;
			}else if( stageID == ZenbeZo.ZenbeZoManager.GetStageID( ZenbeZo.eStage.TutorialA_Boss ) ){	// 第五ステージのとき
				m_Step	= eTutorialStep.Step5_1;
			}else{																						// 通常ステージのとき
				m_Step	= eTutorialStep.None;
			}

			return;
		}

		/// <summary>
		/// チュートリアル情況か調査
		/// </summary>
		/// <returns>チュートリアル情況か（true:チュートリアル, false:通常）</returns>
		public bool IsTutorial()
		{
			return (m_Step != eTutorialStep.None) ? true : false;
		}

		/// <summary>
		/// 会話中か調査する
		/// </summary>
		/// <returns>会話中か（true:会話中, false:会話出ない）</returns>
		public bool IsTalk()
		{
			// IsTalk stays true until AdvanceMyTurn has removed the last entry.
			if( m_TaskList.Count <= 0 ){
				return false;
			}else{
				return true;
			}
		}

		/// <summary>
		/// プレイヤーの自分の手番を開始する（アクションをしていない状況）
		/// </summary>
		public bool ReadyMyTurn( Hunting.HuntingScene scene )
		{
			if( !IsTutorial() ){
				return false;												// 戻る
			}

			// アクションのチェック用変数を初期化（ここで初期化しないと前回のかけらが残る場合がある）
			m_ActNo			= ACT_UNKNOWN;

			// フラグの状態にあわせる
			if( ChkFlag( FLAG_TUTORIAL_SKIP ) ){
				// The skip flag is used up for exactly one turn: it is cleared here and no
				// conversation is shown.
				ResFlag( FLAG_TUTORIAL_SKIP );
				return false;
			}

			// 会話表示情報の生成
			stData		st	= TutorialData.MainData[(int)m_Step];
			// A null convData means this step has no conversation; the prefab reference and task
			// list are cleared so OnGUI and UpdateMyTurn stay idle.
			if( st.convData != null ){
				// チュートリアルプレファブの生成
				m_TutorialObj	=  Instantiate( Resources.Load("Tutorial/Prefabs/Tutorial") ) as GameObject;
				// 会話システムのプログラムをリストにして管理しやすくしておく
				m_TaskList.Clear();
				for( int i = 0; i < st.convData.Length; i++ ){
					stConvData	convData	= st.convData[i];
					m_TaskList.Add( convData );
				}

				// プレファブの登場演出

				// 明るくする
				Lib.SpriteRend darkBG	= m_TutorialObj.transform.FindChild("BG").GetComponent<Lib.SpriteRend>();
				Lib.SpriteRend lightBG	= m_TutorialObj.transform.FindChild("BG Light").GetComponent<Lib.SpriteRend>();
				// The prefab has to exist before _ReactSubCmd runs, because that method looks up
				// its "BG", "BG Light" and "Window" children; the light background set here is
				// then replaced by the first entry's choice.
				darkBG.visible			=  false;
				lightBG.visible			=  true;

				// プレファブの処理①
				_ReactSubCmd( scene, m_TaskList[0] );

				// メッセージの展開開始
				SetFlag( FLAG_MSG_DRAW );
				// _MsgClear runs after MSG_DRAW is set, so Update starts typing into an empty
				// window.
				_MsgClear();

				return true;
			}else{
				m_TutorialObj	= null;
				m_TaskList.Clear();
				return false;
			}
		}

		/// <summary>
		/// プレイヤーの自分の手番を開始する（アクションをしていない状況・ミスをしていた場合）
		/// </summary>
		public bool ReadyMyTurn_Miss( Hunting.HuntingScene scene )
		{
			// Unlike ReadyMyTurn, this variant does not check TUTORIAL_SKIP or reset m_ActNo, and
			// it reads missData instead of convData.
			if( !IsTutorial() ){
				return false;												// 戻る
			}

			// 会話表示情報の生成
			stData		st	= TutorialData.MainData[(int)m_Step];
			if( st.missData != null ){
				// チュートリアルプレファブの生成
				m_TutorialObj	=  Instantiate( Resources.Load("Tutorial/Prefabs/Tutorial") ) as GameObject;
				// 会話システムのプログラムをリストにして管理しやすくしておく
				m_TaskList.Clear();
				for( int i = 0; i < st.missData.Length; i++ ){
					stConvData	convData	= st.missData[i];
					m_TaskList.Add( convData );
				}

				// プレファブの登場演出

				// 明るくする
				Lib.SpriteRend darkBG	= m_TutorialObj.transform.FindChild("BG").GetComponent<Lib.SpriteRend>();
				Lib.SpriteRend lightBG	= m_TutorialObj.transform.FindChild("BG Light").GetComponent<Lib.SpriteRend>();
				darkBG.visible			=  false;
				lightBG.visible			=  true;

				// プレファブの処理①
				_ReactSubCmd( scene, m_TaskList[0] );

				// メッセージの展開開始
				SetFlag( FLAG_MSG_DRAW );
				_MsgClear();

				return true;
			}else{
				m_TutorialObj	= null;
				m_TaskList.Clear();
				return false;
			}
		}

		/// <summary>
		/// プレイヤーの自分の手番を開始する（アクションをした後の状況）
		/// </summary>
		public bool ReadyMyTurn_End( Hunting.HuntingScene scene )
		{
			if( !IsTutorial() ){
				return false;												// 戻る
			}

			// A follow-up conversation needs a matched index from CheckAction, so both sentinels
			// return false.
			if( m_ActNo == ACT_MISTAKE ){
				return false;
			}

			if( m_ActNo == ACT_UNKNOWN ){
				return false;
			}

			// 会話表示情報の生成
			stData		st		= TutorialData.MainData[(int)m_Step];
			// The current m_Step's actData is indexed with m_ActNo, so the matched entry is read
			// only while m_Step is still the step CheckAction searched; a null endData means no
			// follow-up conversation.
			stActData	actData	= st.actData[m_ActNo];
			if( actData.endData != null ){
				// チュートリアルプレファブの生成
				m_TutorialObj	=  Instantiate( Resources.Load("Tutorial/Prefabs/Tutorial") ) as GameObject;
				// 会話システムのプログラムをリストにして管理しやすくしておく
				m_TaskList.Clear();
				for( int i = 0; i < actData.endData.Length; i++ ){
					stConvData	convData	= actData.endData[i];
					m_TaskList.Add( convData );
				}

				// プレファブの登場演出

				//画面を明るくする
				Lib.SpriteRend darkBG	= m_TutorialObj.transform.FindChild("BG").GetComponent<Lib.SpriteRend>();
				Lib.SpriteRend lightBG	= m_TutorialObj.transform.FindChild("BG Light").GetComponent<Lib.SpriteRend>();
				darkBG.visible			= false;
				lightBG.visible			= true;

				// プレファブの処理①
				_ReactSubCmd( scene, m_TaskList[0] );

				// メッセージの展開開始
				SetFlag( FLAG_MSG_DRAW );
				_MsgClear();

				return true;
			}else{
				m_TutorialObj	= null;
				m_TaskList.Clear();
				return false;
			}
		}

		/// <summary>
		/// ターン設定を終了する
		/// </summary>
		public void UpdateMyTurn()
		{
			if( !IsTutorial() ){
				return;
			}

			if( m_TutorialObj == null ){
				return;
			}else{
				// 黒味がかかっている状態・ライトのセンター座標更新作業（会話のパターンでセンター座標が変わる）
				Lib.SpriteRend	darkBG		= m_TutorialObj.transform.FindChild("BG").GetComponent<Lib.SpriteRend>();
				// The spotlight is only moved while the dark background is visible, which
				// _ReactSubCmd sets when the front entry asks for a black background.
				if( darkBG.visible ){
					Draw.CircleLight	light		= m_TutorialObj.transform.FindChild("BG").GetComponent<Draw.CircleLight>();
					stConvData			convData	= m_TaskList[0];

					if( convData.IsBlackBG() ){
						// とりあえずスポットライトのセンターを今表示すべき会話のポジションにあわせる
						light.center				= convData.lightPos;

						// 特殊命令
						// ユニット追従動的ライト（ユニットの座標に動的にライトがくっつく、注意！指定は一度のみでOK・ユニットが行動を起こすたびに座標修正が発動する）
						if( (convData.cmd & eConvCmd.ConvCmd_UnitFollowingHunterA) != 0 ){
							// (-64,-96) is the fallback when the hunter is not in unitSetList; its
							// negative values send it to the reset branch below.
							Vector2	vec				= new Vector2( -64, -96 );
							List<Unit.UnitBase>	list	= Hunting.DataCenter.GetInstance().unitSetList;
							for( int i = 0; i < list.Count; i++ ){
								Unit.UnitBase	ub	= list[i];
								if( ub.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID( ZenbeZo.eHunter.TutorialA ) ){
									vec.x	= ub.posX;
									vec.y	= ub.posY;
									break;
								}
							}
							light.center		= vec;
						}
						if( (convData.cmd & eConvCmd.ConvCmd_UnitFollowingHunterB) != 0 ){
							Vector2	vec				= new Vector2( -64, -96 );
							List<Unit.UnitBase>	list	= Hunting.DataCenter.GetInstance().unitSetList;
							for( int i = 0; i < list.Count; i++ ){
								Unit.UnitBase	ub	= list[i];
								if( ub.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID( ZenbeZo.eHunter.TutorialB ) ){
									vec.x	= ub.posX;
									vec.y	= ub.posY;
									break;
								}
							}
							light.center		= vec;
						}

						// センターの大きさ調整
						if( (light.center.x < 0) || (light.center.y < 0) ){
							// Any negative coordinate counts as no spotlight target: the center is
							// parked at (-64,-96) with scale 1.
							light.center	= new Vector2( -64, -96 );
							light.scale		= new Vector2( 1f, 1f );
						}else{
							// センターの位置微調整
							Vector2	vec		= light.center;
							// Fine offsets are fixed: Right adds 5 to x and Up subtracts 5 from y.
							if( (convData.cmd & eConvCmd.ConvCmd_LightAdjustPositionRight) != 0 ){
								vec.x		+= (0.5f * 10);
							}
							if( (convData.cmd & eConvCmd.ConvCmd_LightAdjustPositionUp) != 0 ){
								vec.y		-= (0.5f * 10);
							}
							light.center	= vec;

							// センターの大きさ調整
							Vector2	scale	= new Vector2( 1f, 1f );
							// The multipliers stack: X2 and X3 together give an x scale of 6, and
							// X2 with Small_X2 gives 1.
							if( (convData.cmd & eConvCmd.ConvCmd_LightAdjustLarge_X2) != 0 ){
								scale.x		*= 2f;
							}
							if( (convData.cmd & eConvCmd.ConvCmd_LightAdjustLarge_Y2) != 0 ){
								scale.y		*= 2f;
							}
							if( (convData.cmd & eConvCmd.ConvCmd_LightAdjustLarge_X3) != 0 ){
								scale.x		*= 3f;
							}
							if( (convData.cmd & eConvCmd.ConvCmd_LightAdjustLarge_Y3) != 0 ){
								scale.y		*= 3f;
							}
							if( (convData.cmd & eConvCmd.ConvCmd_LightAdjustSmall_X2) != 0 ){
								scale.x		*= 0.5f;
							}
							if( (convData.cmd & eConvCmd.ConvCmd_LightAdjustSmall_Y2) != 0 ){
								scale.y		*= 0.5f;
							}
							light.scale		= scale;
						}
					}
				}
			}

			return;
		}

		/// <summary>
		/// プレイヤーの会話表示を進める
		/// </summary>
		public void AdvanceMyTurn( Hunting.HuntingScene scene )
		{
			if( !IsTutorial() ){
				return;															// 戻る
			}

			// The first tap finishes typing at once; only a tap after typing is complete moves to
			// the next entry.
			if( ChkFlag( FLAG_MSG_DRAW ) ){
				// メッセージを描画中の場合のみ描画促進
				m_DrawMsg		= (m_TaskList[0]).msg;
				m_MsgLiteralNum	= m_DrawMsg.Length;
				ResFlag( FLAG_MSG_DRAW );
			}else{
				// メッセージを表示しきった場合のみ進める
				m_DrawMsg		= string.Empty;
				// The next entry becomes the front one and its commands are applied before typing
				// restarts; the decide sound plays only on this advancing tap.
				m_TaskList.RemoveAt(0);
				m_MsgLiteralNum	= 0;

				// プレファブが消え切る前に次の会話を展開する状況がある可能性を排除できないのでフレームで切り分けても安全な構図では殺しておく
				if( m_TaskList.Count > 0 ){
					_ReactSubCmd( scene, m_TaskList[0] );

					// メッセージの展開開始
					SetFlag( FLAG_MSG_DRAW );
					_MsgClear();
				}else{
					// When the last entry is removed, swipe marks and highlighted squares are
					// cleared and the prefab is destroyed, which also makes IsTalk false.
					scene.fieldMngr.UndisplaySwipeMark();
					scene.fieldMngr.ClearFieldSquare();

					Destroy( m_TutorialObj );
					m_TutorialObj	= null;
				}

				// 決定SE
				Lib.Audio.GetClass().PlaySE( "DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
			}
			return;
		}

		/// <summary>
		/// プレイヤーのアクションが正解かどうかをチェックする
		///  （必要処理:  ・ターンを変更する際のステージ遷移・チュートリアル的行動制御・会話の進め）
		/// </summary>
		/// <returns>正解のアクションを行動したか（正解:true, 間違ったアクションをした:false）</returns>
		public bool CheckAction( Hunting.HuntingScene scene, Common.Define.eDir dir )
		{
			if( !IsTutorial() ){
				return true;															// チュートリアルでないのなら常に何をしても正しい
			}

			// None stays in place when a hunter is not found; entries whose act is None treat that
			// hunter as a wildcard.
			Unit.HunterUnit.eAct	hutAct	= Unit.HunterUnit.eAct.None;
			Unit.HunterUnit.eAct	batAct	= Unit.HunterUnit.eAct.None;
			List<Unit.UnitBase>		list	= Hunting.DataCenter.GetInstance().unitSetList;
			for( int i = 0; i < list.Count; i++ ){
				Unit.UnitBase	ub	= list[i];
				// The casts rely on every unit carrying a tutorial hunter ID being a HunterUnit.
				if( ub.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID( ZenbeZo.eHunter.TutorialA ) ){
					Unit.HunterUnit hunter = (Unit.HunterUnit)ub;
					hutAct	= hunter.act;
				}else if( ub.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID( ZenbeZo.eHunter.TutorialB ) ){
					Unit.HunterUnit bat = (Unit.HunterUnit)ub;
					batAct	= bat.act;
				}
			}

			stData	td	= TutorialData.MainData[(int)m_Step];
			for( int n = 0; n < td.actData.Length; n++ ){
				stActData	ad	= td.actData[n];

				// アイテムに対しての行動は除外しておく
				if( ad.itemID != 0 ){
					continue;
				}

				// An entry matches when act0, act1 and dir each equal the observed value or are
				// None, with item entries skipped, and the first match wins. For example, an entry
				// with act0 Move, act1 None and dir Up matches hunter A moving up whatever hunter
				// B does.
				if( (hutAct != ad.act0) && (ad.act0 != Unit.HunterUnit.eAct.None) ){
					continue;
				}
				if( (batAct != ad.act1) && (ad.act1 != Unit.HunterUnit.eAct.None) ){
					continue;
				}
				if( (dir != ad.dir) && (ad.dir != Common.Define.eDir.None) ){
					continue;
				}

				// m_ActNo is written only on a match, so the result depends on it having been
				// reset to ACT_UNKNOWN first.
				m_ActNo	= n;
				break;
			}

			// 不正解チェック
			if( m_ActNo == ACT_UNKNOWN ){
				// Without a match the value becomes ACT_MISTAKE, which GoNextStep and
				// ReadyMyTurn_End act on.
				m_ActNo	= ACT_MISTAKE;
			}

			// 帰値
			if( m_ActNo >= 0 ){
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// プレイヤーのアクションが正解かどうかをチェックする
		///  （必要処理:  ・ターンを変更する際のステージ遷移・チュートリアル的行動制御・会話の進め）
		/// </summary>
		/// <returns>正解のアクションを行動したか（正解:true, 間違ったアクションをした:false）</returns>
		public bool CheckAction( ushort itemID, int sqID )
		{
			if( !IsTutorial() ){
				return true;															// チュートリアルでないのなら常に何をしても正しい
			}

			// An item ID of 0 or a negative square returns false without touching m_ActNo.
			if( itemID == 0 ){
				return false;															// 不正アイテムのため検索を行わない
			}

			if( sqID < 0 ){
				return false;															// 不正スクエアのため検索を行わない
			}

			stData	td	= TutorialData.MainData[(int)m_Step];
			for( int n = 0; n < td.actData.Length; n++ ){
				stActData	ad	= td.actData[n];

				// アイテム以外の行動に対しては除外しておく
				if( ad.itemID == 0 ){
					continue;
				}

				if( itemID != ad.itemID ){
					continue;
				}
				// The square ID is split into X and Y by FieldManager and compared with the
				// entry's item square; the first entry with the same item and square wins.
				if( Hunting.FieldManager.GetSquareX( sqID ) != ad.itemSquareX ){
					continue;
				}
				if( Hunting.FieldManager.GetSquareY( sqID ) != ad.itemSquareY ){
					continue;
				}

				m_ActNo	= n;
				break;
			}

			// 不正解チェック
			if( m_ActNo == ACT_UNKNOWN ){
				m_ActNo	= ACT_MISTAKE;
			}

			// 帰値
			if( m_ActNo >= 0 ){
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// ターンの最後の処理。間違ったアクションをした場合でも正解のステップに移るようにする。
		///  （必要処理:  ・ターンを変更する際のステージ遷移・チュートリアル的行動制御・会話の進め）
		/// </summary>
		public void GoNextStep()
		{
			if( !IsTutorial() ){
				return;
			}

			// After a mistake m_Step stays as it is, so the same actData applies next turn, and
			// the skip flag suppresses that turn's conversation.
			if( m_ActNo == ACT_MISTAKE ){
				SetFlag( FLAG_TUTORIAL_SKIP );
				return;
			}

			if( m_ActNo == ACT_UNKNOWN ){
				return;
			}

			stData		td	= TutorialData.MainData[(int)m_Step];
			stActData	ad	= td.actData[m_ActNo];

			// An action that loops back to the same step also sets skip, so the step's
			// conversation is not replayed.
			if( m_Step == ad.nextStep ){
				SetFlag( FLAG_TUTORIAL_SKIP );
			}

			m_Step		= ad.nextStep;
		}

		/// <summary>
		/// ステージクリア時に、次のマップに移行
		/// </summary>
		public	void	GoNextMap()
		{
			if( !IsTutorial() ){
				return;
			}

			// Clear1 to Clear4 move to the first sub-step of the next stage; other steps keep
			// their value.
			if( m_Step == eTutorialStep.Clear1 )
			{
				m_Step	= eTutorialStep.Step2_1;
			}

			if( m_Step == eTutorialStep.Clear2 )
			{
				m_Step	= eTutorialStep.Step3_1;
			}

			if( m_Step == eTutorialStep.Clear3 )
			{
				m_Step	= eTutorialStep.Step4_1;
			}

			if( m_Step == eTutorialStep.Clear4 )
			{
				m_Step	= eTutorialStep.Step5_1;
			}

			if( m_Step == eTutorialStep.None )
			{
				m_Step	= eTutorialStep.None;
			}
		}

		/* ============================================================================================
		 * プライベート関数
		 * ============================================================================================ */
		/// <summary>
		/// 会話システム補助命令
		/// </summary>
		/// <param name="scene">ゲームシーン</param>
		/// <param name="convData">会話情報</param>
		private void _ReactSubCmd( Hunting.HuntingScene scene, stConvData convData )
		{
			// フレーム通過で一度で処理されるコマンドの処理
			if( (convData.cmd & eConvCmd.ConvCmd_NoMove) != 0 )
			{
				// NO_ATTACK stays set across entries until an EndNoMove command arrives; if both
				// bits are present, the clear wins because it runs second.
				SetFlag( FLAG_NO_ATTACK );
			}
			if( (convData.cmd & eConvCmd.ConvCmd_EndNoMove) != 0 )
			{
				ResFlag( FLAG_NO_ATTACK );
			}

			// 背景をメッセージが出るまで暗発光する
			Lib.SpriteRend	darkBG			= m_TutorialObj.transform.FindChild("BG").GetComponent<Lib.SpriteRend>();
			Lib.SpriteRend	lightBG			= m_TutorialObj.transform.FindChild("BG Light").GetComponent<Lib.SpriteRend>();
			// The background is chosen per entry, and UpdateMyTurn only moves the spotlight while
			// the dark one is visible.
			if( convData.IsBlackBG() ){
				// 初期化
				darkBG.visible		= true;
				lightBG.visible		= false;
			}else{
				// 初期化
				darkBG.visible		= false;
				lightBG.visible		= true;
			}

			// ウインドウ関数の更新
			Lib.Trans	windowTrans			= m_TutorialObj.transform.FindChild("Window").GetComponent<Lib.Trans>();				// 初期位置を変更するウィンドウの座標
			// The first set bit in the order SP_UP, UP, MIDDLE, DOWN, SP_DOWN decides the
			// position, and no bit at all falls back to SP_DOWN.
			if( (convData.cmd & eConvCmd.ConvCmd_WinPosSP_UP) != 0 ){
				windowTrans.posY	= WINDOW_SP_UP_POS_Y;
			}else if( (convData.cmd & eConvCmd.ConvCmd_WinPosUP) != 0 ){
				windowTrans.posY	= WINDOW_UP_POS_Y;
			}else if( (convData.cmd & eConvCmd.ConvCmd_WinPosMIDDLE) != 0 ){
				windowTrans.posY	= WINDOW_MIDDLE_POS_Y;
			}else if( (convData.cmd & eConvCmd.ConvCmd_WinPosDOWN) != 0 ){
				windowTrans.posY	= WINDOW_DOWN_POS_Y;
			}else if( (convData.cmd & eConvCmd.ConvCmd_WinPosSP_DOWN) != 0 ){
				windowTrans.posY	= WINDOW_SP_DOWN_POS_Y;
			}else{
				windowTrans.posY	= WINDOW_SP_DOWN_POS_Y;
			}

			// 特殊コマンドがないなら処理を終了する
			if( convData.cmd == eConvCmd.ConvCmd_None ){
				// The window and background above are applied for every entry; only the unit,
				// swipe and item commands are skipped when cmd is None.
				return;
			}

			// フレーム通過で一度で処理されるコマンドの処理
			List<Unit.UnitBase>	unitList	= Hunting.DataCenter.GetInstance().unitSetList;
			// For each hunter, Wait beats Move and Move beats Attack when several bits are set;
			// only the first unit with that hunter ID is changed.
			if( ((convData.cmd & eConvCmd.ConvCmd_HunterA_Move) != 0) || ((convData.cmd & eConvCmd.ConvCmd_HunterA_Attack) != 0) || ((convData.cmd & eConvCmd.ConvCmd_HunterA_Wait) != 0) ){
				for( int i = 0; i < unitList.Count; i++ ){
					Unit.UnitBase	ub	= unitList[i];

					if( ub.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID( ZenbeZo.eHunter.TutorialA ) ){
						Unit.HunterUnit	hunter		= (Unit.HunterUnit)ub;
						if( (convData.cmd & eConvCmd.ConvCmd_HunterA_Wait) != 0){
							hunter.ChangeAct( scene.fieldMngr, Unit.HunterUnit.eAct.Wait );
						}else if( (convData.cmd & eConvCmd.ConvCmd_HunterA_Move) != 0){
							hunter.ChangeAct( scene.fieldMngr, Unit.HunterUnit.eAct.Move );
						}else if( (convData.cmd & eConvCmd.ConvCmd_HunterA_Attack) != 0){
							hunter.ChangeAct( scene.fieldMngr, Unit.HunterUnit.eAct.Attack );
						}
						break;
					}
				}
			}
			if( ((convData.cmd & eConvCmd.ConvCmd_HunterB_Move) != 0) || ((convData.cmd & eConvCmd.ConvCmd_HunterB_Attack) != 0) || ((convData.cmd & eConvCmd.ConvCmd_HunterB_Wait) != 0) ){
				for( int i = 0; i < unitList.Count; i++ )
				{
					Unit.UnitBase	ub	= unitList[i];

					if( ub.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID( ZenbeZo.eHunter.TutorialB ) ){
						Unit.HunterUnit	hunter		= (Unit.HunterUnit)ub;
						if( (convData.cmd & eConvCmd.ConvCmd_HunterB_Wait) != 0){
							hunter.ChangeAct( scene.fieldMngr, Unit.HunterUnit.eAct.Wait );
						}else if( (convData.cmd & eConvCmd.ConvCmd_HunterB_Move) != 0){
							hunter.ChangeAct( scene.fieldMngr, Unit.HunterUnit.eAct.Move );
						}else if( (convData.cmd & eConvCmd.ConvCmd_HunterB_Attack) != 0){
							hunter.ChangeAct( scene.fieldMngr, Unit.HunterUnit.eAct.Attack );
						}
						break;
					}
				}
			}

			// プレイヤーにスワイプ方向を表示するため
			if( (convData.cmd & eConvCmd.ConvCmd_Project_SwipeMark_None) != 0 )
			{
				// Only one swipe command takes effect, in the order None, Up, Down, Left, Right,
				// then the clear command.
				scene.fieldMngr.DisplaySwipeMark( Common.Define.eDir.None );
			}else if( (convData.cmd & eConvCmd.ConvCmd_Project_SwipeMark_Up) != 0 ){
				scene.fieldMngr.DisplaySwipeMark( Common.Define.eDir.Up );
			}else if( (convData.cmd & eConvCmd.ConvCmd_Project_SwipeMark_Down) != 0 ){
				scene.fieldMngr.DisplaySwipeMark( Common.Define.eDir.Down );
			}else if( (convData.cmd & eConvCmd.ConvCmd_Project_SwipeMark_Left) != 0 ){
				scene.fieldMngr.DisplaySwipeMark( Common.Define.eDir.Left );
			}else if( (convData.cmd & eConvCmd.ConvCmd_Project_SwipeMark_Right) != 0 ){
				scene.fieldMngr.DisplaySwipeMark( Common.Define.eDir.Right );
			}else if( (convData.cmd & eConvCmd.ConvCmd_Project_SwipeMark_None_Clear) != 0 )
			{
				scene.fieldMngr.UndisplaySwipeMark();
			}

			// プレイヤーにとって使えるアイテムの促しのため
			if( (convData.cmd & eConvCmd.ConvCmd_Project_UseItem_Stone) != 0 ){
				// Stone highlights squares for the Rock item and takes precedence over Pecker; the
				// clear command applies only when neither is set.
				ushort	itemID	= ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.Rock );
				scene.fieldMngr.DisplayFieldSquare( itemID );
			}else if( (convData.cmd & eConvCmd.ConvCmd_Project_UseItem_Pecker) != 0 ){
				ushort	itemID	= ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.Pecker );
				scene.fieldMngr.DisplayFieldSquare( itemID );
			}else if( (convData.cmd & eConvCmd.ConvCmd_Project_UseItem_None_Clear) != 0 ){
				scene.fieldMngr.ClearFieldSquare();
			}

			return;
		}
		
		/// <summary>
		/// メッセージバッファの初期化
		/// </summary>
		private	void	_MsgClear()
		{
			// Needs m_TutorialObj to be set; it blanks the four labels and drops any pending
			// m_DrawMsg so OnGUI cannot redraw stale text.
			List<UI.Label>	labelList	= new List<UI.Label>();
			UI.Label		linePtr0	= m_TutorialObj.transform.FindChild("Window").FindChild("Line0").GetComponent<UI.Label>();
			labelList.Add( linePtr0 );
			UI.Label		linePtr1	= m_TutorialObj.transform.FindChild("Window").FindChild("Line1").GetComponent<UI.Label>();
			labelList.Add( linePtr1 );
			UI.Label		linePtr2	= m_TutorialObj.transform.FindChild("Window").FindChild("Line2").GetComponent<UI.Label>();
			labelList.Add( linePtr2 );
			UI.Label		linePtr3	= m_TutorialObj.transform.FindChild("Window").FindChild("Line3").GetComponent<UI.Label>();
			labelList.Add( linePtr3 );

			// 位置にあわせた描画
			for( int i = 0; i < labelList.Count; i++ ){
				UI.Label lb	= labelList[i];
				lb.text		= string.Empty;
			}
			m_DrawMsg		= null;		// メッセージ一回分を描画したのでクリア
		}

		// 检查标志位
		private	bool	ChkFlag( uint flag )
		{
			// The flag helpers operate on single bits of m_Flag, so setting or resetting one flag
			// leaves the others as they are.
			return (m_Flag & flag) != 0 ? true : false;
		}
		// 清除标志位
		private	void	ClrFlag()
		{
			m_Flag	= 0;
		}
		// 设置标志位
		private	void	SetFlag( uint flag )
		{
			m_Flag	|= flag;
		}
		// 恢复标志位
		private	void	ResFlag( uint flag )
		{
			m_Flag	&= ~flag;
		}

		/* ============================================================================================
		 * 開放関数
		 * ============================================================================================ */
		/// <summary>
		/// Stage的アドレス情報
		/// </summary>
		/// <returns>Stage的アドレス情報</returns>
		public eTutorialStep	step
		{
			get{ return m_Step; }
		}

		/// <summary>
		/// 行動が許されているか（プレイヤーの行動がチュートリアルに沿っているならrtru）
		/// </summary>
		public bool	isCorrect
		{
			// True only after a CheckAction match and until m_ActNo is reset.
			get{ return (m_ActNo >= 0) ? true : false; }
		}

		/// <summary>
		/// プレイヤー行動確認のための属性値（プレイヤーの行動をスルーするときにtrue）
		/// </summary>
		public bool	isReplaceTarget
		{
			get
			{ 
				// True after a mistake or with no check yet, or when the matched entry loops back
				// to the current step; an action that advances the tutorial gives false.
				if( !IsTutorial() ){
					return false;
				}else if( !isCorrect ){
					return true;
				}else{
					stData		td	= TutorialData.MainData[(int)m_Step];
					stActData	ad	= td.actData[m_ActNo];
					if( m_Step == ad.nextStep )
					{
						return true;
					}else{
						return false;
					}
				}
			}
		}

		/// <summary>
		/// 攻撃許容アドレス情報
		/// </summary>
		/// <returns>攻撃許容アドレス情報</returns>
		public bool	isNoAttack
		{
			// Reflects NO_ATTACK as last set or cleared by _ReactSubCmd.
			get{ return ChkFlag( FLAG_NO_ATTACK ); }
		}

		/// <summary>
		/// メッセージ速度
		/// </summary>
		/// <returns>メッセージ速度</returns>
		public float	msgSpeed
		{
			get{ return m_MsgSpeed; }
			// Update reads m_MsgSpeed every frame, so a new value also changes the speed of a
			// message that is already typing.
			set{ m_MsgSpeed = value; }
		}
	}
}
