/*
 * Shows a two-tab library pop-up. The monster tab pages through enemy face lists and opens a
 * detail panel for one enemy; the place tab pages through stages and offers three text views.
 * Generate loads the prefab, routes every button to _ButtonCallback and draws monster page 0. It
 * reads m_NoList and m_AreaList, so MakeMonsterList needs to run first, or every face slot comes
 * out empty. _ButtonCallback turns a button id into a call to _DisplayMsCategory, _DisplayMsDetail
 * or _DisplayPlace, which rewrite the labels and store category, level and page in fields shared
 * by all handlers. Entering or leaving the detail panel sets m_SubStep, which Update plays out as
 * a scale animation, and OnGUI lays out the detail explanation passed through m_DrawMsg.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenbeZo;
using Storage;
using Lib;
using Menu;
using Msg;
using Unit;
using Scene;

namespace Menu
{
	/// <summary>
	/// Built on PopUpBase, which supplies m_PopUp, m_Step, eStep, SetFlag and m_SelectedCallback.
	/// Input is dropped while either the base step or this class's sub-step is active.
	/// </summary>
	public class LibraryPopUp : PopUpBase 
	{	
		/// <summary>
		/// The monster detail explanation is split into 4 lines at width 500 and font size 24, one
		/// per label Line0..Line3 under the detail Explain Window. The PL_ set below gives 8 lines
		/// at size 20 under the Place Explain Window.
		/// </summary>
		private const int MS_EXPLAIN_MSG_LINE_NUM = 4;
		private const int MS_EXPLAIN_MSG_WIDTH = 500;
		private const int MS_EXPLAIN_MSG_FONT_SIZE = 24;
		private const int PL_EXPLAIN_MSG_LINE_NUM = 8;
		private const int PL_EXPLAIN_MSG_WIDTH = 500;
		private const int PL_EXPLAIN_MSG_FONT_SIZE = 20;
		/// <summary>
		/// Number of face slots per monster page. Generate and _DisplayMsCategory look up
		/// List0..List19 by this count, and both list builders cut pages at it, so each index needs
		/// a matching ListN child in the prefab.
		/// </summary>
		private const int DISP_MS_IN_PAGE = 20;
		
		/// <summary>
		/// Update uses these to animate the inner detail node. Opening sets dstScaleY 1.0 with
		/// speed +0.1 from scaleY 0; closing sets target 0 with speed -0.1.
		/// </summary>
		private const float DETAIL_DEFAULT_SCALE_Y = 1.0f;
		private const float DETAIL_SPEED_SCALE_Y = 0.1f;
		
		/// <summary>
		/// Which tab is drawn. It stays None only until Generate sets Monster, and OnGUI fills
		/// labels only for Monster or Place.
		/// </summary>
		public enum eCategory
		{
			None = -1,
			Monster,
			Place,
		}
		
		/// <summary>
		/// Order of the monster face list. No reads pages from m_NoList in enemy enum order; Area
		/// reads m_AreaList grouped by stage type. The Sort button toggles between them.
		/// </summary>
		public enum eSortType
		{
			None = -1,
		    No,
		    Area,
		}
		
		/// <summary>
		/// Which text the place page shows. It is kept in m_MsgType so that main Back/Next on the
		/// place tab keep the same view.
		/// </summary>
		public enum eMsgType
		{
			Explain,
			BeforeBoss,
			AfterBoss,
		}
		
		/// <summary>
		/// The monster tab has a Main face list and a Detail panel; the place tab always sets Main.
		/// Moving from one level to the other decides whether the open or close animation starts.
		/// </summary>
		private enum eLevel
		{
			None = -1,
			Main,
			Detail,
		}
		
		/// <summary>
		/// Stages of the detail panel animation, stepped by Update. Any value other than None makes
		/// IsAnimated true, which blocks button handling.
		/// </summary>
		protected enum eSubStep
		{
			None = -1,
			OpenReady,
			OpenWait,
			CloseReady,
			CloseWait,
		}
		
		/// <summary>
		/// These values are the ids _ButtonCallback receives, so reordering members changes which
		/// handler a button reaches. Ids at or above DetailBase (100) are face slots, and the slot
		/// index is the id minus 100; for example, id 103 selects the fourth slot of the current
		/// page.
		/// </summary>
		private enum eButton
		{
			None = -1,
			Return,
			Monster,
			Place,
			Sort,   
			MainBack,
			MainNext,
			Home,
			DetailBackJump,
			DetailBack,
			DetailNext,
			DetailNextJump,
			Explain,
			BeforeBoss,
			AfterBoss,
			DetailBase = 100,
		}
		
		/// <summary>
		/// Set by _DisplayMsDetail and consumed by the next OnGUI call, which splits it into lines
		/// and sets it back to null. Null means no text is pending.
		/// </summary>
		private string m_DrawMsg = null;			// 表示用メッセージデータ
		
		/// <summary>
		/// None means the detail panel is idle; Update moves this through Open/Close Ready and
		/// Wait.
		/// </summary>
		private eSubStep m_SubStep = eSubStep.None;  
		
		private eCategory m_Category = eCategory.None;
		private eSortType m_Sort;
		private eLevel m_Level = eLevel.None;
		/// <summary>
		/// Index of the current page: a face list page under m_Sort on the monster tab, or a stage
		/// page on the place tab.
		/// </summary>
		private int m_MainPage;
		/// <summary>
		/// Holds the dictNo of the enemy shown in the detail panel, which the four detail paging
		/// buttons step through.
		/// </summary>
		private int m_DetailPage;
		/// <summary>
		/// Last chosen place view, reused when the main page changes on the place tab.
		/// </summary>
		private eMsgType m_MsgType;
		
		/// <summary>
		/// Face pages in enemy enum order, each holding up to DISP_MS_IN_PAGE enemy ids. Rebuilt by
		/// _MakeNoList.
		/// </summary>
		private List<List<ushort>> m_NoList = new List<List<ushort>>();
		/// <summary>
		/// Face pages grouped by stage type. m_NameList holds the caption for each page at the same
		/// index and is shown as the page label in area order.
		/// </summary>
		private List<List<ushort>> m_AreaList = new List<List<ushort>>();
		private List<string> m_NameList = new List<string>();
		/// <summary>
		/// Splits m_DrawMsg in OnGUI. The result is read back through msgLine and the indexer.
		/// </summary>
		private MsgUnit m_MsgDivide = new MsgUnit();	// 表示用メッセージクラス
		
		
		// コンストラクタ.
		public LibraryPopUp()
		{
		}
		
		
		// 生成
		public override void Awake()
		{
			// The sub-step is cleared before the base setup, so IsAnimated starts false as far as
			// this class is concerned.
			m_SubStep = eSubStep.None;
			base.Awake();
		}
		
		
		// 駆動
		public override void Update()
		{
			// Advances the detail animation by at most one stage per call, then runs the base
			// Update for its own step.
			switch( m_SubStep )
			{
			case eSubStep.None: 
				// なにもなし
				break;
			case eSubStep.OpenReady: //--------------------------------------------------
				{
				// The outer LibDetail node gets scaleF 1, and the inner PopUp node starts at
				// scaleY 0 and grows toward 1 at 0.1, so the panel opens from flat.
				Trans scaleF = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").GetComponent<Trans>();
				scaleF.scaleF = DETAIL_DEFAULT_SCALE_Y;
				
				Trans scaleY = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").FindChild("PopUp").GetComponent<Trans>();
				scaleY.scaleY = 0.0f;
				scaleY.dstScaleY = DETAIL_DEFAULT_SCALE_Y;
				scaleY.speedScaleY = DETAIL_SPEED_SCALE_Y;
				
				Audio.GetClass().PlaySE("OpenSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				
				// Completion is not awaited here; OpenWait polls isAnimated on later calls.
				m_SubStep = eSubStep.OpenWait;
				break;
				}
			case eSubStep.OpenWait: //---------------------------------------------------
				{
				Trans scaleY = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").FindChild("PopUp").GetComponent<Trans>();
				// When the inner scale stops animating, the sub-step returns to None and buttons
				// respond again.
				if (scaleY.isAnimated == false)
				{
					m_SubStep = eSubStep.None;
				}
				break;
				}
			case eSubStep.CloseReady: //--------------------------------------------------
				{
				Trans scaleY = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").FindChild("PopUp").GetComponent<Trans>();
				// Closing reuses the same node with target 0 and a negative speed.
				scaleY.dstScaleY = 0.0f;
				scaleY.speedScaleY = -DETAIL_SPEED_SCALE_Y;
				
				Audio.GetClass().PlaySE("CloseSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				
				m_SubStep = eSubStep.CloseWait;
				break;
				}
			case eSubStep.CloseWait: //---------------------------------------------------	
				{
				Trans scaleY = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").FindChild("PopUp").GetComponent<Trans>();
				if (scaleY.isAnimated == false)
				{
					// The outer node's scaleF is set to 0 only after the shrink has stopped, which
					// leaves the panel as Generate first set it.
					Trans scaleF = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").GetComponent<Trans>();
					scaleF.scaleF = 0.0f;
				
					m_SubStep = eSubStep.None;
				}
				break;
				}
			}
			base.Update();
		}
		
		
		/// <summary>
		/// Applies pending text once. It gathers the label set for the current category, splits
		/// m_DrawMsg to that set's line count, width and font size, fills the labels and clears the
		/// pending text.
		/// </summary>
		public void OnGUI()
		{
			// With nothing pending the labels keep their current text, so the work below runs only
			// once per new message.
			if (m_DrawMsg == null)
			{
				return;
			}
			
			List<UI.Label> msgLabel = new List<UI.Label>();
			
			// The monster tab uses the 4 labels in the detail window; the place tab uses 8 in the
			// Place window. For any other category msgLabel stays empty and the fill loop writes
			// nothing.
			if (m_Category == eCategory.Monster)
			{
				for (int i = 0; i < MS_EXPLAIN_MSG_LINE_NUM; i++)
				{
					string linePath = "Line" + i.ToString();
					UI.Label newLabel = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").FindChild("PopUp").FindChild("Explain Window").FindChild(linePath).GetComponent<UI.Label>();
					msgLabel.Add(newLabel);
				}
				m_MsgDivide.SetMsg(m_DrawMsg, MS_EXPLAIN_MSG_LINE_NUM, MS_EXPLAIN_MSG_WIDTH, MS_EXPLAIN_MSG_FONT_SIZE);
			}
			else if (m_Category == eCategory.Place)
			{
				for (int i = 0; i < PL_EXPLAIN_MSG_LINE_NUM; i++)
				{
					string linePath = "Line" + i.ToString();
					UI.Label newLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Place").FindChild("Explain Window").FindChild(linePath).GetComponent<UI.Label>();
					msgLabel.Add(newLabel);
				}
				m_MsgDivide.SetMsg(m_DrawMsg, PL_EXPLAIN_MSG_LINE_NUM, PL_EXPLAIN_MSG_WIDTH, PL_EXPLAIN_MSG_FONT_SIZE);
			}
			
			// ラベルにメッセージを格納する.
			for (int i = 0; i < msgLabel.Count; i++)
			{
				UI.Label label = msgLabel[i];
				
				// Labels beyond the split line count are blanked, so a shorter message leaves no
				// leftovers. For example, a message split into 2 lines clears Line2 and Line3.
				if (i < m_MsgDivide.msgLine)
				{
					label.text = m_MsgDivide[i];
				}
				else
				{
					label.text = string.Empty;
				}
			}
			
			// 使用してない表示メッセージを削除する.
			m_DrawMsg = null;
		}
		
		
		// モンスターリスト作成
		public void MakeMonsterList()
		{
			// Both page lists are rebuilt from scratch. The area list filters stages by the story
			// progress at the time of the call.
			_MakeNoList();
			_MakeAreaList();
		}
		
		
		// オブジェクト生成
		public void Generate()
		{
			// The prefab is loaded from Resources on each call and placed at the parent-relative
			// origin.
			m_PopUp = Object.Instantiate(Resources.Load("Menu/Library/Prefabs/Library")) as GameObject;
			m_PopUp.transform.localPosition = Vector3.zero;
			
			// フラグ回収
			SetFlag(FLAG_GENERATE);

			// Initial state is the monster tab, main level, number order, first page and first
			// detail entry.
			m_Category = eCategory.Monster;
			m_Level = eLevel.Main;
			m_Sort = eSortType.No;
			m_MainPage = 0;
			m_DetailPage = 0;
			
			// Every button is routed to the same _ButtonCallback and is told apart only by the id
			// it reports. The null checks skip nodes without a UI.Button component.
			UI.Button retBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Return Button").GetComponent<UI.Button>();
			if (retBtn != null)
			{
				retBtn.pushedCallback = _ButtonCallback;
			}
			
			UI.Button msTabBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Monster Button").GetComponent<UI.Button>();
			if (msTabBtn != null)
			{
				msTabBtn.pushedCallback = _ButtonCallback;
			}
			
			UI.Button plTabBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Place Button").GetComponent<UI.Button>();
			if (plTabBtn != null)
			{
				plTabBtn.pushedCallback = _ButtonCallback;
			}
			
			UI.Button sortBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Monster").FindChild("Sort Button").GetComponent<UI.Button>();
			if (sortBtn != null)
			{
				sortBtn.pushedCallback = _ButtonCallback;
			}
			
			string[] backNextPath = {
				"Back Button",
				"Next Button",
			};
			
			// The main Back/Next pair under Page serves both tabs; _ButtonCallback branches on
			// m_Category.
			for (int i = 0; i < backNextPath.Length; i++)
			{
				UI.Button mainBackBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Page").FindChild(backNextPath[i]).GetComponent<UI.Button>();
				if (mainBackBtn != null)
				{
					mainBackBtn.pushedCallback = _ButtonCallback;
				}
			}
			
			UI.Button homeBtn = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").FindChild("PopUp").FindChild("Home Button").GetComponent<UI.Button>();
			if (homeBtn != null)
			{
				homeBtn.pushedCallback = _ButtonCallback;
			}
			
			string[] detailBackNextPath = {
				"BackJump Button",
				"Back Button",
				"Next Button",
				"NextJump Button",
			};
			
			// These are the four detail paging buttons, in the order back-jump, back, next,
			// next-jump.
			for (int i = 0; i < detailBackNextPath.Length; i++)
			{
				UI.Button detailBackBtn = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").FindChild("PopUp").FindChild("Page").FindChild(detailBackNextPath[i]).GetComponent<UI.Button>();
				if (detailBackBtn != null)
				{
					detailBackBtn.pushedCallback = _ButtonCallback;
				}
			}
			
			string[] pl_tabPath = { 
				"Explain Button",
				"BeforeBoss Button",
				"AfterBoss Button",
			};
			
			for (int i = 0; i < pl_tabPath.Length; i++)
			{
				UI.Button pl_tabBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Place").FindChild("Explain Window").FindChild(pl_tabPath[i]).GetComponent<UI.Button>();
				if (pl_tabBtn != null)
				{
					pl_tabBtn.pushedCallback = _ButtonCallback;
				}
			}
			
			// Face slot buttons List0..List19. Their ids arrive in the default branch of
			// _ButtonCallback.
			for (int i = 0; i < DISP_MS_IN_PAGE; i++)
			{
				string listPath = "List" + i.ToString();
				
				UI.Button listBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Monster").FindChild("FaceList").FindChild(listPath).FindChild("Button").GetComponent<UI.Button>();
				
				if (listBtn != null)
				{
					listBtn.pushedCallback = _ButtonCallback;
				}
			}
			
			// The detail panel starts with scaleF 0, the same state the close path in Update
			// leaves.
			Trans detailScale = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").GetComponent<Trans>();
			detailScale.scaleF = 0.0f;
			
			// m_Level is already Main here, so _DisplayMsCategory does not start a close
			// animation.
			_DisplayMsCategory(0);

			// アニメーション作成
			_InitAnim();
		}
		
		
		// アニメーション中かどうか
		public override bool IsAnimated()
		{
			// Busy while either the base step or the local detail sub-step is active;
			// _ButtonCallback checks this first.
			if( m_Step != eStep.None || 
				m_SubStep != eSubStep.None ) return true;
			else return false;
		}
		
		
		/// <summary>
		/// Maps a button id to an action. Presses during any animation are discarded rather than
		/// queued.
		/// </summary>
		private void _ButtonCallback(int id)
		{
			if (IsAnimated()) return;
			
			// 押されたボタンによって動作を変える
			eButton button = (eButton)id;
			switch (button)
			{
			case eButton.Return:
				{
				// 何もしない
				m_SelectedCallback(null);
				
				// Return reports a null selection through the base callback, then starts the base
				// close sequence.
				m_Step = eStep.CloseReady;
				break;
				}
			case eButton.Monster:
				{
				Audio.GetClass().PlaySE("TabSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				// The tab sound plays even when the tab is already active, but the view is redrawn
				// only on a change, and that redraw always starts at page 0.
				if (m_Category != eCategory.Monster)
				{
					_DisplayMsCategory(0);
				}
				break;
				}
			case eButton.Place:
				{
				Audio.GetClass().PlaySE("TabSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				// Switching to the place tab always opens page 0 in the explanation view.
				if (m_Category != eCategory.Place)
				{
					_DisplayPlace(0, eMsgType.Explain);
				}
				break;
				}
			case eButton.Sort:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				UI.Button sortBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Monster").FindChild("Sort Button").GetComponent<UI.Button>();
				// Flips the order and swaps the button sprites to match, then redraws from page 0,
				// because page indexes differ between the two lists.
				if (m_Sort == eSortType.No)
				{
					m_Sort = eSortType.Area;
					Sprite defSprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_DefSortArea");
					Sprite pushedSprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_PushedSortArea");
					sortBtn.defaultSprite = defSprite;
					sortBtn.pushedSprite = pushedSprite;
				}
				else 
				{
					m_Sort = eSortType.No;
					Sprite defSprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_DefSortNo");
					Sprite pushedSprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_PushedSortNo");
					sortBtn.defaultSprite = defSprite;
					sortBtn.pushedSprite = pushedSprite;
				}
				_DisplayMsCategory(0);
				break;
				}
			case eButton.MainBack:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				// Back wraps around: from page 0 it goes to the last page, so with 5 pages it
				// lands on 4. The page count comes from list length for monsters and from the
				// highest open checkpoint for places.
				m_MainPage--;
				if (m_MainPage < 0)
				{
					m_MainPage = _GetPageNum(m_Category, eLevel.Main, m_Sort) - 1;
				}
				if (m_Category == eCategory.Monster)
				{
					_DisplayMsCategory(m_MainPage);
				}
				else if (m_Category == eCategory.Place)
				{
					_DisplayPlace(m_MainPage, m_MsgType);
				}
				break;
				}
			case eButton.MainNext:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				m_MainPage++;
				// Next wraps to 0 after the last page. The place view keeps its current m_MsgType.
				if (m_MainPage >= _GetPageNum(m_Category, eLevel.Main, m_Sort))
				{
					m_MainPage = 0;
				}
				if (m_Category == eCategory.Monster)
				{
					_DisplayMsCategory(m_MainPage);
				}
				else if (m_Category == eCategory.Place)
				{
					_DisplayPlace(m_MainPage, m_MsgType);
				}
				break;
				}
			case eButton.Home:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				// Home leaves the detail panel; _DisplayMsCategory starts the close animation
				// because m_Level is Detail. In number order the list page is derived from the
				// detail page, so dictNo 45 at 20 per page gives page 2. In area order it returns
				// to the stored m_MainPage.
				if (m_Sort == eSortType.No)
				{
					// 番号順
					int page = m_DetailPage / DISP_MS_IN_PAGE;
					_DisplayMsCategory(page);
				}
				else if (m_Sort == eSortType.Area)
				{
					// 生息エリア順
					_DisplayMsCategory(m_MainPage);
				}
				break;
				}
			case eButton.DetailBackJump:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				// 戻るのジャンプ
				if (m_DetailPage == 0)
				{
					// From entry 0 it wraps to the last entry. Otherwise it steps back 10 and
					// clamps at 0, so 25 goes to 15 and 7 goes to 0. The result is treated as a
					// dictNo and mapped back to an enemy id.
					m_DetailPage = _GetPageNum(eCategory.Monster, eLevel.Detail, m_Sort) - 1;
				}
				else
				{
					m_DetailPage -= 10;
					if (m_DetailPage < 0)
					{
						m_DetailPage = 0;
					}
				}
				_DisplayMsDetail(_GetEnemyIDFromDictNo(m_DetailPage));
				break;
				}
			case eButton.DetailBack:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				// Steps back one entry, wrapping from 0 to the last, with eEnemy.Num as the count.
				m_DetailPage--;
				if (m_DetailPage < 0)
				{
					m_DetailPage = _GetPageNum(eCategory.Monster, eLevel.Detail, m_Sort) - 1;
				}
				_DisplayMsDetail(_GetEnemyIDFromDictNo(m_DetailPage));
				break;
				}
			case eButton.DetailNext:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				// Steps forward one entry, wrapping past the last to 0.
				m_DetailPage++;
				if (m_DetailPage >= _GetPageNum(eCategory.Monster, eLevel.Detail, m_Sort))
				{
					m_DetailPage = 0;
				}
				_DisplayMsDetail(_GetEnemyIDFromDictNo(m_DetailPage));
				break;
				}
			case eButton.DetailNextJump:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				// 次へのジャンプ
				if (m_DetailPage == _GetPageNum(eCategory.Monster, eLevel.Detail, m_Sort) - 1)
				{
					m_DetailPage = 0;
				}
				else
				{
					m_DetailPage += 10;
					int max = _GetPageNum(eCategory.Monster, eLevel.Detail, m_Sort);
					if (m_DetailPage >= max)
					{
						m_DetailPage = max - 1;
					}
				}
				_DisplayMsDetail(_GetEnemyIDFromDictNo(m_DetailPage));
				break;
				}
				
			case eButton.Explain:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				// The three view buttons redraw the current place page with the chosen view and
				// store it in m_MsgType.
				_DisplayPlace(m_MainPage, eMsgType.Explain);
				break;
				}
			case eButton.BeforeBoss:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				_DisplayPlace(m_MainPage, eMsgType.BeforeBoss);
				break;
				}
			case eButton.AfterBoss:
				{
				Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				_DisplayPlace(m_MainPage, eMsgType.AfterBoss);
				break;
				}
			default:
				{
				// Face slot ids select an entry in the current page of the active sort list. An
				// empty slot gives id 0, which _DisplayMsDetail ignores.
				if (id >= (int)eButton.DetailBase)
				{
					// 敵の詳細を表示
					ushort enemyID = _GetEnemyIDFromPageIdx(m_Sort, m_MainPage, id - (int)eButton.DetailBase);
					_DisplayMsDetail(enemyID);
				}
				break;
				}
			}
		}
		
		
		// モンスター表示モード（カテゴリ表示）を表示する
		private void _DisplayMsCategory(int mainPage)
		{
			// Shows the monster panel and hides the place panel by setting their scaleF to 1 and
			// 0.
			Trans monsterTrans = m_PopUp.transform.FindChild("PopUp").FindChild("Monster").GetComponent<Trans>();
			monsterTrans.scaleF = 1.0f;
			
			Trans placeTrans = m_PopUp.transform.FindChild("PopUp").FindChild("Place").GetComponent<Trans>();
			placeTrans.scaleF = 0.0f;
			
			// Coming from the detail panel starts the close animation here; Update finishes it.
			if (m_Level == eLevel.Detail)
			{
				m_SubStep = eSubStep.CloseReady;
			}
			
			SpriteRend tabRendA = m_PopUp.transform.FindChild("PopUp").FindChild("Monster Tab").GetComponent<SpriteRend>();
			tabRendA.visible = true;
			
			SpriteRend tabRendB = m_PopUp.transform.FindChild("PopUp").FindChild("Place Tab").GetComponent<SpriteRend>();
			tabRendB.visible = false;
			
			// The detail page is reset to 0; Home computes its list page before calling here.
			m_Category = eCategory.Monster;
			m_Level = eLevel.Main;
			m_MainPage = mainPage;
			m_DetailPage = 0;
			
			// 確認数の表示
			int libNum = 0;
			// The seen count covers the whole enemy enum rather than this page, counting ids for
			// which IsLibraryOpen is true. For example, 12 of 60 gives the text 12/60.
			for (int i = 0; i < (int)eEnemy.Num; i++)
			{
				ushort enemyID = ZenbeZoManager.GetEnemyID((eEnemy)i);
				if (Library.GetInstance().IsLibraryOpen(enemyID))
				{
					libNum++;
				}
			}
			
			UI.Label libLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Monster").FindChild("ListNum").GetComponent<UI.Label>();
			libLabel.text = "確認数　" + libNum.ToString() + "/" + ((int)eEnemy.Num).ToString();
			
			for (int i = 0; i < DISP_MS_IN_PAGE; i++)
			{
				string listPath = "List" + i.ToString();
				
				GameObject listObj = m_PopUp.transform.FindChild("PopUp").FindChild("Monster").FindChild("FaceList").FindChild(listPath).gameObject;
				
				// Id 0 marks an empty slot, either past the end of a short page or from an
				// out-of-range page. Its number, face and new marker are hidden and its button is
				// made untouchable.
				ushort enemyID = _GetEnemyIDFromPageIdx(m_Sort, m_MainPage, i);
				if (enemyID != 0)
				{
					stEnemyData data = ZenbeZoManager.GetEnemyData(enemyID);
					
					UI.Label noLabel = listObj.transform.FindChild("No").GetComponent<UI.Label>();
					// The shown number is dictNo plus one, padded to two digits, so dictNo 4 shows
					// as No.05.
					noLabel.text = "No." + (data.dictNo + 1).ToString("00");
					noLabel.visible = true;
					
					SpriteRend faceRend = listObj.transform.FindChild("Face").GetComponent<SpriteRend>();
					faceRend.visible = true;
					// The real face art loads once IsLibraryOn is true; otherwise the placeholder
					// sprite from the parts atlas is used.
					if (Library.GetInstance().IsLibraryOn(data.zenbeZo))
					{
						int enemyIdx = ZenbeZoManager.GetEnemyIdx(enemyID);
						faceRend.LoadMultiple(EnemyUnit.GetEnemyFileName((eEnemy)enemyIdx), EnemyUnit.GetEnemySpriteName((eEnemy)enemyIdx), -1);
					}
					else
					{
						faceRend.LoadMultiple("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_Unknown", -1);
					}
					
					SpriteRend newRend = listObj.transform.FindChild("New").GetComponent<SpriteRend>();
					// The new marker reflects IsLibraryNew; _DisplayMsDetail clears that flag when
					// the entry is viewed.
					if (Library.GetInstance().IsLibraryNew(enemyID))
					{
						newRend.visible = true;
					}
					else
					{
						newRend.visible = false;
					}
					
					UI.Button listBtn = listObj.transform.FindChild("Button").GetComponent<UI.Button>();
					listBtn.touchable = true;
					// Button background: none when IsLibraryOpen is true, an overlay sprite when
					// only IsLibraryOn is true, and none when neither is true.
					if (Library.GetInstance().IsLibraryOpen(data.zenbeZo))
					{
						listBtn.defaultSprite = null;
					}
					else if (Library.GetInstance().IsLibraryOn(data.zenbeZo))
					{
						Sprite mySprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_Careless");
						listBtn.defaultSprite = mySprite;
					}
					else
					{
						listBtn.defaultSprite = null;
					}
				}
				else
				{
					UI.Label noLabel = listObj.transform.FindChild("No").GetComponent<UI.Label>();
					noLabel.visible = false;
					
					SpriteRend faceRend = listObj.transform.FindChild("Face").GetComponent<SpriteRend>();
					faceRend.visible = false;
					
					SpriteRend newRend = listObj.transform.FindChild("New").GetComponent<SpriteRend>();
					newRend.visible = false;
					
					UI.Button listBtn = listObj.transform.FindChild("Button").GetComponent<UI.Button>();
					listBtn.touchable = false;
				}
			}
			
			UI.Label pageLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Page").FindChild("Text").GetComponent<UI.Label>();
			// In number order the page label reads current over total, so index 1 of 3 shows 2 /
			// 3. In area order it shows the caption built by _MakeAreaList for this page.
			if (m_Sort == eSortType.No)
			{
				int max = _GetPageNum(eCategory.Monster, eLevel.Main, m_Sort);
				pageLabel.text = (m_MainPage + 1).ToString() + " / " + (max).ToString();
			}
			else if (m_Sort == eSortType.Area)
			{
				pageLabel.text = m_NameList[m_MainPage];
			}
		}
		
		
		// モンスター表示モード（詳細表示）を表示する
		private void _DisplayMsDetail(ushort enemyID)
		{
			// Id 0 comes from an empty slot or a dictNo with no matching enemy, and leaves the
			// whole view unchanged.
			if (enemyID == 0)
			{
				return;
			}
			
			stEnemyData enemyData = ZenbeZoManager.GetEnemyData(enemyID);
			Library.stEnemyLib enemyLib = Library.GetInstance().GetEnemyLib(enemyID);
			
			// NEWの表示消し
			if (Library.GetInstance().IsLibraryNew(enemyID))
			{
				// Viewing an entry clears its new flag through ReadLibrary, so the next face list
				// redraw omits the marker.
				Library.GetInstance().ReadLibrary(enemyID);
			}
			
			Trans monsterTrans = m_PopUp.transform.FindChild("PopUp").FindChild("Monster").GetComponent<Trans>();
			monsterTrans.scaleF = 1.0f;
			
			Trans placeTrans = m_PopUp.transform.FindChild("PopUp").FindChild("Place").GetComponent<Trans>();
			placeTrans.scaleF = 0.0f;
			
			// The open animation starts only when entering from the face list; paging within the
			// detail panel only rewrites the labels.
			if (m_Level == eLevel.Main)
			{
				m_SubStep = eSubStep.OpenReady;
			}
			
			SpriteRend tabRendA = m_PopUp.transform.FindChild("PopUp").FindChild("Monster Tab").GetComponent<SpriteRend>();
			tabRendA.visible = true;
			
			SpriteRend tabRendB = m_PopUp.transform.FindChild("PopUp").FindChild("Place Tab").GetComponent<SpriteRend>();
			tabRendB.visible = false;
			
			m_Category = eCategory.Monster;
			m_Level = eLevel.Detail;
			// The detail page is set from the enemy's dictNo. The paging buttons step this value
			// and map it back through _GetEnemyIDFromDictNo.
			m_DetailPage = enemyData.dictNo;
			
			GameObject detailObj = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").FindChild("PopUp").gameObject;
			
			UI.Label noLabel = detailObj.transform.FindChild("No").GetComponent<UI.Label>();
			noLabel.text = "No." + (enemyData.dictNo + 1).ToString("00");
			
			UI.Label nameLabel = detailObj.transform.FindChild("Param Window").FindChild("Name").GetComponent<UI.Label>();
			// The name needs only IsLibraryOn. Stats, drops, explanation, reactions and habitat
			// below need IsLibraryOpen.
			if (Library.GetInstance().IsLibraryOn(enemyData.zenbeZo))
			{
				nameLabel.text = ZenbeZoManager.GetName(enemyData.zenbeZo);
			}
			else
			{
				nameLabel.text = "???";
			}
			
			SpriteRend faceRend = detailObj.transform.FindChild("Param Window").FindChild("Face").GetComponent<SpriteRend>();
			SpriteRend faceMaskRend = detailObj.transform.FindChild("Param Window").FindChild("Mask").GetComponent<SpriteRend>();
			int enemyIdx = ZenbeZoManager.GetEnemyIdx(enemyData.zenbeZo);
			// Face: full art with the mask hidden when open, the same art with the mask shown when
			// only on, and the placeholder sprite otherwise.
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				faceRend.LoadMultiple(EnemyUnit.GetEnemyFileName((eEnemy)enemyIdx), EnemyUnit.GetEnemySpriteName((eEnemy)enemyIdx), -1);
				faceMaskRend.visible = false;
			}
			else if (Library.GetInstance().IsLibraryOn(enemyData.zenbeZo))
			{
				faceRend.LoadMultiple(EnemyUnit.GetEnemyFileName((eEnemy)enemyIdx), EnemyUnit.GetEnemySpriteName((eEnemy)enemyIdx), -1);
				faceMaskRend.visible = true;
			}
			else
			{
				faceRend.LoadMultiple("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_Unknown", -1);
				faceMaskRend.visible = false;
			}
			
			UI.Label numLabel = detailObj.transform.FindChild("Param Window").FindChild("Num Value").GetComponent<UI.Label>();
			// The count comes from the stored library entry and is shown whatever the open state.
			numLabel.text = enemyLib.beatNum.ToString();
						
			UI.Label petLabel = detailObj.transform.FindChild("Param Window").FindChild("PetLv Value").GetComponent<UI.Label>();
			// Pet level shows only when the enemy has a pet, the entry is open and the pet's
			// trainingLv is above 0; every other case shows the placeholder.
			if (enemyData.pet != ePet.None)
			{
				stPetData petData = ZenbeZoManager.GetPetDataFromIdx((int)enemyData.pet);
				if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
				{
					if (petData.trainingLv > 0)
					{
						petLabel.text = petData.trainingLv.ToString();
					}
					else
					{
						petLabel.text = "??";
					}
				}
				else
				{
					petLabel.text = "??";
				}
			}
			else
			{
				petLabel.text = "??";
			}
			
			UI.Label hpLabel = detailObj.transform.FindChild("Param Window").FindChild("HP Value").GetComponent<UI.Label>();
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				hpLabel.text = enemyData.hp.ToString();
			}
			else
			{
				hpLabel.text = "??";
			}
			
			UI.Label movLabel = detailObj.transform.FindChild("Param Window").FindChild("Mov Value").GetComponent<UI.Label>();
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				movLabel.text = enemyData.mov.ToString();
			}
			else
			{
				movLabel.text = "??";
			}
			
			UI.Label atkLabel = detailObj.transform.FindChild("Param Window").FindChild("Atk Value").GetComponent<UI.Label>();
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				atkLabel.text = enemyData.atk.ToString();
			}
			else
			{
				atkLabel.text = "??";
			}
			
			UI.Label hitLabel = detailObj.transform.FindChild("Param Window").FindChild("Hit Value").GetComponent<UI.Label>();
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				hitLabel.text = enemyData.hit.ToString();
			}
			else
			{
				hitLabel.text = "??";
			}
			
			UI.Label evaLabel = detailObj.transform.FindChild("Param Window").FindChild("Eva Value").GetComponent<UI.Label>();
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				evaLabel.text = enemyData.eva.ToString();
			}
			else
			{
				evaLabel.text = "??";
			}
			
			// The normal drop name depends on the open state. The price label is written only for
			// a non-zero material id, so for id 0 it keeps its earlier text.
			ushort normalMatID = ZenbeZoManager.GetMaterialID(enemyData.normal);
			UI.Label normalNameLabel = detailObj.transform.FindChild("Treasure Window").FindChild("NMat Name").GetComponent<UI.Label>();
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				normalNameLabel.text = ZenbeZoManager.GetName(normalMatID);
			}
			else
			{
				normalNameLabel.text = "???";
			}

			if (normalMatID != 0)
			{
				stMaterialData normalMatData = ZenbeZoManager.GetMaterialData(normalMatID);
				// The shown price is the trade-in value that ItemStorage derives from the
				// material's base price.
				int tradePrice = ItemStorage.GetTradeInPrice(normalMatData.price);
				
				UI.Label normalPriceLabel = detailObj.transform.FindChild("Treasure Window").FindChild("NMat Price").GetComponent<UI.Label>();
				if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
				{
					normalPriceLabel.text = tradePrice.ToString() + "貫";
				}
				else
				{
					normalPriceLabel.text = "???貫";
				}
			}
			
			ushort rareMatID = ZenbeZoManager.GetMaterialID(enemyData.rare);
			UI.Label rareNameLabel = detailObj.transform.FindChild("Treasure Window").FindChild("RMat Name").GetComponent<UI.Label>();
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				rareNameLabel.text = ZenbeZoManager.GetName(rareMatID);
			}
			else
			{
				rareNameLabel.text = "???";
			}
			
			// No pet and a pet without an egg both give the same none text; a closed entry shows
			// the placeholder instead.
			UI.Label eggNameLabel = detailObj.transform.FindChild("Treasure Window").FindChild("Egg Name").GetComponent<UI.Label>();
			if (enemyData.pet != ePet.None)
			{
				stPetData petData = ZenbeZoManager.GetPetDataFromIdx((int)enemyData.pet);
				if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
				{
					if (petData.egg != eMaterial.None)
					{
						ushort eggID = ZenbeZoManager.GetMaterialID(petData.egg);
						eggNameLabel.text = ZenbeZoManager.GetName(eggID);
					}
					else
					{
						eggNameLabel.text = "なし";
					}
				}
				else
				{
					eggNameLabel.text = "???";
				}
			}
			else
			{
				eggNameLabel.text = "なし";
			}
			
			// This sets only the pending text. OnGUI splits it across the four explanation lines
			// on its next call.
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				m_DrawMsg = enemyData.explain;
			}
			else
			{
				m_DrawMsg = "詳細不明";
			}
			
			UI.Label reactRateLabel = detailObj.transform.FindChild("Explain Window").FindChild("ReactRate").GetComponent<UI.Label>();
			UI.Label reactMovLabel = detailObj.transform.FindChild("Explain Window").FindChild("ReactMove").GetComponent<UI.Label>();
			UI.Label reactAtkLabel = detailObj.transform.FindChild("Explain Window").FindChild("ReactAttack").GetComponent<UI.Label>();
			UI.Label reactTrapLabel = detailObj.transform.FindChild("Explain Window").FindChild("ReactSound").GetComponent<UI.Label>();
			// For open entries, reactRate selects one of four texts: 700 and up, 500 to 699, 1 to
			// 499, or 0 and below. For example, 600 gives the second; all four use the same
			// colour. movReact, atkReact and trapReact each map 2 or more, exactly 1, and anything
			// else to three texts with their own colours.
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				if(enemyData.reactRate >= 700)
				{
					reactRateLabel.text = "・「臆病」な性格";
					reactRateLabel.color = new Vector4(0.3f, 1.0f, 0.6f, 1.0f);
				}
				else if(enemyData.reactRate >= 500)
				{
					reactRateLabel.text = "・「注意深い」性格";
					reactRateLabel.color = new Vector4(0.3f, 1.0f, 0.6f, 1.0f);
				}
				else if(enemyData.reactRate > 0)
				{
					reactRateLabel.text = "・「動じない」性格";
					reactRateLabel.color = new Vector4(0.3f, 1.0f, 0.6f, 1.0f);
				}
				else
				{
					reactRateLabel.text = "・「勇敢」な性格";
					reactRateLabel.color = new Vector4(0.3f, 1.0f, 0.6f, 1.0f);
				}
				
				if(enemyData.movReact >= 2)
				{
					reactMovLabel.text = "・人の気配に過敏";
					reactMovLabel.color = new Vector4(1.0f, 0.3f, 0.3f, 1.0f);
				}
				else if(enemyData.movReact == 1)
				{
					reactMovLabel.text = "・人の気配に敏感";
					reactMovLabel.color = Color.white;
				}
				else
				{
					reactMovLabel.text = "・人の気配に鈍感";
					reactMovLabel.color = new Vector4(0.3f, 0.8f, 0.9f, 1.0f);
				}
				
				if(enemyData.atkReact >= 2)
				{
					reactAtkLabel.text = "・敵意に過敏";
					reactAtkLabel.color = new Vector4(1.0f, 0.3f, 0.3f, 1.0f);
				}
				else if(enemyData.atkReact == 1)
				{
					reactAtkLabel.text = "・敵意に敏感";
					reactAtkLabel.color = Color.white;
				}
				else
				{
					reactAtkLabel.text = "・敵意に鈍感";
					reactAtkLabel.color = new Vector4(0.3f, 0.8f, 0.9f, 1.0f);
				}
				
				if(enemyData.trapReact >= 2)
				{
					reactTrapLabel.text = "・物音に過敏";
					reactTrapLabel.color = new Vector4(1.0f, 0.3f, 0.3f, 1.0f);
				}
				else if(enemyData.trapReact == 1)
				{
					reactTrapLabel.text = "・物音に敏感";
					reactTrapLabel.color = Color.white;
				}
				else
				{
					reactTrapLabel.text = "・物音に鈍感";
					reactTrapLabel.color = new Vector4(0.3f, 0.8f, 0.9f, 1.0f);
				}
			}
			else
			{
				reactRateLabel.text = string.Empty;
				reactMovLabel.text = string.Empty;
				reactAtkLabel.text = string.Empty;
				reactTrapLabel.text = string.Empty;
			}
			
			UI.Label liveArea0Label = detailObj.transform.FindChild("Explain Window").FindChild("LiveArea0").GetComponent<UI.Label>();
			UI.Label liveArea1Label = detailObj.transform.FindChild("Explain Window").FindChild("LiveArea1").GetComponent<UI.Label>();
			// Habitat shows up to two distinct sub-stage names from _GetLiveArea. A null or
			// one-name result leaves the unused label empty.
			string[] liveArea = _GetLiveArea(enemyData.zenbeZo);
			if (Library.GetInstance().IsLibraryOpen(enemyData.zenbeZo))
			{
				if (liveArea != null && liveArea.Length >= 1 )
				{
					liveArea0Label.text = "・" + liveArea[0] + "　に生息";
				}
				else
				{
					liveArea0Label.text = string.Empty;
				}
				if (liveArea != null && liveArea.Length >= 2)
				{
					liveArea1Label.text = "・" + liveArea[1] + "　に生息";
				}
				else
				{
					liveArea1Label.text = string.Empty;
				}
			}
			else 
			{
				// Closed entries show the placeholder on the first habitat line only.
				liveArea0Label.text = "???";
				liveArea1Label.text = string.Empty;
			}
			
			UI.Button backJumpBtn = detailObj.transform.FindChild("Page").FindChild("BackJump Button").GetComponent<UI.Button>();
			UI.Button backBtn = detailObj.transform.FindChild("Page").FindChild("Back Button").GetComponent<UI.Button>();
			UI.Button nextBtn = detailObj.transform.FindChild("Page").FindChild("Next Button").GetComponent<UI.Button>();
			UI.Button nextJumpBtn = detailObj.transform.FindChild("Page").FindChild("NextJump Button").GetComponent<UI.Button>();
			UI.Label pageLabel = detailObj.transform.FindChild("Page").FindChild("Text").GetComponent<UI.Label>();
			// The total is eEnemy.Num regardless of sort, so dictNo 9 shows as 10 over that total.
			int max = _GetPageNum(eCategory.Monster, eLevel.Detail, m_Sort);
			pageLabel.text = (m_DetailPage + 1).ToString() + " / " + (max).ToString();
			
			// The paging buttons and page label are active only in number order. In area order
			// they are made untouchable and the label is hidden, because paging there steps by
			// dictNo rather than by the area list.
			if (m_Sort == eSortType.No)
			{
				backJumpBtn.touchable = true;
				backBtn.touchable = true;
				nextBtn.touchable = true;
				nextJumpBtn.touchable = true;
				pageLabel.visible = true;
			}
			else if (m_Sort == eSortType.Area)
			{
				backJumpBtn.touchable = false;
				backBtn.touchable = false;
				nextBtn.touchable = false;
				nextJumpBtn.touchable = false;
				pageLabel.visible = false;
			}
		}
		
		
		// マップ表示（地点）
		private void _DisplayPlace(int pageIdx, eMsgType msgType)
		{
			// The page index maps to a stage id through Library. The stage type and sub-stage
			// index then decide both checkpoint openness and boss clear state.
			ushort stageID = Library.GetStageID(pageIdx);
			eStageType stageType = ZenbeZoManager.GetStageType(stageID);
			int subStageIdx = ZenbeZoManager.GetSubStageIdx(stageID); 

			Trans monsterTrans = m_PopUp.transform.FindChild("PopUp").FindChild("Monster").GetComponent<Trans>();
			monsterTrans.scaleF = 0.0f;
			
			Trans placeTrans = m_PopUp.transform.FindChild("PopUp").FindChild("Place").GetComponent<Trans>();
			placeTrans.scaleF = 1.0f;
			
			// The detail panel is hidden directly, without the close animation, and m_SubStep is
			// left as it is.
			Trans detailTrans = m_PopUp.transform.FindChild("PopUp").FindChild("LibDetail").GetComponent<Trans>();
			detailTrans.scaleF = 0.0f;
			
			SpriteRend tabRendA = m_PopUp.transform.FindChild("PopUp").FindChild("Monster Tab").GetComponent<SpriteRend>();
			tabRendA.visible = false;
			
			SpriteRend tabRendB = m_PopUp.transform.FindChild("PopUp").FindChild("Place Tab").GetComponent<SpriteRend>();
			tabRendB.visible = true;
			
			m_Category = eCategory.Place;
			m_Level = eLevel.Main;
			m_MainPage = pageIdx;
			m_DetailPage = 0;
			m_MsgType = msgType;
			
			GameObject detailObj = m_PopUp.transform.FindChild("PopUp").FindChild("Place").gameObject;
			
			UI.Label noLabel = detailObj.transform.FindChild("No").GetComponent<UI.Label>();
			// The place number is the page index plus one, with no padding.
			noLabel.text = "No." + (pageIdx + 1).ToString();
			
			SpriteRend bgRend = detailObj.transform.FindChild("BG").GetComponent<SpriteRend>();
			// Background, name, caption and explanation all depend on IsOpenCheckPoint for the
			// current process.
			if (ProcessManager.IsOpenCheckPoint(ProcessManager.GetInstance().process, stageType, subStageIdx))
			{
				string fileName = ProcessManager.GetStageBGFileName(stageType, subStageIdx);
				bgRend.visible = true;
				bgRend.LoadSingle(fileName);
			}
			else
			{
				bgRend.visible = false;
			}
			
			SpriteRend newRend = detailObj.transform.FindChild("New").GetComponent<SpriteRend>();
			if (Library.GetInstance().IsMapNew(pageIdx))
			{
				newRend.visible = true;
			}
			else
			{
				newRend.visible = false;
			}
			
			// The map is marked read only after the new marker has been set, so the marker still
			// shows on this first view.
			Library.GetInstance().ReadMap(pageIdx);

			UI.Label nameLabel = detailObj.transform.FindChild("Name").GetComponent<UI.Label>();
			if (ProcessManager.IsOpenCheckPoint(ProcessManager.GetInstance().process, stageType, subStageIdx))
			{
				nameLabel.text = ZenbeZoManager.GetSubStageName(stageID);
			}
			else
			{
				nameLabel.text = "???";
			}
			
			UI.Label captionLabel = detailObj.transform.FindChild("Caption").GetComponent<UI.Label>();
			if (ProcessManager.IsOpenCheckPoint(ProcessManager.GetInstance().process, stageType, subStageIdx))
			{
				string text = ZenbeZoManager.GetStageName(stageID);
				// Sub-stage indexes 0 to 3 append a numbered hunting-ground suffix; any other
				// index leaves the stage name unchanged.
				if (subStageIdx == 0)
				{
					text += "　狩場・壱";
				}
				else if (subStageIdx == 1)
				{
					text += "　狩場・弐";
				}
				else if (subStageIdx == 2)
				{
					text += "　狩場・参";
				}
				else if (subStageIdx == 3)
				{
					text += "　狩場・四";
				}
				captionLabel.text = text;
			}
			else
			{
				captionLabel.text = "???";
			}
			
			// Each of the three view buttons gets its pushed sprite as the default when its view
			// is active and the normal sprite otherwise, so only the active view looks selected.
			if (m_MsgType == eMsgType.Explain)
			{
				UI.Button allBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Place").FindChild("Explain Window").FindChild("Explain Button").GetComponent<UI.Button>();
				Sprite defSprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_PushedExplain");
				allBtn.defaultSprite = defSprite; 
			}
			else
			{
				UI.Button allBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Place").FindChild("Explain Window").FindChild("Explain Button").GetComponent<UI.Button>();
				Sprite defSprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_DefExplain");
				allBtn.defaultSprite = defSprite; 
			}
			
			if (m_MsgType == eMsgType.BeforeBoss)
			{
				UI.Button allBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Place").FindChild("Explain Window").FindChild("BeforeBoss Button").GetComponent<UI.Button>();
				Sprite defSprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_PushedBeforeBoss");
				allBtn.defaultSprite = defSprite; 
			}
			else
			{
				UI.Button allBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Place").FindChild("Explain Window").FindChild("BeforeBoss Button").GetComponent<UI.Button>();
				Sprite defSprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_DefBeforeBoss");
				allBtn.defaultSprite = defSprite; 
			}
			
			if (m_MsgType == eMsgType.AfterBoss)
			{
				UI.Button allBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Place").FindChild("Explain Window").FindChild("AfterBoss Button").GetComponent<UI.Button>();
				Sprite defSprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_PushedAfterBoss");
				allBtn.defaultSprite = defSprite; 
			}
			else
			{
				UI.Button allBtn = m_PopUp.transform.FindChild("PopUp").FindChild("Place").FindChild("Explain Window").FindChild("AfterBoss Button").GetComponent<UI.Button>();
				Sprite defSprite = TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts", "LibraryPopUpParts_DefAfterBoss");
				allBtn.defaultSprite = defSprite; 
			}
	
			
			
			// All eight text lines are cleared first, since each view may fill fewer lines than
			// the previous one.
			for (int i = 0; i < PL_EXPLAIN_MSG_LINE_NUM; i++)
			{
				string linePath = "Line" + i.ToString();
				UI.Label lineLabel = detailObj.transform.FindChild("Explain Window").FindChild("Text").FindChild(linePath).GetComponent<UI.Label>();
				lineLabel.text = string.Empty;
			}
			
			// 説明表示
			if (m_MsgType == eMsgType.Explain)
			{
				string[] stageExplain = ZenbeZoManager.GetSubStageExplain(stageID);

				for (int i = 0; i < PL_EXPLAIN_MSG_LINE_NUM; i++)
				{
					if (i >= stageExplain.Length)
					{
						break;
					}
					
					string linePath = "Line" + i.ToString();
					UI.Label lineLabel = detailObj.transform.FindChild("Explain Window").FindChild("Text").FindChild(linePath).GetComponent<UI.Label>();
					if (ProcessManager.IsOpenCheckPoint(ProcessManager.GetInstance().process, stageType, subStageIdx))
					{
						lineLabel.text = stageExplain[i];
					}
					else if (i == 0)
					{
						lineLabel.text = "???";
					}
					else
					{
						lineLabel.text = string.Empty;
					}
				}
			}

			// 戦闘前会話表示
			else if (m_MsgType == eMsgType.BeforeBoss)
			{
				int libIdx = Library.GetLibIdx(stageID);
				string[] msgs = StoryTextData.TextData_BF[libIdx];
				
				for (int i = 0; i < 6; i++)
				{
					if (i >= msgs.Length)
					{
						break;
					}
					
					string linePath = "Line" + i.ToString();
					UI.Label lineLabel = detailObj.transform.FindChild("Explain Window").FindChild("Text").FindChild(linePath).GetComponent<UI.Label>();
					if (ProcessManager.IsClearSubStage(ProcessManager.GetInstance().process, stageType, subStageIdx))
					{
						lineLabel.text = msgs[i];
					}
					else if (i == 0)
					{
						lineLabel.text = "???";
					}
					else
					{
						lineLabel.text = string.Empty;
					}
				}
			}

			// 戦闘後会話表示
			else if (m_MsgType == eMsgType.AfterBoss)
			{
				// Same as the before-boss branch, reading TextData_AF instead.
				int libIdx = Library.GetLibIdx(stageID);
				string[] msgs = StoryTextData.TextData_AF[libIdx];
				
				for (int i = 0; i < 6; i++)
				{
					if (i >= msgs.Length)
					{
						break;
					}
					
					string linePath = "Line" + i.ToString();
					UI.Label lineLabel = detailObj.transform.FindChild("Explain Window").FindChild("Text").FindChild(linePath).GetComponent<UI.Label>();
					if (ProcessManager.IsClearSubStage(ProcessManager.GetInstance().process, stageType, subStageIdx))
					{
						lineLabel.text = msgs[i];
					}
					else if (i == 0)
					{
						lineLabel.text = "???";
					}
					else
					{
						lineLabel.text = string.Empty;
					}
				}
			}
			
			UI.Label pageLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Page").FindChild("Text").GetComponent<UI.Label>();
			// The total is the highest open checkpoint index plus one, so with checkpoints open up
			// to index 4 the first page shows 1 / 5.
			int max = _GetPageNum(eCategory.Place, eLevel.Main, m_Sort);
			pageLabel.text = (m_MainPage + 1).ToString() + " / " + (max).ToString();
		}
		
		
		/// <summary>
		/// Cuts the enemy enum order into pages of DISP_MS_IN_PAGE ids, so 45 enemies give pages of
		/// 20, 20 and 5. A trailing partial page is added after the loop; with no enemies the list
		/// stays empty.
		/// </summary>
		private void _MakeNoList()
		{
			m_NoList.Clear();
			List<ushort> md_list = new List<ushort>();
			for (int i = 0; i < (int)eEnemy.Num; i++)
			{
				ushort enemyID = ZenbeZoManager.GetEnemyID((eEnemy)i);
				md_list.Add(enemyID);
				
				if (md_list.Count >= DISP_MS_IN_PAGE)
				{
					m_NoList.Add(md_list);
					md_list = new List<ushort>();
				}
			}
			
			if (md_list.Count > 0)
			{
				m_NoList.Add(md_list);
			}
			
		}
		
		
		/// <summary>
		/// Builds area-ordered pages and their captions. The first page holds three fixed enemies
		/// under the tutorial stage name. Stages are then walked in index order, skipping types
		/// beyond the current progress. Each consecutive run of one stage type collects its regular
		/// enemies and boss without duplicates and is cut into pages of DISP_MS_IN_PAGE, each page
		/// named after the type.
		/// </summary>
		private void _MakeAreaList()
		{
			m_AreaList.Clear();
			m_NameList.Clear();
			List<string> namelist = new List<string>();
			
			List<ushort> mon_list = new List<ushort>();
			
			// まず初めに、チュートリアルに出てくる敵を入れる
			mon_list.Add(ZenbeZoManager.GetEnemyID(eEnemy.RiceRabbit));
			mon_list.Add(ZenbeZoManager.GetEnemyID(eEnemy.Wolf));
			mon_list.Add(ZenbeZoManager.GetEnemyID(eEnemy.RivalBear));
			m_AreaList.Add(mon_list);
			string tempName = ZenbeZoManager.GetStageName(eStageType.Tutorial);
			namelist.Add(tempName);
			
			// A fresh page is started for the stage runs, so the fixed first page is not extended.
			mon_list = new List<ushort>();
			
			List<ushort> allAddList = new List<ushort>();
			eStageType oldType = eStageType.None;
			for (int i = 0; i < (int)eStage.Num; i++)
			{
				stStageData stageData = ZenbeZoManager.GetStageDataFromIdx(i);
				// Filtering compares enum order. Before MainStory2, every type from YokaiTemple
				// upward is skipped; before MainStory2_2, every type from MoonCity upward. Skipped
				// stages leave oldType unchanged.
				eStageType nowType = ZenbeZoManager.GetStageType(stageData.zenbeZo);
				
				// 進行度に応じて絞込み
				if (ProcessManager.GetInstance().process < ProcessManager.eProcess.MainStory2 &&
				    nowType >= eStageType.YokaiTemple) continue;
				
				if (ProcessManager.GetInstance().process < ProcessManager.eProcess.MainStory2_2 &&
				    nowType >= eStageType.MoonCity) continue;
				
				// When the type changes, the pending page is closed under the previous type's
				// name. The duplicate set is reset, so an enemy can appear again under a later
				// type.
				if (oldType != nowType)
				{
					if (mon_list.Count > 0)
					{
						m_AreaList.Add(mon_list);
						mon_list = new List<ushort>();
						
						string stageName = ZenbeZoManager.GetStageName(oldType);
						namelist.Add(stageName);
					}
					allAddList.Clear();
				}
				oldType = nowType;
				
				List<ushort> add_list = new List<ushort>();
				// Takes the first six regular enemy slots and the boss, skipping None entries.
				for (int j = 0; j < 6; j++)
				{
					if (stageData.enemy[j] != eEnemy.None)
					{
						ushort enemyID = ZenbeZoManager.GetEnemyID(stageData.enemy[j]);
						add_list.Add(enemyID);
					}
				}
				if (stageData.boss != eEnemy.None)
				{
					ushort enemyID = ZenbeZoManager.GetEnemyID(stageData.boss);
					add_list.Add(enemyID);
				}
				
				for (int j = 0; j < add_list.Count; j++)
				{
					ushort enemyID = add_list[j];
					
					// すでに追加してあったら弾く
					bool isContain = allAddList.Contains(enemyID);
					if (isContain == false)
					{
						mon_list.Add(enemyID);
						allAddList.Add(enemyID);
						
						// A full page is closed under the current type's name, so a type with 25
						// unique enemies yields two pages with the same name.
						if (mon_list.Count >= DISP_MS_IN_PAGE)
						{
							m_AreaList.Add(mon_list);
							mon_list = new List<ushort>();
							
							string stageName = ZenbeZoManager.GetStageName(nowType);
							namelist.Add(stageName);
						}
					}
				}
			}
			
			// The last pending page is closed under the final type's name.
			if (mon_list.Count > 0)
			{
				m_AreaList.Add(mon_list);
				string stageName = ZenbeZoManager.GetStageName(oldType);
				namelist.Add(stageName);
			}
			
			// 同じ名前のエリアにページ数を付与する
			int sameNameIdx = 0;
			// Captions get a (k/n) suffix, where n counts every page with that name and k counts
			// within a consecutive run. For example, names A, A, B give A (1/2), A (2/2) and B
			// (1/1).
			string cmpName = string.Empty;
			for (int i = 0; i < namelist.Count; i++)
			{
				string nowName = namelist[i];
				if (cmpName != nowName)
				{
					sameNameIdx = 0;
				}
				else
				{
					sameNameIdx++;
				}
				
				int nameNum = 0;
				for (int j = 0; j < namelist.Count; j++)
				{
					if (nowName == namelist[j])
					{
						nameNum++;
					}
				}
				
				string addWord = nowName + " (" + (sameNameIdx + 1).ToString() + "/" + nameNum.ToString() + ")";
				m_NameList.Add(addWord);
				
				cmpName = nowName;
			}
		}
		
		
		/// <summary>
		/// Page count for the given view. Monster main uses the built lists, so it is 0 until
		/// MakeMonsterList has run. Monster detail is one page per enemy. Place is the highest open
		/// checkpoint index plus one, searched downward from the last place page, so a closed checkpoint
		/// below an open one still counts; it is 0 when none are open.
		/// </summary>
		private int _GetPageNum(eCategory cat, eLevel level, eSortType sort)
		{
			int ret = 0;
			
			if (cat == eCategory.Monster)
			{
				if (level == eLevel.Main)
				{
					if (sort == eSortType.No)
					{
						ret = m_NoList.Count;
					}
					else if (sort == eSortType.Area)
					{
						ret = m_AreaList.Count;
					}
				}
				else if (level == eLevel.Detail)
				{
					// The detail count ignores sort and equals the size of the enemy enum.
					ret = (int)eEnemy.Num;
				}
			}
			else if (cat == eCategory.Place)
			{
				for (int i = Library.PLACE_LIBRARY_PAGE_NUM - 1; i >= 0; i--)
				{
					ushort stageID = Library.GetStageID(i);
					eStageType stageType = ZenbeZoManager.GetStageType(stageID);
					int subStageIdx = ZenbeZoManager.GetSubStageIdx(stageID);
					if (ProcessManager.IsOpenCheckPoint(ProcessManager.GetInstance().process, stageType, subStageIdx))
					{
						ret = i + 1;
						break;
					}
				}
			}
			return ret;
		}
		
		
		/// <summary>
		/// Returns up to two distinct sub-stage names where the enemy sits in one of the six
		/// regular slots or is the boss, in stage index order. Returns null for an id that is not
		/// an enemy or when nothing matches.
		/// </summary>
		private string[] _GetLiveArea(ushort enemyID)
		{
			if (ZenbeZoManager.IsCorrectID(enemyID, ZenbeZo.eType.Enemy) == false)
			{
				return null;
			}
			
			eEnemy eID = (eEnemy)ZenbeZoManager.GetEnemyIdx(enemyID);
			List<string> ret = new List<string>();
			
			// 特例中の特例
			// 殿は最初に湧く
			if (eID == eEnemy.RivalBear)
			{
				// RivalBear gets the tutorial boss sub-stage name first, ahead of any name found
				// by the scan.
				ushort bossStageID = ZenbeZoManager.GetStageID(eStage.TutorialA_Boss);
				string tempName = ZenbeZoManager.GetSubStageName(bossStageID);
				ret.Add(tempName);
			}

			for (int i = 0; i < (int)eStage.Num; i++)
			{
				stStageData stageData = ZenbeZoManager.GetStageDataFromIdx(i);
				bool isCheck = false;
				
				for (int j = 0; j < 6; j++)
				{
					if (stageData.enemy[j] == eID)
					{
						isCheck = true;
						break;
					}
				}
				if (stageData.boss == eID)
				{
					isCheck = true;
				}
				
				if (isCheck)
				{
					string tempName = ZenbeZoManager.GetSubStageName(stageData.zenbeZo);
					
					// A second name is added only if string.Compare finds it differs from the
					// first. The scan stops as soon as two names are held.
					if (ret.Count == 0)
					{
						ret.Add(tempName);
					}
					else if (ret.Count == 1)
					{
						// 2つ以上チェックして登録されないように
						string prevtempName = ret[0];
						if (string.Compare(prevtempName, tempName) != 0)
						{
							ret.Add(tempName);
						}
					}
				}
				
				if (ret.Count >= 2)
				{
					break;
				}
			}
			
			// An empty result becomes null; _DisplayMsDetail checks for null before indexing.
			if (ret.Count == 0)
			{
				return null;
			}
			
			
			
			return ret.ToArray();
		}
		
		
		// sortによるリストから、指定したページの指定したenemyIDを返す
		private ushort _GetEnemyIDFromPageIdx(eSortType sort, int page, int listIdx)
		{
			// An out-of-range page or slot returns 0, which callers treat as no enemy. This keeps
			// a short last page, an empty list and a -1 page from indexing past the lists.
			ushort ret = 0;
			
			if (sort == eSortType.No)
			{
				if (page >= 0 && page < m_NoList.Count)
				{
					List<ushort> addList = m_NoList[page];
					if (listIdx >= 0 && listIdx < addList.Count)
					{
						ret = addList[listIdx];
					}
				}
			}
			else if (sort == eSortType.Area)
			{
				if (page >= 0 && page < m_AreaList.Count)
				{
					List<ushort> addList = m_AreaList[page];
					if (listIdx >= 0 && listIdx< addList.Count)
					{
						ret = addList[listIdx];
					}
				}
			}
			
			return ret;
		}
		
		
		/// <summary>
		/// Linear search over all enemies for a matching dictNo. Returns the first match's id, or 0
		/// when none matches, which _DisplayMsDetail ignores.
		/// </summary>
		private ushort _GetEnemyIDFromDictNo(int dictNo)
		{
			for (int i = 0; i < (int)eEnemy.Num; i++)
			{
				stEnemyData enemyData = ZenbeZoManager.GetEnemyDataFromIdx(i);
				if (dictNo == enemyData.dictNo)
				{
					return enemyData.zenbeZo;
				}
			}
			return 0;
		}
	}
}
