/*
 * Runs the recycle shop screen, where the player sells owned equipment and stacked items back for
 * money. Start wires every on-screen button to _ButtonCallback and the sell popups to
 * _SellItemCallback, then shows the weapon tab. On the weapon tab the player can tick several rows
 * into m_SellTargetList, and those absolute storage indices survive paging; the item tab sells one
 * highlighted stack at a time. _DisplayTabWindow rebuilds the visible tab from m_Category and that
 * tab's page in m_Page, and _DispSelectedBtn refreshes the row highlight and the detail panel;
 * both must run after m_Category is set, because every helper branches on it. After a sale the
 * callback clears the ticks and redraws the list and the money.
 */
namespace Menu
{
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// Derived from Scene.SceneBase; its Start, Update, input check, graphics and sound load and
	/// unload hooks are overridden below.
	/// </summary>
	public class RecycleShopScene : Scene.SceneBase
	{
		/// <summary>
		/// Button ids as read by _ButtonCallback. Each tab's buttons sit in their own block of ten
		/// (weapon tab from 10, item tab from 20), and the six list rows are consecutive, so
		/// subtracting WeaponList0 or ItemList0 gives the row 0..5; for example ItemList3 (24)
		/// minus ItemList0 (21) is 3.
		/// </summary>
		private enum eButton
		{
			None		= -1,
			Return		= 0,
			Move,
			WeaponTab,
			ItemTab,
			SellWeapon	= 10,
			WeaponList0,
			WeaponList1,
			WeaponList2,
			WeaponList3,
			WeaponList4,
			WeaponList5,
			WeaponBack,
			WeaponNext,
			SellItem	= 20,
			ItemList0,
			ItemList1,
			ItemList2,
			ItemList3,
			ItemList4,
			ItemList5,
			ItemBack,
			ItemNext,
		}

		/// <summary>
		/// Which tab is showing. Num is the tab count and sizes m_Page; None means no tab yet, and
		/// it makes _DisplayTabWindow and _DispSelectedBtn return early.
		/// </summary>
		private enum eCategory
		{
			None	= -1,
			Weapon	= 0,
			Item,
			Num,
		}

		private const float MSG_SPEED = 0.5f;	//	文字送り速度
		/// <summary>
		/// Line width and font size handed to the owner message window in Start.
		/// </summary>
		private const int MSG_WIDTH = 440;
		private const int FONT_SIZE = 28;
		/// <summary>
		/// Rows per page in each tab's sell list; it must match the List0..List5 children in the
		/// scene and the six list entries per tab in eButton.
		/// </summary>
		private const int SELL_LIST_NUM = 6;
		
		/// <summary>
		/// Greeting shown at start and again whenever the weapon sell selection becomes empty.
		/// </summary>
		private const string WELCOME_MSG = "ようこそおいで下さいました。\nここでは、お客様が資金繰りで\n苦しい時などに、お手持ちの品を\n引き取らせて戴いております。";
		/// <summary>
		/// Shown before leaving, either back to the world map or to the scene chosen in the shop
		/// popup.
		/// </summary>
		private const string GOODBYE_MSG = "またのお越しを\n心よりお待ちしております。";
		/// <summary>
		/// Shown after a sale completes.
		/// </summary>
		private const string THANKS_MSG = "ありがとうございます。";

		/// <summary>
		/// Popups are components on this same GameObject, fetched in Start; the three sell popups
		/// report back through _SellItemCallback and the shop popup through _ShopCallback.
		/// </summary>
		private Alert.AlertPopUp m_Alert;
		private SellEquipPopUp m_SellEquip;
		private SellAllEquipPopUp m_SellAllEquip;
		private SellItemPopUp m_SellItem;
		private WorldMap.ShopPopUp m_Shop;

		/// <summary>
		/// Current tab; only _DisplayTabWindow changes it after Start.
		/// </summary>
		private eCategory m_Category = eCategory.None;
		/// <summary>
		/// Remembered page per tab, indexed by eCategory, so switching tabs returns to the page
		/// last viewed there.
		/// </summary>
		private int [] m_Page = new int [(int)eCategory.Num];
		/// <summary>
		/// Row last pressed in the current tab, or None; every tab redraw clears it. On the item
		/// tab it is both the sale target and what enables the sell button.
		/// </summary>
		private eButton m_SelectedBtn = eButton.None;

		/// <summary>
		/// Absolute equipment indices (page * SELL_LIST_NUM + row) ticked for sale on the weapon
		/// tab. Paging with the Back and Next buttons keeps it, so ticks on other pages still
		/// count; switching tabs or completing a sale clears it.
		/// </summary>
		private List<int> m_SellTargetList = new List<int>();

		//-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-
		// オーバーライド
		//-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-

		//! 初期化
		public override void Start()
		{
			// All popups and the message window are expected on this GameObject; the sell and shop
			// popups get their result callbacks here before any button can open them.
			m_Alert = GetComponent<Alert.AlertPopUp>();
			
			m_SellEquip = GetComponent<SellEquipPopUp>();
			m_SellEquip.callback = _SellItemCallback;
			
			m_SellAllEquip = GetComponent<SellAllEquipPopUp>();
			m_SellAllEquip.callback = _SellItemCallback;

			m_SellItem = GetComponent<SellItemPopUp>();
			m_SellItem.callback = _SellItemCallback;

			m_Shop = GetComponent<WorldMap.ShopPopUp>();
			m_Shop.callback = this._ShopCallback;

			// Resetting to no tab makes the first _DisplayTabWindow call below count as a tab
			// change.
			m_Category = eCategory.None;
			for( int i = 0; i < (int)eCategory.Num; i++ )
			{
				m_Page[i] = 0;
			}
			m_SelectedBtn = eButton.None;

			// 閉じるボタンの登録
			UI.Button returnButton = gameObject.transform.FindChild("Return Button").GetComponent<UI.Button>();
			returnButton.pushedCallback = _ButtonCallback;
			// 移動ボタンの登録
			UI.Button moveButton = gameObject.transform.FindChild("Move Button").GetComponent<UI.Button>();
			moveButton.pushedCallback = _ButtonCallback;
			// 武器ボタンの登録
			UI.Button weaponButton = gameObject.transform.FindChild("Weapon Button").GetComponent<UI.Button>();
			weaponButton.pushedCallback = _ButtonCallback;
			// 道具ボタンの登録
			UI.Button itemButton = gameObject.transform.FindChild("Item Button").GetComponent<UI.Button>();
			itemButton.pushedCallback = _ButtonCallback;

			// Both tabs share the same child layout (Inspect/Button, SellList/ListN/Button,
			// Page/Back, Page/Next), so one loop registers the buttons of both.
			string [] tabName = { "WeaponTab", "ItemTab"};
			for( int i = 0; i < (int)eCategory.Num; i++ )
			{
				Transform tabTrans = gameObject.transform.FindChild(tabName[i]);
				
				// 売却ボタンの登録
				UI.Button sellButton = tabTrans.FindChild("Inspect").FindChild("Button").GetComponent<UI.Button>();
				sellButton.pushedCallback = _ButtonCallback;
				
				// 一覧の登録
				for( int j = 0; j < SELL_LIST_NUM; j++ )
				{
					string listName = "List" + j.ToString();
					UI.Button sellListButton = tabTrans.FindChild("SellList").FindChild(listName).FindChild("Button").GetComponent<UI.Button>();
					sellListButton.pushedCallback = _ButtonCallback;
				}

				// 戻るボタンの登録
				UI.Button backButton = tabTrans.FindChild("Page").FindChild("Back").GetComponent<UI.Button>();
				backButton.pushedCallback = _ButtonCallback;
				// 進むボタンの登録
				UI.Button nextButton = tabTrans.FindChild("Page").FindChild("Next").GetComponent<UI.Button>();
				nextButton.pushedCallback = _ButtonCallback;
			}

			// メッセージウィンドウの設定
			Msg.MsgWindow msgWindow = gameObject.transform.GetComponent<Msg.MsgWindow>();

			// Four label lines make up the owner's speech window and are registered as its draw
			// targets, then speed, width and font size are applied.
			UI.Label msgLabel0 = gameObject.transform.FindChild("Owner Window").FindChild("Line0").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(msgLabel0);
			UI.Label msgLabel1 = gameObject.transform.FindChild("Owner Window").FindChild("Line1").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(msgLabel1);
			UI.Label msgLabel2 = gameObject.transform.FindChild("Owner Window").FindChild("Line2").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(msgLabel2);
			UI.Label msgLabel3 = gameObject.transform.FindChild("Owner Window").FindChild("Line3").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(msgLabel3);
			msgWindow.msgSpeed = MSG_SPEED;
			msgWindow.msgWidth = MSG_WIDTH;
			msgWindow.fontSize = FONT_SIZE;

			// 挨拶
			msgWindow.AddMsg(WELCOME_MSG, true);

			// お金の表示
			_CheckMoneyDisplay();

			// 棚の表示
			_DisplayTabWindow(eCategory.Weapon, 0);

			base.Start();
		}
		
		//! 更新
		public override void Update()
		{
			base.Update();

			if (IsMainMode() == false)
			{	// メインモードじゃ無い場合
				return;
			}
		}

		//! 描画
		public void OnGUI()
		{
		}

		//! 解放
		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		//! 入力チェック
		protected override void _InputCheck()
		{
			// Outside main mode the base input check is skipped entirely.
			if (IsMainMode() == false)
			{	// メインモードじゃ無い場合
				return;
			}

			base._InputCheck();
		}

		protected override void _LoadGraphics()
		{
			// Atlases for the alert popup, item icons, talk window, shared shop art and this
			// shop's tabs and sell popups; _CheckSellButton later pulls named sprites from
			// RecycleShopParts.
			Lib.TextureResource.LoadAtlas("Alert/Textures/AlertPopUpParts");
			Lib.TextureResource.LoadAtlas("Common/Textures/PrizeIconList");
			Lib.TextureResource.LoadAtlas("Common/Textures/TalkWindow");
			Lib.TextureResource.LoadAtlas("Menu/ShopCommon/Textures/ShopBG");
			Lib.TextureResource.LoadAtlas("Menu/ShopCommon/Textures/ShopParts");
			Lib.TextureResource.LoadAtlas("Menu/RecycleShop/Textures/EquipTab");
			Lib.TextureResource.LoadAtlas("Menu/RecycleShop/Textures/ItemTab");
			Lib.TextureResource.LoadAtlas("Menu/RecycleShop/Textures/LumpingSellPopUp");
			Lib.TextureResource.LoadAtlas("Menu/RecycleShop/Textures/NonStackItemPopUp");
			Lib.TextureResource.LoadAtlas("Menu/RecycleShop/Textures/RecycleShopParts");
			Lib.TextureResource.LoadAtlas("Menu/RecycleShop/Textures/StackItemPopUp");
		}

		protected override void _UnloadGraphics()
		{
			// Clears the texture cache rather than unloading each atlas loaded above one by one.
			Lib.TextureResource.Clear();
		}

		protected override void _LoadSound()
		{
			// These keys are the names PlaySE looks up, and _UnloadSound must release the same six
			// keys.
			Lib.Audio.GetClass().RegistSE(-1, "DecideSE", "Sound/SE/DecideSE");
			Lib.Audio.GetClass().RegistSE(-1, "CancelSE", "Sound/SE/CancelSE");
			Lib.Audio.GetClass().RegistSE(-1, "OpenSE", "Sound/SE/OpenSE");
			Lib.Audio.GetClass().RegistSE(-1, "CloseSE", "Sound/SE/CloseSE");
			Lib.Audio.GetClass().RegistSE(-1, "TabSE", "Sound/SE/TabSE");
			Lib.Audio.GetClass().RegistSE(-1, "BuySE", "Sound/SE/BuySE");
		}

		protected override void _UnloadSound()
		{
			Lib.Audio.GetClass().UnregistSE("DecideSE");
			Lib.Audio.GetClass().UnregistSE("CancelSE");
			Lib.Audio.GetClass().UnregistSE("OpenSE");
			Lib.Audio.GetClass().UnregistSE("CloseSE");
			Lib.Audio.GetClass().UnregistSE("TabSE");
			Lib.Audio.GetClass().UnregistSE("BuySE");
		}

		//! 次のシーンへ
		protected override void _GoNextScene(string nextSceneName)
		{
			base._GoNextScene(nextSceneName);
		}

		//-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-
		// メソッド
		//-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-
		//! 所持金の更新
		protected void _CheckMoneyDisplay()
		{
			// Reads the current money from ItemStorage each time; called at start and after each
			// sale.
			UI.Label money = gameObject.transform.FindChild("Money").FindChild("Value").GetComponent<UI.Label>();
			money.text = Storage.ItemStorage.GetInstance().GetMoney().ToString();
		}

		//-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-
		// コールバック
		//-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-
		//! ボタンのコールバック
		private void _ButtonCallback(int id)
		{
			// Button presses are ignored outside main mode.
			if (IsMainMode() == false)
			{	// メインモードじゃ無い場合
				return;
			}

			// id comes from the pushed button and is read as an eButton value; an id outside the
			// enum matches no case and does nothing.
			eButton btn = (eButton)id;
			switch(btn)
			{
				// 戻る（ワールドマップへ戻る）
				case eButton.Return:
				{
					Msg.MsgWindow msgWindow = gameObject.transform.GetComponent<Msg.MsgWindow>();
					msgWindow.AddMsg(GOODBYE_MSG, true);
					Lib.Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());

					// The goodbye message is queued before the scene change starts.
					_GoNextScene("WorldMap");
				}
				break;
				// 移動（ショップトップを開く）
				case eButton.Move:
				{
					// Opens the shop-top popup; the destination it picks comes back through
					// _ShopCallback.
					m_Shop.Generate(false);
				}
				break;
				// 装備品ボタン
				case eButton.WeaponTab:
				{
					// The tab sound plays even on the tab already open, but the tab is redrawn
					// only on a real switch, so the ticks and selection there stay intact. The
					// redraw restores the page this tab showed last.
					Lib.Audio.GetClass().PlaySE("TabSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
					if( m_Category != eCategory.Weapon )
					{
						_DisplayTabWindow(eCategory.Weapon, m_Page[(int)eCategory.Weapon]);
					}
				}
				break;
				// 道具ボタン
				case eButton.ItemTab:
				{
					Lib.Audio.GetClass().PlaySE("TabSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
					if( m_Category != eCategory.Item )
					{
						_DisplayTabWindow(eCategory.Item, m_Page[(int)eCategory.Item]);
					}
				}
				break;

				// Weapon tab sell button; _CheckSellButton makes it touchable only while at least
				// one row is ticked, and _PopConfirmWindow picks the single or bulk popup from the
				// tick count.
				case eButton.SellWeapon:
				{
					_PopConfirmWindow();
				}
				break;
				case eButton.WeaponList0:
				case eButton.WeaponList1:
				case eButton.WeaponList2:
				case eButton.WeaponList3:
				case eButton.WeaponList4:
				case eButton.WeaponList5:
				{
					// Each press toggles the row's tick, so pressing the same row twice unticks
					// it.
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
					_DispSelectedBtn(btn);
				}
				break;

				// Item tab sell button; _CheckSellButton makes it touchable only while a row is
				// highlighted.
				case eButton.SellItem:
				{
					_PopConfirmWindow();
				}
				break;
				case eButton.ItemList0:
				case eButton.ItemList1:
				case eButton.ItemList2:
				case eButton.ItemList3:
				case eButton.ItemList4:
				case eButton.ItemList5:
				{
					// Pressing the item row that is already highlighted is a shortcut to the sell
					// popup; any other row just becomes the selection.
					if( m_SelectedBtn == btn )
					{
						_PopConfirmWindow();
					}
					else
					{
						Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
						_DispSelectedBtn(btn);
					}
				}
				break;

				// Back wraps from the first page to the last: on page 0 with 3 pages, page becomes
				// -1 and then 2. Ticked equipment is kept across the page change.
				case eButton.WeaponBack:
				{
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
					int page = m_Page[(int)m_Category] - 1;
					if( page < 0 )
					{
						page = _GetMaxPage() - 1;
					}
					_DisplayTabWindow(m_Category, page);
				}
				break;
				// Same wrap as WeaponBack, applied to the current tab's page.
				case eButton.ItemBack:
				{
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
					int page = m_Page[(int)m_Category] - 1;
					if( page < 0 )
					{
						page = _GetMaxPage() - 1;
					}
					_DisplayTabWindow(m_Category, page);
				}
				break;
				// Next wraps from the last page to the first: on page 2 of 3, the new value 3
				// reaches the page count and becomes 0.
				case eButton.WeaponNext:
				{
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
					int numPage = m_Page[(int)m_Category] + 1;
					if( numPage >= _GetMaxPage() )
					{
						numPage = 0;
					}
					_DisplayTabWindow(m_Category, numPage);
				}
				break;
				case eButton.ItemNext:
				{
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
					int numPage = m_Page[(int)m_Category] + 1;
					if( numPage >= _GetMaxPage() )
					{
						numPage = 0;
					}
					_DisplayTabWindow(m_Category, numPage);
				}
				break;
			}
		}

		//! タブ用のウィンドウを表示
		private void _DisplayTabWindow(eCategory cat, int page)
		{
			// A None category leaves all state untouched.
			if( cat == eCategory.None )
			{
				return;
			}
			// Ticks are weapon tab indices, so they are dropped whenever the tab changes; paging
			// within a tab keeps them.
			if( m_Category != cat )
			{
				m_SellTargetList.Clear();
			}
			m_Category = cat;
			m_Page[(int)cat] = page;
			// The highlight is cleared, and _DispSelectedBtn(None) blanks this tab's detail panel
			// and refreshes its sell button; it must run after m_Category is set so that it acts
			// on the new tab.
			m_SelectedBtn = eButton.None;

			_DispSelectedBtn(m_SelectedBtn);

			if( cat == eCategory.Weapon )
			{
				// A tab is shown or hidden by scaling its root to 1 or 0.
				Lib.Trans weaponTabTrans = gameObject.transform.FindChild("WeaponTab").GetComponent<Lib.Trans>();
				weaponTabTrans.scaleF = 1.0f;
				Lib.Trans itemTabTrans = gameObject.transform.FindChild("ItemTab").GetComponent<Lib.Trans>();
				itemTabTrans.scaleF = 0.0f;

				// ページ数の補正
				int maxPage = _GetMaxPage();
				// Clamps the stored page to the last page, e.g. after a sale shrinks the list:
				// with 6 entries left maxPage is 1, and page 1 becomes 0. When page + 1 equals
				// maxPage the same value is written back.
				if( m_Page[(int)m_Category] + 1 >= maxPage )
				{	// 最大値を超えていたら
					m_Page[(int)m_Category] = maxPage - 1;	// 最大値にセット
				}

				// ページ数の表示
				UI.Label pageNum = gameObject.transform.FindChild("WeaponTab").FindChild("Page").FindChild("Text").GetComponent<UI.Label>();
				// Shown one-based, so page index 1 of 3 pages reads 2/3.
				pageNum.text = (m_Page[(int)m_Category] + 1).ToString() + "/" + maxPage.ToString();

				// リストの表示
				for( int i = 0; i < SELL_LIST_NUM; i++ )
				{
					string name = "List" + i.ToString();
					Lib.Trans list = gameObject.transform.FindChild("WeaponTab").FindChild("SellList").FindChild(name).GetComponent<Lib.Trans>();
					// Absolute storage index of this row: page 2, row 4 reads equipment entry 16.
					// Rows at or past the equipment count are hidden.
					int listIdx = m_Page[(int)eCategory.Weapon] * SELL_LIST_NUM + i;
					// 表示範囲内の場合
					if( listIdx < Storage.ItemStorage.GetInstance().GetEquipNum() )
					{
						list.scaleF = 1.0f;
						ushort id = _GetEquipID(listIdx);
						UI.Label itemName = gameObject.transform.FindChild("WeaponTab").FindChild("SellList").FindChild(name).FindChild("Name").GetComponent<UI.Label>();
						itemName.text = ZenbeZo.ZenbeZoManager.GetName(id);
					}
					// 表示範囲外の場合
					else
					{
						list.scaleF = 0.0f;
					}
				}

				// チェックボックスのチェック
				_CheckSellTarget(false);
			}
			else
			{
				Lib.Trans weaponTabTrans = gameObject.transform.FindChild("WeaponTab").GetComponent<Lib.Trans>();
				weaponTabTrans.scaleF = 0.0f;
				Lib.Trans itemTabTrans = gameObject.transform.FindChild("ItemTab").GetComponent<Lib.Trans>();
				itemTabTrans.scaleF = 1.0f;

				// ページ数の補正
				int maxPage = _GetMaxPage();
				if( m_Page[(int)m_Category] + 1 >= maxPage )
				{	// 最大値を超えていたら
					m_Page[(int)m_Category] = maxPage - 1;	// 最大値にセット
				}
				
				// ページ数の表示
				UI.Label pageNum = gameObject.transform.FindChild("ItemTab").FindChild("Page").FindChild("Text").GetComponent<UI.Label>();
				pageNum.text = (m_Page[(int)m_Category] + 1).ToString() + "/" + maxPage.ToString();

				// リストの表示
				for( int i = 0; i < SELL_LIST_NUM; i++ )
				{
					string name = "List" + i.ToString();
					Lib.Trans list = gameObject.transform.FindChild("ItemTab").FindChild("SellList").FindChild(name).GetComponent<Lib.Trans>();
					int listIdx = m_Page[(int)eCategory.Item] * SELL_LIST_NUM + i;
					// 表示範囲内の場合
					if( listIdx < Storage.ItemStorage.GetInstance().GetStackItemTypeNum() )
					{
						list.scaleF = 1.0f;
						Storage.ItemStorage.stStack stack = _GetItemStack(listIdx);
						UI.Label itemName = gameObject.transform.FindChild("ItemTab").FindChild("SellList").FindChild(name).FindChild("Name").GetComponent<UI.Label>();
						itemName.text = ZenbeZo.ZenbeZoManager.GetName(stack.id);
						UI.Label itemNum = gameObject.transform.FindChild("ItemTab").FindChild("SellList").FindChild(name).FindChild("Num").GetComponent<UI.Label>();
						itemNum.text = "x" + stack.num.ToString();
					}
					// 表示範囲外の場合
					else
					{
						list.scaleF = 0.0f;
					}
				}
			}
		}

		//! リストの選択中ボタンを表示
		private void _DispSelectedBtn(eButton btn)
		{
			m_SelectedBtn = btn;

			// Hides all six highlights of the current tab before turning one back on; with no tab
			// yet, the method stops after storing btn.
			Lib.SpriteRend [] sprites = new Lib.SpriteRend [SELL_LIST_NUM];

			if( m_Category == eCategory.Weapon )
			{
				for( int i = 0; i < SELL_LIST_NUM; i++ )
				{
					string name = "List" + i.ToString();
					sprites[i] = gameObject.transform.FindChild("WeaponTab").FindChild("SellList").FindChild(name).FindChild("SelectedBG").GetComponent<Lib.SpriteRend>();
					sprites[i].visible = false;
				}
			}
			else if( m_Category == eCategory.Item )
			{
				for( int i = 0; i < SELL_LIST_NUM; i++ )
				{
					string name = "List" + i.ToString();
					sprites[i] = gameObject.transform.FindChild("ItemTab").FindChild("SellList").FindChild(name).FindChild("SelectedBG").GetComponent<Lib.SpriteRend>();
					sprites[i].visible = false;
				}
			}
			else
			{
				return;
			}

			switch(m_SelectedBtn)
			{
				// None clears the detail panel: id 0 means nothing is selected in both _DispWeapon
				// and _DispItem.
				case eButton.None:
				{
					if( m_Category == eCategory.Weapon )
					{
						_DispWeapon(0);
					}
					else
					{
						Storage.ItemStorage.stStack stack;
						stack.id = 0;
						stack.num = 0;
						_DispItem(stack);
					}
				}
				break;
				case eButton.WeaponList0:
				case eButton.WeaponList1:
				case eButton.WeaponList2:
				case eButton.WeaponList3:
				case eButton.WeaponList4:
				case eButton.WeaponList5:
				{
					// listIdx is the absolute equipment index, so the same row on another page is
					// a different entry in m_SellTargetList.
					int listIdx = _GetSellListIdx(btn);
					int spriteIdx = (int)btn - (int)eButton.WeaponList0;
					sprites[spriteIdx].visible = true;

					// ON/OFF切り替え
					bool isCheck = m_SellTargetList.Contains(listIdx);
					if( isCheck )
					{
						m_SellTargetList.Remove(listIdx);
					}
					else
					{
						m_SellTargetList.Add(listIdx);
					}
					_CheckSellTarget(true);

					// Any id that is not a weapon is shown as an accessory. The panel shows the
					// pressed row even when that press has just unticked it.
					ushort id = _GetEquipID(listIdx);
					if( ZenbeZo.ZenbeZoManager.IsCorrectID(id, ZenbeZo.eType.Weapon) )
					{
						_DispWeapon(id);
					}
					else
					{
						_DispAccessory(id);
					}
				}
				break;
				case eButton.ItemList0:
				case eButton.ItemList1:
				case eButton.ItemList2:
				case eButton.ItemList3:
				case eButton.ItemList4:
				case eButton.ItemList5:
				{
					int listIdx = _GetSellListIdx(btn);
					// Item rows are never ticked; the highlighted row alone is the sale target.
					int spriteIdx = (int)btn - (int)eButton.ItemList0;
					sprites[spriteIdx].visible = true;
					Storage.ItemStorage.stStack stack = _GetItemStack(listIdx);
					_DispItem(stack);
				}
				break;
			}
		}

		//! 武器の詳細を表示
		private void _DispWeapon(ushort weaponID)
		{
			// weaponID 0 blanks the panel and shows none as the name; any other id fills in price,
			// name, stats, two skill lines and the icon. The sell button state is refreshed in
			// both cases.
			Transform weaponObj = gameObject.transform.FindChild("WeaponTab").FindChild("Inspect");
			if( weaponID != 0 )
			{
				ZenbeZo.stWeaponData data = ZenbeZo.ZenbeZoManager.GetWeaponData(weaponID);

				// A skill id of 0 means that slot is empty.
				ushort skillID0 = ZenbeZo.ZenbeZoManager.GetSkillID(data.skill[0]);
				ushort skillID1 = ZenbeZo.ZenbeZoManager.GetSkillID(data.skill[1]);

				UI.Label price = weaponObj.FindChild("Price Value").GetComponent<UI.Label>();
				// The shown price is the trade-in value ItemStorage derives from the catalogue
				// price, not the catalogue price itself.
				int sellPrice = Storage.ItemStorage.GetTradeInPrice(data.price);
				price.text = sellPrice.ToString();
				
				UI.Label name = weaponObj.FindChild("Name").GetComponent<UI.Label>();
				name.text = ZenbeZo.ZenbeZoManager.GetName(weaponID);
				
				UI.Label param = weaponObj.FindChild("Param").GetComponent<UI.Label>();
				param.text = ZenbeZo.ZenbeZoManager.GetExplain(weaponID);

				UI.Label line0 = weaponObj.FindChild("Line0").GetComponent<UI.Label>();
				UI.Label line1 = weaponObj.FindChild("Line1").GetComponent<UI.Label>();
				// Skills are packed upward: if only one slot holds a skill it goes on Line0, and
				// Line1 shows no skill in gray. Demerit skills are drawn red, others white.
				if( skillID0 != 0 && skillID1 != 0 )
				{
					ZenbeZo.stSkillData skillData0 = ZenbeZo.ZenbeZoManager.GetSkillData(skillID0);
					ZenbeZo.stSkillData skillData1 = ZenbeZo.ZenbeZoManager.GetSkillData(skillID1);
					
					line0.text = ZenbeZo.ZenbeZoManager.GetExplain(skillID0);
					if( skillData0.isDemerit )
					{
						line0.color = Color.red;
					}
					else
					{
						line0.color = Color.white;
					}
					
					line1.text = ZenbeZo.ZenbeZoManager.GetExplain(skillID1);
					if( skillData1.isDemerit )
					{
						line1.color = Color.red;
					}
					else
					{
						line1.color = Color.white;
					}
				}
				else if( skillID0 != 0 )
				{
					ZenbeZo.stSkillData skillData0 = ZenbeZo.ZenbeZoManager.GetSkillData(skillID0);

					line0.text = ZenbeZo.ZenbeZoManager.GetExplain(skillID0);
					if( skillData0.isDemerit )
					{
						line0.color = Color.red;
					}
					else
					{
						line0.color = Color.white;
					}
					
					line1.text = "スキルなし";
					line1.color = Color.gray;
				}
				else if( skillID1 != 0 )
				{
					ZenbeZo.stSkillData skillData1 = ZenbeZo.ZenbeZoManager.GetSkillData(skillID1);

					line0.text = ZenbeZo.ZenbeZoManager.GetExplain(skillID1);
					if( skillData1.isDemerit )
					{
						line0.color = Color.red;
					}
					else
					{
						line0.color = Color.white;
					}
					
					line1.text = "スキルなし";
					line1.color = Color.gray;
				}
				else
				{
					line0.text = "スキルなし";
					line0.color = Color.gray;
					
					line1.text = "スキルなし";
					line1.color = Color.gray;
				}
				
				Lib.SpriteRend icon = weaponObj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon.visible = true;
				// The icon is loaded from the file and sprite names that ItemStorage gives for the
				// id.
				string fileName = Storage.ItemStorage.GetItemFileName(weaponID);
				string spriteName = Storage.ItemStorage.GetItemSpriteName(weaponID);
				icon.LoadMultiple(fileName, spriteName);

				// 売却ボタンの選択可否
				_CheckSellButton();
			}
			else
			{
				UI.Label price = weaponObj.FindChild("Price Value").GetComponent<UI.Label>();
				price.text = string.Empty;
				
				UI.Label name = weaponObj.FindChild("Name").GetComponent<UI.Label>();
				name.text = "なし";
				
				UI.Label param = weaponObj.FindChild("Param").GetComponent<UI.Label>();
				param.text = string.Empty;

				UI.Label line0 = weaponObj.FindChild("Line0").GetComponent<UI.Label>();
				line0.text = string.Empty;
				UI.Label line1 = weaponObj.FindChild("Line1").GetComponent<UI.Label>();
				line1.text = string.Empty;
				
				Lib.SpriteRend icon = weaponObj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon.visible = false;

				// 売却ボタンの選択可否
				_CheckSellButton();
			}
		}

		//! 防具の詳細を表示
		private void _DispAccessory(ushort accessoryID)
		{
			// Uses the same panel as _DispWeapon, but an accessory carries a single skill, so
			// Line1 is always emptied.
			Transform weaponObj = gameObject.transform.FindChild("WeaponTab").FindChild("Inspect");
			if( accessoryID != 0 )
			{
				ZenbeZo.stAccessoryData data = ZenbeZo.ZenbeZoManager.GetAccessoryData(accessoryID);
				
				ushort skillID = ZenbeZo.ZenbeZoManager.GetSkillID(data.skill);
				
				UI.Label price = weaponObj.FindChild("Price Value").GetComponent<UI.Label>();
				int sellPrice = Storage.ItemStorage.GetTradeInPrice(data.price);
				price.text = sellPrice.ToString();
				
				UI.Label name = weaponObj.FindChild("Name").GetComponent<UI.Label>();
				name.text = ZenbeZo.ZenbeZoManager.GetName(accessoryID);
				
				UI.Label param = weaponObj.FindChild("Param").GetComponent<UI.Label>();
				param.text = ZenbeZo.ZenbeZoManager.GetExplain(accessoryID);

				UI.Label line0 = weaponObj.FindChild("Line0").GetComponent<UI.Label>();
				// Skill id 0 means no skill and is shown in gray; a demerit skill is red, any
				// other skill white.
				if( skillID != 0 )
				{
					ZenbeZo.stSkillData skillData = ZenbeZo.ZenbeZoManager.GetSkillData(skillID);
					
					line0.text = ZenbeZo.ZenbeZoManager.GetExplain(skillID);
					if( skillData.isDemerit )
					{
						line0.color = Color.red;
					}
					else
					{
						line0.color = Color.white;
					}
				}
				else
				{
					line0.text = "スキルなし";
					line0.color = Color.gray;
				}

				UI.Label line1 = weaponObj.FindChild("Line1").GetComponent<UI.Label>();
				line1.text = string.Empty;
				
				Lib.SpriteRend icon = weaponObj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon.visible = true;
				string fileName = Storage.ItemStorage.GetItemFileName(accessoryID);
				string spriteName = Storage.ItemStorage.GetItemSpriteName(accessoryID);
				icon.LoadMultiple(fileName, spriteName);

				// 売却ボタンの選択可否
				_CheckSellButton();
			}
			else
			{
				UI.Label price = weaponObj.FindChild("Price Value").GetComponent<UI.Label>();
				price.text = string.Empty;
				
				UI.Label name = weaponObj.FindChild("Name").GetComponent<UI.Label>();
				name.text = "なし";
				
				UI.Label param = weaponObj.FindChild("Param").GetComponent<UI.Label>();
				param.text = string.Empty;

				UI.Label line0 = weaponObj.FindChild("Line0").GetComponent<UI.Label>();
				line0.text = string.Empty;
				UI.Label line1 = weaponObj.FindChild("Line1").GetComponent<UI.Label>();
				line1.text = string.Empty;
				
				Lib.SpriteRend icon = weaponObj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon.visible = false;
				
				// 売却ボタンの選択可否
				_CheckSellButton();
			}
		}

		//! 道具の詳細を表示
		private void _DispItem(Storage.ItemStorage.stStack itemStack)
		{
			// Item tab detail panel; it has an Explain label in place of the stats and skill
			// lines, and itemStack.id 0 blanks it.
			Transform weaponObj = gameObject.transform.FindChild("ItemTab").FindChild("Inspect");
			if( itemStack.id != 0 )
			{
				UI.Label price = weaponObj.FindChild("Price Value").GetComponent<UI.Label>();
				// No data record is read for items, so the catalogue price comes from
				// ZenbeZoManager.GetPrice before it is turned into the trade-in value.
				int sellPrice = Storage.ItemStorage.GetTradeInPrice(ZenbeZo.ZenbeZoManager.GetPrice(itemStack.id));
				price.text = sellPrice.ToString();
				
				UI.Label name = weaponObj.FindChild("Name").GetComponent<UI.Label>();
				name.text = ZenbeZo.ZenbeZoManager.GetName(itemStack.id);
				
				UI.Label explain = weaponObj.FindChild("Explain").GetComponent<UI.Label>();
				explain.text = ZenbeZo.ZenbeZoManager.GetExplain(itemStack.id);

				Lib.SpriteRend icon = weaponObj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon.visible = true;
				string fileName = Storage.ItemStorage.GetItemFileName(itemStack.id);
				string spriteName = Storage.ItemStorage.GetItemSpriteName(itemStack.id);
				icon.LoadMultiple(fileName, spriteName);

				// 売却ボタンの選択可否
				_CheckSellButton();
			}
			else
			{
				UI.Label price = weaponObj.FindChild("Price Value").GetComponent<UI.Label>();
				price.text = string.Empty;
				
				UI.Label name = weaponObj.FindChild("Name").GetComponent<UI.Label>();
				name.text = "なし";
				
				UI.Label explain = weaponObj.FindChild("Explain").GetComponent<UI.Label>();
				explain.text = string.Empty;
				
				Lib.SpriteRend icon = weaponObj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon.visible = false;
			
				// 売却ボタンの選択可否
				_CheckSellButton();
			}
		}

		//! リストに登録されているIDを取得
		private ushort _GetEquipID(int listIdx)
		{
			// listIdx is the absolute index across all pages, as built by _GetSellListIdx or the
			// row loop.
			ushort id = Storage.ItemStorage.GetInstance().GetEquipItem(listIdx);
			return id;
		}

		//! リストに登録されているアイテムを取得
		private Storage.ItemStorage.stStack _GetItemStack(int listIdx)
		{
			// Returns the stack for one item type, holding its id and count.
			Storage.ItemStorage.stStack item = Storage.ItemStorage.GetInstance().GetStackItem(listIdx);
			return item;
		}

		//! リスト上のインデックスを取得
		private int _GetSellListIdx(eButton btn)
		{
			// Turns a list button into an absolute index using that tab's page, e.g. page 2 with
			// ItemList3 gives 2 * 6 + 3 = 15. Any other button, None included, gives -1.
			if( btn == eButton.WeaponList0 || btn == eButton.WeaponList1 || btn == eButton.WeaponList2 ||
			    btn == eButton.WeaponList3 || btn == eButton.WeaponList4 || btn == eButton.WeaponList5 )
			{
				return m_Page[(int)eCategory.Weapon] * SELL_LIST_NUM + (int)btn - (int)eButton.WeaponList0;
			}
			else if( btn == eButton.ItemList0 || btn == eButton.ItemList1 || btn == eButton.ItemList2 ||
			         btn == eButton.ItemList3 || btn == eButton.ItemList4 || btn == eButton.ItemList5 )
			{
				return m_Page[(int)eCategory.Item] * SELL_LIST_NUM + (int)btn - (int)eButton.ItemList0;
			}
			
			return -1;
		}

		//! 最大ページ数を取得
		private int _GetMaxPage()
		{
			// Rounds up: 13 equipment entries give (13 + 5) / 6 = 3 pages. With no tab or no
			// entries the result is 1, so the page label and the clamp always have a page to show.
			int maxPage = 0;

			if( m_Category == eCategory.Weapon )
			{
				maxPage = (Storage.ItemStorage.GetInstance().GetEquipNum() + SELL_LIST_NUM - 1) / SELL_LIST_NUM;
			}
			else if( m_Category == eCategory.Item )
			{
				maxPage = (Storage.ItemStorage.GetInstance().GetStackItemTypeNum() + SELL_LIST_NUM - 1) / SELL_LIST_NUM;
			}
			
			// 最低でも1ページ分は表示する。
			if( maxPage <= 0 )
			{
				maxPage = 1;
			}

			return maxPage;
		}

		//! 確認ウィンドウを開く
		private void _PopConfirmWindow()
		{
			// Two or more ticks open the bulk sell popup with the whole target list, one tick
			// opens the single sell popup, and no ticks open nothing.
			if( m_Category == eCategory.Weapon )
			{
				if( m_SellTargetList.Count >= 2 )
				{
					m_SellAllEquip.Generate(m_SellTargetList);
				}
				else if( m_SellTargetList.Count == 1 )
				{
					int target = m_SellTargetList[0];
					m_SellEquip.Generate(target);
				}
			}
			else
			{
				// The item tab sells the stack under the highlighted row.
				int listIdx = _GetSellListIdx(m_SelectedBtn);
				Storage.ItemStorage.stStack stack = _GetItemStack(listIdx);
				m_SellItem.Generate(stack.id);
			}
		}

		//! 売却対象のチェック表示を更新
		private void _CheckSellTarget(bool isMsgUpdate)
		{
			// Only the weapon tab has checkmarks. Each visible row shows its tick when its
			// absolute index is in m_SellTargetList; rows past the equipment count stay unticked.
			for( int i = 0; i < SELL_LIST_NUM; i++ )
			{
				string name = "List" + i.ToString();
				
				Lib.SpriteRend check = gameObject.transform.FindChild("WeaponTab").FindChild("SellList").FindChild(name).FindChild("Check").GetComponent<Lib.SpriteRend>();
				
				// _GetSellListIdx(WeaponList0) is the first index on the current weapon page, e.g.
				// 12 on page 2.
				int listIdx = _GetSellListIdx(eButton.WeaponList0) + i;
				
				// 表示できる装備品の範囲内か
				if( listIdx < Storage.ItemStorage.GetInstance().GetEquipNum() )
				{
					// ON/OFFで表示非表示
					if( m_SellTargetList.Contains(listIdx) )
					{
						check.visible = true;
					}
					else
					{
						check.visible = false;
					}
				}
				else
				{
					// 非表示
					check.visible = false;
				}
			}
			if( isMsgUpdate )
			{
				Msg.MsgWindow msgWindow = gameObject.transform.GetComponent<Msg.MsgWindow>();
				// Any message still being drawn is cancelled so the new text replaces it at once.
				msgWindow.CancelMsg();
				if( m_SellTargetList.Count > 0 )
				{
					// The total covers every ticked entry across all pages, as computed by
					// SellAllEquipPopUp.
					string sentence = "計 " + SellAllEquipPopUp.GetTotalSellPrice(m_SellTargetList).ToString() + " 貫で\nお引き取りさせていただきます。";
					msgWindow.AddMsg(sentence, true);
				}
				else
				{
					msgWindow.AddMsg(WELCOME_MSG, true);
				}
			}
		}

		//! 売却ボタンの選択可否
		private void _CheckSellButton()
		{
			// Weapon tab: two or more ticks swap in the sell-all sprites, one tick the single sell
			// sprites, and none makes the button untouchable while leaving its sprites as they
			// were.
			if( m_Category == eCategory.Weapon )
			{
				UI.Button sell = gameObject.transform.FindChild("WeaponTab").FindChild("Inspect").FindChild("Button").GetComponent<UI.Button>();
				if( m_SellTargetList.Count >= 2 ) 
				{
					sell.touchable = true;
					Sprite defAll = Lib.TextureResource.LoadAtlas("Menu/RecycleShop/Textures/RecycleShopParts", "RecycleShopParts_DefAllSell");
					Sprite pushedAll = Lib.TextureResource.LoadAtlas("Menu/RecycleShop/Textures/RecycleShopParts", "RecycleShopParts_PushedAllSell");
					sell.defaultSprite = defAll;
					sell.pushedSprite = pushedAll;
				}
				else if( m_SellTargetList.Count == 1 ) 
				{
					sell.touchable = true;
					Sprite def = Lib.TextureResource.LoadAtlas("Menu/RecycleShop/Textures/RecycleShopParts", "RecycleShopParts_DefSell");
					Sprite pushed = Lib.TextureResource.LoadAtlas("Menu/RecycleShop/Textures/RecycleShopParts", "RecycleShopParts_PushedSell");
					sell.defaultSprite = def;
					sell.pushedSprite = pushed;
				}
				else
				{
					sell.touchable = false;
				}
			}
			else
			{
				UI.Button sell = gameObject.transform.FindChild("ItemTab").FindChild("Inspect").FindChild("Button").GetComponent<UI.Button>();
				// Item tab: the button works only while a row is highlighted, so a sale always has
				// a stack to sell.
				if( m_SelectedBtn != eButton.None ) 
				{
					sell.touchable = true;
				}
				else
				{
					sell.touchable = false;
				}
			}
		}

		//! 売却完了のコールバック
		private void _SellItemCallback(string msg)
		{
			// A null message means no sale was made and nothing changes. Otherwise the result is
			// shown in an alert and the ticks are cleared before the tab is redrawn; the redraw
			// clamps the page if the sale emptied it, then money and the thanks message are
			// updated.
			if( msg != null )
			{
				m_Alert.Generate(Alert.AlertPopUp.eType.OK, msg, null, 0, 999, 0);
				
				m_SellTargetList.Clear();
				_CheckSellTarget(false);
				_DisplayTabWindow(m_Category, m_Page[(int)m_Category]);
				_CheckMoneyDisplay();

				Msg.MsgWindow msgWindow = gameObject.transform.GetComponent<Msg.MsgWindow>();
				msgWindow.AddMsg(THANKS_MSG, true);
			}
		}

		private void _ShopCallback(string inStr)
		{
			// The goodbye message is queued, then the scene named by the shop popup is loaded.
			Msg.MsgWindow msgWindow = gameObject.transform.GetComponent<Msg.MsgWindow>();
			msgWindow.AddMsg(GOODBYE_MSG, true);
			_GoNextScene(inStr);
		}

		/// <summary>
		/// On yes, drops all ticks and moves one page back, wrapping from the first page to the
		/// last like the Back buttons; on no nothing changes.
		/// </summary>
		private void _WeaponBackPageCallback(bool yesNo, int value)
		{
			if( yesNo )
			{
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
				// Cleared here because _DisplayTabWindow keeps ticks when the tab does not change.
				m_SellTargetList.Clear();
				
				int page = m_Page[(int)m_Category] - 1;
				if( page < 0 )
				{
					page = _GetMaxPage() - 1;
				}
				_DisplayTabWindow(m_Category, page);
			}
		}
		
		/// <summary>
		/// On yes, drops all ticks and moves one page forward, wrapping from the last page to the
		/// first; on no nothing changes.
		/// </summary>
		private void _WeaponNextPageCallback(bool yesNo, int value)
		{
			if( yesNo )
			{
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
				m_SellTargetList.Clear();
				
				int page = m_Page[(int)m_Category] + 1;
				if( page >= _GetMaxPage() )
				{
					page = 0;
				}
				_DisplayTabWindow(m_Category, page);
			}
		}
	}
}
