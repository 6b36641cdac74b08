/*
 * Builds and runs the hunting result pop-up. Generate instantiates the Result prefab and fills in
 * the title, background, warning text and lunch panel, then blanks every prize and treasure slot.
 * It finishes by setting m_Step to OpenReady. Update then runs one step per frame: it scales the
 * panel open and uses the shared RESULT_DISP alarm to reveal materials, treasure, lunch and
 * finally the buttons. Button presses go to _ButtonCallback, which picks an eNext destination and
 * starts the close sequence; CloseWait then destroys the prefab through Erase and passes the
 * destination to the delegate set through callback. The m_Flag bits record whether a pop-up exists
 * and whether its lunch has been eaten.
 */
using UnityEngine;
using System.Collections.Generic;
using Lib;
using ZenbeZo;
using Storage;
using UI;

namespace Hunting
{
	public class ResultPopUp : MonoBehaviour
	{
		/// <summary>
		/// POPUP_DEFAULT_SCALE_Y is the fully open target scale handed to Trans;
		/// POPUP_SPEED_SCALE_Y is the opening speed, and CloseReady reuses it negated to collapse
		/// the panel back to 0.
		/// </summary>
		private const float			POPUP_DEFAULT_SCALE_Y = 1.0f;
		private const float			POPUP_SPEED_SCALE_Y = 0.05f;

		/// <summary>
		/// A single alarm name is shared by every reveal step, so only one reveal countdown runs at
		/// a time. An empty slot sets it to 0 instead of DISP_INTERVAL, so that step is not given
		/// the 0.5 delay.
		/// </summary>
		private const string		DISP_ALARM = "RESULT_DISP";
		private const float			DISP_INTERVAL = 0.5f;

		/// <summary>
		/// The effect-text scaling uses its own alarm name, so the wait after magnification cannot
		/// clash with DISP_ALARM.
		/// </summary>
		private const float			EFF_TEXT_SPEED_Y = 0.1f;
		private const string		EFF_TEXT_ALARM = "RESULT_TEXT";
		private const float			EFF_TEXT_WAIT = 1.0f;

		/// <summary>
		/// Bits in m_Flag. FLAG_GENERATE is set by Generate, cleared by Erase and read by isOpen.
		/// FLAG_EATED is set on the first Eat press so the lunch is applied only once, and Erase
		/// clears it.
		/// </summary>
		private const uint			FLAG_GENERATE		= 0x00000001;
		private const uint			FLAG_EATED			= 0x00000002;

		private GameObject			m_PopUp = null;
		/// <summary>
		/// Update invokes this in CloseWait without a null check, so it must be assigned through
		/// callback before a close sequence finishes.
		/// </summary>
		private System.Action<eNext> m_SelectedCallback = null;
		private uint				m_Flag = 0;

		/// <summary>
		/// _ButtonCallback casts the button id it receives to this enum, so Next, Back and Eat must
		/// match the ids the buttons report; Num is only a count.
		/// </summary>
		private enum eButton	// MAX3
		{
			None = -1, 
			Next = 0,
			Back,
			Eat,
			Num,
		}

		/// <summary>
		/// Several steps advance with m_Step++ (OpenReady to OpenWait, DispMaterial to
		/// DispTreasure, CloseReady to CloseWait), so reordering these members changes those
		/// transitions. None means idle, and IsAnimated treats every other value as busy.
		/// </summary>
		private enum eStep	// MAX16
		{
			None = -1, 
			OpenReady, 
			OpenWait, 
			DispMaterial, 
			DispTreasure, 
			DispLunch, 
			DispButton, 
			ShrinkText, 
			MagnifyText, 
			CloseReady, 
			CloseWait, 
		}
		private eStep				m_Step = eStep.None;

		public enum eNext	// MAX5
		{
			None = -1,
			NextArea,
			BackHome,
			NextOpen,
			PetRoomOK,
			BothOK,
		}
		/// <summary>
		/// m_Next is chosen in _ButtonCallback and reset to None just before the callback fires.
		/// m_Cook is the lunch drawn in Generate, where None means no lunch was offered this time.
		/// </summary>
		private eNext				m_Next = eNext.None;
		private eCook				m_Cook = eCook.None;

		/*======================================================================================
		初期化、破棄
		*/
		public void Awake()
		{
			// Update does nothing until Generate sets OpenReady, because every other step
			// dereferences m_PopUp.
			m_Step = eStep.None;
		}

		/****
		更新前
		*/
		public void Update()
		{
			// Each case either polls an animation or an alarm and advances when it has finished,
			// so the sequence spans many frames.
			switch (m_Step)
			{
			case eStep.None:
				break;

			case eStep.OpenReady:	// 準備開始
				{
					// ポップアップの画面展開開始
					Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
					// Trans animates toward dstScaleY; Generate left scaleY at 0, so the panel
					// grows from fully collapsed to full height.
					trans.dstScaleY = POPUP_DEFAULT_SCALE_Y;
					trans.speedScaleY = POPUP_SPEED_SCALE_Y;
					m_Step++;
				}
				break;

			case eStep.OpenWait:
				{
					Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
					// The first prize slot decides the delay: if slot 0 holds a prize the
					// materials appear after DISP_INTERVAL, otherwise the alarm is set to 0.
					if (trans.isAnimated == false)
					{
						// 一個目、もし素材があったら
						if (ItemStorage.GetInstance().GetPrize(0) != 0)
						{
							// １個目を表示
							Alarm.GetClass().Set(DISP_ALARM, DISP_INTERVAL);
						}
						else
						{
							Alarm.GetClass().Set(DISP_ALARM, 0);
						}

						m_Step = eStep.DispMaterial;
					}
				}
				break;

			case eStep.DispMaterial:
				if (Alarm.GetClass().IsRest(DISP_ALARM) == false)
				{
					// All four material slots are filled in the same frame. A zero id falls into
					// _DisplayPrize's invalid-ID branch, which hides every part of that slot.
					for (int i = 0; i < 4; i++)
					{
						if (ItemStorage.GetInstance().GetPrize(i) != 0)
						{
							_DisplayPrize(i, ItemStorage.GetInstance().GetPrize(i));
						}
						else
						{
							_DisplayPrize(i, 0);
						}
					}

					// 一個目、もし素材があったら
					if (ItemStorage.GetInstance().GetTreasure(0) != 0)
					{
						// １個目を表示
						Alarm.GetClass().Set(DISP_ALARM, DISP_INTERVAL);
					}
					else
					{
						Alarm.GetClass().Set(DISP_ALARM, 0);
					}

					// The treasure slot decides the next delay in the same way: 0.5 if treasure 0
					// is present, otherwise 0.
					m_Step++;
				}
				break;

			case eStep.DispTreasure:
				if (Alarm.GetClass().IsRest(DISP_ALARM) == false)
				{
					// set only one. "Treasure" column displays X/X form. not use X/Y form.
					if (ItemStorage.GetInstance().GetTreasure(0) != 0)
					{
						_DisplayTreasure(0, ItemStorage.GetInstance().GetTreasure(0));
					}
					else
					{
						_DisplayTreasure(0, 0);
					}

					// The lunch panel waits the interval only when a lunch was drawn.
					if (m_Cook != eCook.None)
					{
						Alarm.GetClass().Set(DISP_ALARM, DISP_INTERVAL);
					}
					else
					{
						Alarm.GetClass().Set(DISP_ALARM, 0);
					}

					m_Step = eStep.DispLunch;
				}
				break;
			
			case eStep.DispLunch:
				if (Alarm.GetClass().IsRest(DISP_ALARM) == false)
				{
					// The lunch labels were hidden in Generate. The eat button becomes touchable
					// only when m_Cook is not None, so with no lunch it stays disabled.
					Button btn = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Eat Button").GetComponent<Button>();
					Label name = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Name").GetComponent<Label>();
					Label explain = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Effect Text").GetComponent<Label>();
					Label now = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Now").GetComponent<Label>();
					name.visible = true;
					explain.visible = true;
					now.visible = true;

					// 今回得たランチがあったらタッチ可能に
					if (m_Cook != eCook.None)
					{
						btn.touchable = true;
					}
					else
					{
						btn.touchable = false;
					}

					// The buttons always come DISP_INTERVAL after the lunch panel, whatever the
					// lunch state.
					Alarm.GetClass().Set(DISP_ALARM, DISP_INTERVAL);
					m_Step = eStep.DispButton;
				}
				break;

			case eStep.DispButton:
				if (Alarm.GetClass().IsRest(DISP_ALARM) == false)
				{
					// The warning text prepared in Generate becomes visible only now.
					Label warningText = m_PopUp.transform.FindChild("PopUp").FindChild("Warning Text").GetComponent<Label>();
					warningText.visible = true;

					// 次へボタン
					Button btn = m_PopUp.transform.FindChild("PopUp").FindChild("Next Button").GetComponent<Button>();
					// 条件を満たしていなければ、ボタンを押せないようにする
					if (_IsPermitNextArea() == true)
					{
						// Generate made Next untouchable, so it stays disabled whenever
						// _IsPermitNextArea returns false.
						btn.touchable = true;
					}

					// 自宅へ帰るボタン
					Button btn2 = m_PopUp.transform.FindChild("PopUp").FindChild("Back Button").GetComponent<Button>();
					// チュートリアル中ならば、ボタンを押せないようにする
					if (!Tutorial.TutorialManager.GetClass().IsTutorial())
					{
						btn2.touchable = true;
					}

					// Returning to None makes IsAnimated false, which is what lets _ButtonCallback
					// start accepting presses.
					m_Step = eStep.None;
				}
				break;

			// This step is reached only from the Next button, after the effect text was told to
			// shrink to 0. Once it has collapsed, _RevealNabeEffect swaps in the real text and
			// colour, so the swap happens while the text is invisible.
			case eStep.ShrinkText:
				{
					Label text = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Effect Text").GetComponent<Label>();
					if (text.trans.isAnimated == false)
					{
						_RevealNabeEffect();
						text.trans.dstScaleY = POPUP_DEFAULT_SCALE_Y;
						text.trans.speedScaleY = EFF_TEXT_SPEED_Y;
						m_Step = eStep.MagnifyText;
					}
				}
				break;

			// After the text grows back, EFF_TEXT_WAIT gives the player time to read the revealed
			// effect before the panel closes.
			case eStep.MagnifyText:
				{
					Label text = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Effect Text").GetComponent<Label>();
					if (text.trans.isAnimated == false)
					{
						Alarm.GetClass().Set(EFF_TEXT_ALARM, EFF_TEXT_WAIT);
						m_Step = eStep.CloseReady;
					}
				}
				break;

			case eStep.CloseReady:	// 終了開始
				if (!Alarm.GetClass().IsRest(EFF_TEXT_ALARM))
				{
					// ポップアップの画面をもとに戻す
					Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
					// The panel collapses with a negative speed toward scale 0, mirroring the
					// opening.
					trans.dstScaleY = 0.0f;
					trans.speedScaleY = -POPUP_SPEED_SCALE_Y;
					m_Step++;
				}
				break;

			case eStep.CloseWait:
				{
					Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
					if (trans.isAnimated == false)
					{
						// The destination is copied to a local and the state is reset before the
						// callback. A callback that immediately shows a new pop-up therefore
						// starts from an idle step and no stored destination.
						Erase();
						eNext next = m_Next;
						m_Next = eNext.None;
						m_Step = eStep.None;
						m_SelectedCallback(next);	// この先があるので、削除してからコールバック
					}
				}
				break;
			}
		}

		/*******************************************************************************
		クエスト結果を表示

		@param scene ハンティングシーン（各種情報をとる用）
		*/
		public void Generate(HuntingScene scene)
		{
			// A nextAreaID of 0 means there is no next area. That value drives the background, the
			// title, the warning text and the lunch lottery below.
			ushort nextAreaID = ZenbeZoManager.GetNextAreaID(DataCenter.GetInstance().stageID);

			// Prefabを生成
			m_PopUp = Instantiate(Resources.Load("Hunting/Stage/Prefabs/Result")) as GameObject;
			m_PopUp.transform.localPosition = Vector3.zero;
			SetFlag(FLAG_GENERATE);

			if (nextAreaID != 0)
			{
				ZenbeZo.stStageData data = ZenbeZoManager.GetStageData(nextAreaID);
				// The alternate background is used only when the next area is a boss zone.
				if (data.areaType == eAreaType.BossZone)
				{
					SpriteRend bg = m_PopUp.transform.FindChild("PopUp").FindChild("BG").GetComponent<SpriteRend>();
					bg.LoadMultiple("Hunting/Stage/Textures/ExResultPopUp", "ExResultPopUp", -1);
				}
			}

			// タイトルを切りかえ
			if (nextAreaID != 0)
			{
				ZenbeZo.stStageData data = ZenbeZoManager.GetStageData(nextAreaID);
				if (data.areaType == eAreaType.BossZone)
				{
					SpriteRend title = m_PopUp.transform.FindChild("PopUp").FindChild("Title").GetComponent<SpriteRend>();
					title.LoadMultiple("Hunting/Stage/Textures/ResultPopUpParts", "ResultPopUpParts_BossTitle", -1);
				}
			}
			else if (DataCenter.GetInstance().IsBossKilled() == true)
			{
				SpriteRend title = m_PopUp.transform.FindChild("PopUp").FindChild("Title").GetComponent<SpriteRend>();
				title.LoadMultiple("Hunting/Stage/Textures/ResultPopUpParts", "ResultPopUpParts_ClearTitle", -1);
			}

			Label warningText = m_PopUp.transform.FindChild("PopUp").FindChild("Warning Text").GetComponent<Label>();
			ZenbeZo.stStageData wdata = ZenbeZoManager.GetStageData(DataCenter.GetInstance().stageID);
			// The warning texts are checked in priority order: a boss zone whose boss escaped,
			// then no next area, then empty food, then a boss zone ahead, then enough food, and
			// otherwise a low-food message.
			if (wdata.areaType == eAreaType.BossZone && !DataCenter.GetInstance().IsBossKilled())
			{
				warningText.text = "ボスに逃げられたようだ…";
			}
			else if (nextAreaID == 0)
			{
				warningText.text = "あたりは狩り尽くされたようだ";
			}
			else if (DataCenter.GetInstance().foodState == DataCenter.eRestState.Empty)
			{
				warningText.text = "食料が尽きて 狩りの継続ができないようだ";
			}
			else
			{
				ZenbeZo.stStageData data = ZenbeZoManager.GetStageData(nextAreaID);
				if (data.areaType == eAreaType.BossZone)
				{
					warningText.text = "大きな気配を感じる　入念な準備が必要そうだ…";
				}
				else if (DataCenter.GetInstance().foodState == DataCenter.eRestState.Enough)
				{
					warningText.text = "新たな狩場が見えてきた";
				}
				else
				{
					warningText.text = "食料が少し心許ない";
				}
			}

			// The warning stays hidden until DispButton reveals it.
			warningText.visible = false;

			// 各ボタンを登録
			Button nextBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Next Button").GetComponent<Button>();
			if (nextBtn != null)
			{
				// Next, Back and the eat button all share _ButtonCallback, which tells them apart
				// by the id each reports. Next and Back stay untouchable until DispButton.
				nextBtn.pushedCallback = _ButtonCallback;
				nextBtn.touchable = false;
			}
			Button backBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Back Button").GetComponent<Button>();
			if (backBtn != null)
			{
				backBtn.pushedCallback = _ButtonCallback;
				backBtn.touchable = false;	// 全項目が出るまで、ボタン選択派出来ないように
			}

			// Every slot starts hidden so nothing shows before its reveal step.
			for (int i = 0; i < 4; i++)
			{
				_DisplayPrize(i, 0);
			}
			_DisplayTreasure(0, 0);

			// 報酬素材を表示
			Label restText = m_PopUp.transform.FindChild("PopUp").FindChild("Treasure").FindChild("Rest Text").GetComponent<Label>();
			int freeNum = ItemStorage.GetInstance().GetRestTotalEquipNum();
			// The treasure panel shows how many equipment-bag slots are free.
			restText.text = "装備袋　空き　" + freeNum + "個";

			//--------------------------------------------
			// 三個目はランチを表示するように
			// オーダーランチボタン処理
			//--------------------------------------------
			Button btn = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Eat Button").GetComponent<Button>();
			btn.pushedCallback = _ButtonCallback;
			// 食事を決定する
			m_Cook = DataCenter.GetInstance().LotteryLunchTime(nextAreaID, _IsPermitNextArea());
			Label name = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Name").GetComponent<Label>();
			Label explain = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Effect Text").GetComponent<Label>();
			Label now = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Now").GetComponent<Label>();
			if (m_Cook != eCook.None)
			{
				ushort id = ZenbeZoManager.GetCookID(m_Cook);
				ZenbeZo.stCookData data = ZenbeZoManager.GetCookData(id);
				name.text = data.name;
				// A chaos dish shows its real explanation only with the aji boost and a
				// placeholder otherwise. The explanation is always grey until eaten; the Eat press
				// turns it white.
				if (data.isChaos)
				{
					if (ItemStorage.GetInstance().IsAjiBoost())
					{
						explain.text = data.explain;
						explain.color = Color.gray;
					}
					else
					{
						explain.text = "何が起こるか分からない…？";
						explain.color = Color.gray;
					}
				}
				else
				{
					explain.text = data.explain;
					explain.color = Color.gray;
				}

				// 今の食事効果
				if (DataCenter.GetInstance().cookPower != eCook.None)
				{
					ushort cookID = ZenbeZoManager.GetCookID(DataCenter.GetInstance().cookPower);
					ZenbeZo.stCookData cookData = ZenbeZoManager.GetCookData(cookID);
					now.text = "現在　" + cookData.name + "　(" + cookData.easyExplain + ")";
				}
				else
				{
					now.text = "現在　食事効果なし";
				}
			}
			else
			{
				name.text = string.Empty;
				explain.text = string.Empty;
				now.text = string.Empty;
			}
			// The eat button stays disabled until DispLunch, even when a lunch exists.
			btn.touchable = false;

			// la0, la1 and la2 are the same Name, Effect Text and Now labels fetched above. They
			// are hidden here and shown in DispLunch.
			Label la0 = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Name").GetComponent<Label>();
			Label la1 = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Effect Text").GetComponent<Label>();
			Label la2 = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Now").GetComponent<Label>();

			// 初期化..
			la0.visible = false;
			la1.visible = false;
			la2.visible = false;

			// スケールを０にしておく
			Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
			// The panel starts at scale 0 so the OpenReady step grows it from nothing.
			trans.scaleY = 0.0f;

			// 体力の消費
			if (ProcessManager.GetInstance().ChkEventFlag(32ul) == true)
			{
				PartyStorage.GetInstance().AddBattlePastTime(1);
			}

			// Starting the state machine comes last, because every step reads children of the
			// prefab built above.
			m_Step = eStep.OpenReady;
		}

		/*******************************************************************************
		ステの表示を終了する
		*/
		public void Erase()
		{
			// After this, isOpen reports false and another Eat is possible on the next pop-up.
			// Update still runs, but CloseWait resets m_Step to None right after calling this.
			GameObject.Destroy(m_PopUp);
			m_PopUp = null;
			ResFlag(FLAG_GENERATE);
			ResFlag(FLAG_EATED);
		}

		/*******************************************************************************
		表示アニメーション中かどうかを調べる

		@return		表示アニメーション中だったら true、他は false
		*/
		public bool IsAnimated()
		{
			// This is true during the reveal and the whole close sequence, so presses are rejected
			// both before the buttons are ready and after a choice has been made.
			return (m_Step == eStep.None) ? false : true;
		}

		/*******************************************************************************
		開いているか

		@return		表示していたら true、他は false
		*/
		public bool isOpen
		{
			// This is true from Generate until Erase, including while the close animation plays.
			get{ return ChkFlag(FLAG_GENERATE); }
		}

		/*******************************************************************************
		選択されたときのコールバック	// setは外部からは呼ばないこと。

		@param callback 選ばれたときのコールバック
		*/
		public System.Action<eNext> callback
		{
			set{ m_SelectedCallback = value; }
		}

		/*******************************************************************************
		ボタンが押されたときに呼ばれる関数

		@param id	押されたボタンのID
		*/
		private void _ButtonCallback(int id)
		{
			// Once a choice sets m_Step, further presses are ignored, so a double tap cannot pick
			// two destinations.
			if (IsAnimated())
			{
				return;
			}

			eButton button = (eButton)id;
			switch (button)
			{
			case eButton.Next:		// 次へボタン
				{
					// クリアした場合のみ、データを更新
					ProcessManager.GetInstance().UpdateStageRecord(DataCenter.GetInstance().stageID);

					Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));

					if( Tutorial.TutorialManager.GetClass().IsTutorial())
					{
						// チュートリアル最後の戦闘が終わって階層を移動する時にセーブする
						// セーブしないで、途中でやめるとバトルから初めてしまう
						SaveLoad.GetInstance().Save();
					}

					// コックの効果を出してるかどうか
					ushort cookID = ZenbeZoManager.GetCookID(m_Cook);
					// A nonzero cook ID means a lunch was drawn; with no lunch the pop-up closes
					// directly.
					if (cookID != 0)
					{
						ZenbeZo.stCookData cookData = ZenbeZoManager.GetCookData(cookID);

						// 今食べていたら、カオスごはんは見せない
						if (ChkFlag(FLAG_EATED) == true && cookData.isChaos == true && (!ItemStorage.GetInstance().IsAjiBoost()))
						{
							// 次へ進むためにもう一回、食事効果の表示をする
							Label text = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Effect Text").GetComponent<Label>();
							text.trans.dstScaleY = 0.0f;
							text.trans.speedScaleY = -EFF_TEXT_SPEED_Y;
							m_Step = eStep.ShrinkText;
							m_Next = eNext.NextArea;
						}
						else
						{
							m_Step = eStep.CloseReady;
							m_Next = eNext.NextArea;
						}
					}
					else
					{
						m_Step = eStep.CloseReady;
						m_Next = eNext.NextArea;
					}
				}
				break;

			case eButton.Back:		// 自宅に帰る
				{
					// クリアした場合のみ、データを更新
					var data = ZenbeZoManager.GetStageData(DataCenter.GetInstance().stageID);
					// The stage record is skipped only when leaving a boss zone whose boss is
					// still alive.
					if( data.areaType != eAreaType.BossZone || DataCenter.GetInstance().IsBossKilled())
					{
						ProcessManager.GetInstance().UpdateStageRecord(DataCenter.GetInstance().stageID);
					}

					Audio.GetClass().PlaySE("CancelSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));

					m_Step = eStep.CloseReady;
					// ここでリザルト画面から進む先を決定
					if( DataCenter.GetInstance().IsBossKilled())
					{
						// ボスを3体以上倒していて、奇数体目ならレビュー表示のフラグ
						var clearedBossNum = ProcessManager.GetInstance().GetClearedBossNum();
						// The review flag is set only from the third boss kill on, and only for
						// odd counts: 3, 5 and 7 set it, while 2 and 4 do not.
						if (clearedBossNum >= 3 && (clearedBossNum % 2 )== 1)
						{
							WorldMap.WorldMapScene.SetIsDisplayReview();
						}

						// ボスを倒して、かつペットルームのフラグが立ってなかったら
						bool petRoomFlag = false;
						bool nextStageFlag = false;

						// ペットルームの解放フラグが立っていて、かつ新規のイベントフラグが立っていなかったら（イベントを見ていなかったら）
						if (ProcessManager.GetInstance().IsPetRoomReleased()
						    && !ProcessManager.GetInstance().ChkEventFlag(16ul)) {
							petRoomFlag = true;
						}

						if( ProcessManager.GetInstance().IsReleaseNextStage(DataCenter.GetInstance().stageID))
						{
							nextStageFlag = true;
						}
						// Destination precedence: both conditions give BothOK, then pet room
						// alone, then next stage alone, otherwise BackHome. Without a boss kill
						// the result is always BackHome.
						if( petRoomFlag && nextStageFlag)
						{
							m_Next = eNext.BothOK;
							ProcessManager.GetInstance().SetEventFlag(16ul);
						}
						else if( petRoomFlag)
						{
							m_Next = eNext.PetRoomOK;
							ProcessManager.GetInstance().SetEventFlag(16ul);
						}
						else if( nextStageFlag)
						{
							m_Next = eNext.NextOpen;
						}
						else
						{
							m_Next = eNext.BackHome;
						}
					}
					else
					{
						m_Next = eNext.BackHome;
					}
				}
				break;

			case eButton.Eat:		// ごはんを食べる
				{
					// FLAG_EATED makes the lunch apply once per pop-up; later presses do nothing.
					if (ChkFlag(FLAG_EATED) == false)
					{
						// 空っぽのフタに変更する
						string emptyLidedPath = "Hunting/Stage/Textures/ResultPopUpParts";
						string emptyLidedKey = "ResultPopUpParts_EatOut";
						Sprite emptyLidedSprite = TextureResource.LoadAtlas(emptyLidedPath, emptyLidedKey);
						Button btn = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Eat Button").GetComponent<Button>();
						// Setting both sprites to the empty lid keeps the button looking empty
						// whether or not it is pressed.
						btn.defaultSprite = emptyLidedSprite;
						btn.pushedSprite = emptyLidedSprite;

						//食事をセット
						DataCenter.GetInstance().SetLunchTime(m_Cook);

						// 食事効果の説明文を白に
						Label explain = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Effect Text").GetComponent<Label>();
						explain.color = Color.white;
						// ゴハン食べた表示にする
						Label nowLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Now").GetComponent<Label>();
						// Hiding Now removes the previous-effect line once the new lunch replaces
						// it.
						nowLabel.visible = false;

						Audio.GetClass().PlaySE("EatSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
						SetFlag(FLAG_EATED);
					}
				}
				break;
			}
		}
		/*******************************************************************************
		戦利品をリザルト画面にセット
		*/
		private void _DisplayPrize(int listIdx, ushort prizeID)
		{
			// The slot path is built from the index; for example, index 2 looks up Prize/List2.
			// Only material ids are displayed, and any other id, including 0 here, hides the whole
			// slot.
			string indexText = "List" + listIdx;
			Transform obj = m_PopUp.transform.FindChild("PopUp").FindChild("Prize").FindChild(indexText);

			SpriteRend icon = obj.FindChild("Icon").GetComponent<SpriteRend>();
			Label name = obj.FindChild("Name").GetComponent<Label>();
			Label explain = obj.FindChild("Explain").GetComponent<Label>();
			SpriteRend arrow = obj.FindChild("Arrow").GetComponent<SpriteRend>();
			SpriteRend moneyBG = obj.FindChild("Money").GetComponent<SpriteRend>();
			Label price = obj.FindChild("Price").GetComponent<Label>();
			SpriteRend line = obj.FindChild("Line").GetComponent<SpriteRend>();

			if (ZenbeZoManager.IsCorrectID(prizeID, eType.Material) == true)
			{
				ZenbeZo.stMaterialData mat = ZenbeZoManager.GetMaterialData(prizeID);
				icon.LoadMultiple(ItemStorage.GetItemFileName(prizeID), ItemStorage.GetItemSpriteName(prizeID), -1);
				name.text = ZenbeZoManager.GetName(prizeID);

				// Liquid materials show the arrow, money background and trade-in price; other
				// materials hide those three parts but keep the icon, name, explanation and line.
				if (mat.type == eMaterialType.Liquid)
				{
					icon.visible = true;
					name.visible = true;
					explain.visible = true;
					arrow.visible = true;
					moneyBG.visible = true;
					price.visible = true;
					// The displayed price is ItemStorage's trade-in conversion of the material's
					// base price, followed by a currency suffix.
					price.text = ItemStorage.GetTradeInPrice(mat.price) + "貫";
					line.visible = true;
				}
				else
				{
					icon.visible = true;
					name.visible = true;
					explain.visible = true;
					arrow.visible = false;
					moneyBG.visible = false;
					price.visible = false;
					line.visible = true;
				}

				explain.text = ZenbeZoManager.GetExplain(prizeID);
			}
			else
			{
				icon.visible = false;
				name.visible = false;
				explain.visible = false;
				arrow.visible = false;
				moneyBG.visible = false;
				price.visible = false;
				line.visible = false;
			}
		}
		/*******************************************************************************
		戦利品をリザルト画面にセット
		*/
		private void _DisplayTreasure(int listIdx, ushort prizeID)
		{
			string indexText = "List" + listIdx;
			Transform obj = m_PopUp.transform.FindChild("PopUp").FindChild("Treasure").FindChild(indexText);

			SpriteRend icon = obj.FindChild("Icon").GetComponent<SpriteRend>();
			Label name = obj.FindChild("Name").GetComponent<Label>();
			SpriteRend arrow = obj.FindChild("Arrow").GetComponent<SpriteRend>();
			SpriteRend moneyBG = obj.FindChild("Money").GetComponent<SpriteRend>();
			Label price = obj.FindChild("Price").GetComponent<Label>();
			SpriteRend line = obj.FindChild("Line").GetComponent<SpriteRend>();

			// 説明部分の初期化
			_DispWeaponExplain(listIdx, false);
			_DispAccessoryExplain(listIdx, false);
			_DispElseExplain(listIdx, false);

			// Items and materials are checked before the bag-space check, so they are listed even
			// when the bag is full. Any other id on a full bag shows only the name label with a
			// full-bag message.
			if (ZenbeZoManager.IsCorrectID(prizeID, eType.Item) == true)
			{
				icon.visible = true;
				name.visible = true;
				line.visible = true;

				icon.LoadMultiple(ItemStorage.GetItemFileName(prizeID), ItemStorage.GetItemSpriteName(prizeID), -1);
				name.text = ZenbeZoManager.GetName(prizeID);

				arrow.visible = false;
				moneyBG.visible = false;
				price.visible = false;
				_DispElseExplain(listIdx, true);
				Label txt = obj.FindChild("Else Explain").FindChild("Text").GetComponent<Label>();
				txt.text = ZenbeZoManager.GetExplain(prizeID);
			}
			else if (ZenbeZoManager.IsCorrectID(prizeID, eType.Material) == true)
			{
				icon.visible = true;
				name.visible = true;
				line.visible = true;

				ZenbeZo.stMaterialData mat = ZenbeZoManager.GetMaterialData(prizeID);
				icon.LoadMultiple(ItemStorage.GetItemFileName(prizeID), ItemStorage.GetItemSpriteName(prizeID), -1);
				name.text = ZenbeZoManager.GetName(prizeID);

				if (mat.type == eMaterialType.Liquid)
				{
					arrow.visible = true;
					moneyBG.visible = true;
					price.visible = true;
					price.text = ItemStorage.GetTradeInPrice(mat.price) + "貫";
				}
				else
				{
					arrow.visible = false;
					moneyBG.visible = false;
					price.visible = false;
				}

				_DispElseExplain(listIdx, true);
				Label txt = obj.FindChild("Else Explain").FindChild("Text").GetComponent<Label>();
				txt.text = ZenbeZoManager.GetExplain(prizeID);
			}
			else if (ItemStorage.GetInstance().GetRestTotalEquipNum() <= 0)
			{
				icon.visible = false;
				name.visible = true;
				line.visible = false;
				name.text = "これ以上　持ちきれません";

				arrow.visible = false;
				moneyBG.visible = false;
				price.visible = false;
			}
			else if (ZenbeZoManager.IsCorrectID(prizeID, eType.Weapon) == true)
			{
				icon.visible = true;
				name.visible = true;
				line.visible = true;

				ZenbeZo.stWeaponData weapon = ZenbeZoManager.GetWeaponData(prizeID);
				icon.LoadMultiple(ItemStorage.GetItemFileName(prizeID), ItemStorage.GetItemSpriteName(prizeID), -1);
				name.text = ZenbeZoManager.GetName(prizeID);

				arrow.visible = false;
				moneyBG.visible = false;
				price.visible = false;

				// 武器の説明設定
				_DispWeaponExplain(listIdx, true);

				// ステ上昇値を設定
				Label valueHp = obj.FindChild("Explain").FindChild("HP Value").GetComponent<Label>();
				valueHp.text = weapon.hp.ToString();
				Label valueAtk = obj.FindChild("Explain").FindChild("Atk Value").GetComponent<Label>();
				valueAtk.text = weapon.atk.ToString();
				Label valueHit = obj.FindChild("Explain").FindChild("Hit Value").GetComponent<Label>();
				valueHit.text = weapon.hit.ToString();
				Label valueEva = obj.FindChild("Explain").FindChild("Eva Value").GetComponent<Label>();
				valueEva.text = weapon.eva.ToString();

				// スキルを設定
				Label valueSkill0 = obj.FindChild("Explain").FindChild("Skill0").GetComponent<Label>();
				// An empty skill slot clears its label instead of leaving a previous name.
				if (weapon.skill[0] != eSkill.None)
				{
					ZenbeZo.stSkillData skillData = ZenbeZoManager.GetSkillDataFromIdx((int)weapon.skill[0]);
					valueSkill0.text = skillData.name;
				}
				else
				{
					valueSkill0.text = string.Empty;
				}
				Label valueSkill1 = obj.FindChild("Explain").FindChild("Skill1").GetComponent<Label>();
				if (weapon.skill[1] != eSkill.None)
				{
					ZenbeZo.stSkillData skillData = ZenbeZoManager.GetSkillDataFromIdx((int)weapon.skill[1]);
					valueSkill1.text = skillData.name;
				}
				else
				{
					valueSkill1.text = string.Empty;
				}
			}
			else if (ZenbeZoManager.IsCorrectID(prizeID, eType.Accessory) == true)
			{
				icon.visible = true;
				name.visible = true;
				line.visible = true;

				ZenbeZo.stAccessoryData acce = ZenbeZoManager.GetAccessoryData(prizeID);
				icon.LoadMultiple(ItemStorage.GetItemFileName(prizeID), ItemStorage.GetItemSpriteName(prizeID), -1);
				name.text = ZenbeZoManager.GetName(prizeID);

				arrow.visible = false;
				moneyBG.visible = false;
				price.visible = false;

				// アクセの説明設定
				_DispAccessoryExplain(listIdx, true);

				// ステ上昇値を設定
				Label valueHp = obj.FindChild("Explain").FindChild("HP Value").GetComponent<Label>();
				valueHp.text = acce.hp.ToString();
				Label valueAtk = obj.FindChild("Explain").FindChild("Atk Value").GetComponent<Label>();
				valueAtk.text = acce.atk.ToString();
				Label valueHit = obj.FindChild("Explain").FindChild("Hit Value").GetComponent<Label>();
				valueHit.text = acce.hit.ToString();
				Label valueEva = obj.FindChild("Explain").FindChild("Eva Value").GetComponent<Label>();
				valueEva.text = acce.eva.ToString();

				// スキルを設定
				Label valueSkill0 = obj.FindChild("Explain").FindChild("Skill0").GetComponent<Label>();
				if (acce.skill != eSkill.None)
				{
					ZenbeZo.stSkillData skillData = ZenbeZoManager.GetSkillDataFromIdx((int)acce.skill);
					valueSkill0.text = skillData.name;
				}
				else
				{
					valueSkill0.text = string.Empty;
				}
				Label valueSkill1 = obj.FindChild("Explain").FindChild("Skill1").GetComponent<Label>();
				// An accessory uses a single skill, so Skill1 is blanked.
				valueSkill1.text = string.Empty;
			}
			else
			{
				icon.visible = false;
				name.visible = false;
				arrow.visible = false;
				moneyBG.visible = false;
				price.visible = false;
				line.visible = false;
			}
		}
		/*******************************************************************************
		戦利品の武器説明表示関数
		*/
		private void _DispWeaponExplain(int listIdx, bool isDisp)
		{
			string indexText = "List" + listIdx;
			Transform obj = m_PopUp.transform.FindChild("PopUp").FindChild("Treasure").FindChild(indexText).FindChild("Explain");

			Label lbHp = obj.FindChild("HP").GetComponent<Label>();
			lbHp.visible = isDisp;
			Label valueHp = obj.FindChild("HP Value").GetComponent<Label>();
			valueHp.visible = isDisp;
			Label lbAtk = obj.FindChild("Atk").GetComponent<Label>();
			lbAtk.visible = isDisp;
			Label valueAtk = obj.FindChild("Atk Value").GetComponent<Label>();
			valueAtk.visible = isDisp;
			Label lbHit = obj.FindChild("Hit").GetComponent<Label>();
			lbHit.visible = isDisp;
			Label valueHit = obj.FindChild("Hit Value").GetComponent<Label>();
			valueHit.visible = isDisp;
			Label lbEva = obj.FindChild("Eva").GetComponent<Label>();
			lbEva.visible = isDisp;
			Label valueEva = obj.FindChild("Eva Value").GetComponent<Label>();
			valueEva.visible = isDisp;
			Label lbSkill0 = obj.FindChild("Skill0").GetComponent<Label>();
			lbSkill0.visible = isDisp;
			Label lbSkill1 = obj.FindChild("Skill1").GetComponent<Label>();
			lbSkill1.visible = isDisp;
		}
		/*******************************************************************************
		戦利品のアクセ説明表示関数
		*/
		private void _DispAccessoryExplain(int listIdx, bool isDisp)
		{
			string indexText = "List" + listIdx;
			Transform obj = m_PopUp.transform.FindChild("PopUp").FindChild("Treasure").FindChild(indexText).FindChild("Explain");

			Label lbHp = obj.FindChild("HP").GetComponent<Label>();
			lbHp.visible = isDisp;
			Label valueHp = obj.FindChild("HP Value").GetComponent<Label>();
			valueHp.visible = isDisp;
			Label lbAtk = obj.FindChild("Atk").GetComponent<Label>();
			lbAtk.visible = isDisp;
			Label valueAtk = obj.FindChild("Atk Value").GetComponent<Label>();
			valueAtk.visible = isDisp;
			Label lbHit = obj.FindChild("Hit").GetComponent<Label>();
			lbHit.visible = isDisp;
			Label valueHit = obj.FindChild("Hit Value").GetComponent<Label>();
			valueHit.visible = isDisp;
			Label lbEva = obj.FindChild("Eva").GetComponent<Label>();
			lbEva.visible = isDisp;
			Label valueEva = obj.FindChild("Eva Value").GetComponent<Label>();
			valueEva.visible = isDisp;
			Label lbSkill0 = obj.FindChild("Skill0").GetComponent<Label>();
			lbSkill0.visible = isDisp;
			Label lbSkill1 = obj.FindChild("Skill1").GetComponent<Label>();
			lbSkill1.visible = isDisp;
		}
		/*******************************************************************************
		戦利品の武器アクセ以外の説明表示論理型
		*/
		private void _DispElseExplain(int listIdx, bool isDisp)
		{
			// Only the single Text label under Else Explain is toggled.
			string indexText = "List" + listIdx;
			Transform obj = m_PopUp.transform.FindChild("PopUp").FindChild("Treasure").FindChild(indexText).FindChild("Else Explain");

			Label text = obj.FindChild("Text").GetComponent<Label>();
			text.visible = isDisp;
		}

		void _RevealNabeEffect()
		{
			// This runs from ShrinkText after the text has collapsed. A chaos dish's placeholder
			// is replaced by its real explanation, while other dishes keep their text and only
			// change colour.
			ushort id = ZenbeZoManager.GetCookID(m_Cook);
			ZenbeZo.stCookData data = ZenbeZoManager.GetCookData(id);

			Label text = m_PopUp.transform.FindChild("PopUp").FindChild("Bonus").FindChild("Effect Text").GetComponent<Label>();
			if (data.isChaos == true)
			{
				text.text = data.explain;
			}
			text.color = data.textColor;
			// The sound follows the colour: cyan plays the power-up sound, red plays the
			// power-down sound, and any other colour plays nothing.
			if (data.textColor == Color.cyan)
			{
				Audio.GetClass().PlaySE("PowerUpSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
			}
			else if (data.textColor == Color.red)
			{
				Audio.GetClass().PlaySE("PowerDownSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
			}
		}

		/*******************************************************************************
		次のエリアに進めるか		
		不許可する場合
		食料足らない、ボスエリアに行こうとするとき（リザルトに帰ることしかできない）
		次のエリアがない時（ボスを倒した-> １０段階強化に帰ることしかできない）
		@return		食料足らない、ボスエリアに行こうとするとき、次のエリアがないとき false 他は true
		*/
		private bool _IsPermitNextArea()
		{
			// 食料足らなき
			if (DataCenter.GetInstance().restFood <= 0)
			{
				return false;
			}

			// 次のエリアがあるか
			ushort nextAreaID = ZenbeZoManager.GetNextAreaID(DataCenter.GetInstance().stageID);
			if (nextAreaID == 0)
			{
				return false;
			}

			ZenbeZo.stStageData data = ZenbeZoManager.GetStageData(DataCenter.GetInstance().stageID);

			if (data.areaType == eAreaType.BossZone)
			{
				return false;
			}
			
			return true;
		}

		/*==============================================================================
		フラグ関数
		*/
		//-------------------
		// フラグの確認
		//-------------------
		private bool ChkFlag(uint flag)
		{
			// Returns true if any bit of flag is set in m_Flag.
			return ((m_Flag & flag) != (uint)0) ? true : false;
		}

		//-------------------
		// フラグクリア
		//-------------------
		private void ClrFlag()
		{
			m_Flag = (uint)0;
		}

		//-------------------
		// フラグを設定
		//-------------------
		private void SetFlag(uint flag)
		{
			m_Flag |= flag;
		}

		//-------------------
		// フラグを解除
		//-------------------
		private void ResFlag(uint flag)
		{
			// Clears only the given bits and leaves the others untouched.
			m_Flag &= ~flag;
		}
	}
}
