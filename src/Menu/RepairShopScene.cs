/*
 * Runs the repair shop screen, where the player upgrades the cart to the next one in the chain,
 * trades material tickets for materials, asks for a hint, or leaves. Start finds every button by
 * name and routes it to _ButtonCallback, sets up the message window, and fills in the money,
 * current cart, next cart and material panels. _CheckMatDisplay is the only place that sets the
 * material and money shortage flags, and the Repair button reads those flags later, so the panel
 * must be redrawn after any change to money, materials or cart. A third flag marks ticket mode,
 * which makes the material list buttons touchable and changes the Exchange button's sprites; most
 * actions call _ReleaseMatTicketMode first to leave it. Confirmations go through m_Alert, whose
 * Yes/No callbacks (_BuyCallback, _ExchangeCallback, _KakinJumpCallback) change storage and then
 * redraw.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Menu
{
	/// <summary>
	/// 修理工場シーン
	/// </summary>
	public class RepairShopScene : Scene.SceneBase
	{
		/// <summary>
		/// Start copies these three values into the message window before it queues the welcome
		/// message.
		/// </summary>
		private const float MSG_SPEED = 0.5f;
		private const int MSG_WIDTH = 440;
		private const int FONT_SIZE = 28;
		/// <summary>
		/// The welcome text has four lines, which matches the four line labels that Start registers
		/// with the message window.
		/// </summary>
		private const string WELCOME_MSG 	= "よく来なすった、旦那。\n必要な素材とお代金を戴ければ\n旦那の荷馬車を\n改造する事ができますぜ。";
		private const string GOODBYE_MSG 	= "また来てくだせぇ！";
		private const string THANKS_MSG 	= "へい、まいど！";
		private const string MAX_LV_MSG		= "これ以上の改造は\n出来そうにないですな。";
		private const string EXCHANGE_MSG	= "どの素材と\n交換するんですかい？";


		/// <summary>
		/// 改修の際、足りない素材があったときにたてる
		/// </summary>
		private const uint FLAG_DONT_ENOUGH_MATERIAL = (1 << 0);

		/// <summary>
		/// 改修の際、改修費がなかったときに立てる
		/// </summary>
		private const uint FLAG_DONT_ENOUGH_MONEY = (1 << 1);

		/// <summary>
		/// 素材交換券モードのときに立てる
		/// </summary>
		private const uint FLAG_USE_MAT_TICKET = (1 << 2);


		/// <summary>
		/// Both components are fetched from this same GameObject in Start, so they stay null until
		/// Start has run.
		/// </summary>
		Alert.AlertPopUp m_Alert = null;
		WorldMap.ShopPopUp m_Shop = null;

		/// <summary>
		/// This is the number of material slots per cart and of List buttons. Start and the display
		/// code look up children named List0 to List(MATERIAL_MAX-1), so it must agree with
		/// List0..List3 in eButton and with the scene hierarchy.
		/// </summary>
		int MATERIAL_MAX = 4;


		/// <summary>
		/// ボタンイベント
		/// Button.OnPushedDelegateにこの列挙子を入れる
		/// </summary>
		private enum eButton : int
		{
			/// <summary>
			/// Each button hands one of these values to _ButtonCallback as an int, and the callback
			/// casts it back to eButton.
			/// </summary>
			Return = 0,
			Move,
			Hint,
			Repair,
			Exchange,

			/// <summary>
			/// The list buttons start at 100, so the slot index is id minus 100; for example, List2
			/// gives 102 - 100 = 2.
			/// </summary>
			List0 = 100,
			List1,
			List2,
			List3,
		}

		public RepairShopScene() { }

		/// <summary>
		/// 開始
		/// </summary>
		public override void Start()
		{
			m_Alert = GetComponent< Alert.AlertPopUp >();
			m_Shop = GetComponent< WorldMap.ShopPopUp >();
			// The shop popup reports a scene name through this callback, and the scene then leaves
			// for that scene.
			m_Shop.callback = _ShopCallback;
			
			// Children are found by their exact names, so renaming an object in the hierarchy
			// makes FindChild fail here.
			UI.Button ret = gameObject.transform.FindChild("Return Button").GetComponent<UI.Button>();
			ret.pushedCallback = _ButtonCallback;

			UI.Button move = gameObject.transform.FindChild("Move Button").GetComponent<UI.Button>();
			move.pushedCallback = _ButtonCallback;
			
			UI.Button hint = gameObject.transform.FindChild("Hint Button").GetComponent<UI.Button>();
			hint.pushedCallback = _ButtonCallback;

			UI.Button repair = gameObject.transform.FindChild("Repair Button").GetComponent<UI.Button>();
			repair.pushedCallback = _ButtonCallback;

			// Unlike the other buttons, the Exchange button sits inside Mat Window. _UseMatTicket
			// looks it up by the same path to swap its sprites.
			UI.Button exchange = gameObject.transform.FindChild("Mat Window").FindChild("Exchange Button").GetComponent<UI.Button>();
			exchange.pushedCallback = _ButtonCallback;

			//----- List 素材交換券交換 -----//
			for(int i = 0; i < MATERIAL_MAX; i++)
			{
				string obj_name = "List" + i.ToString();
				UI.Button exchange_list = gameObject.transform.FindChild("Mat Window").FindChild("Item").FindChild(obj_name).FindChild("Button").GetComponent<UI.Button>();
				exchange_list.pushedCallback = this._ButtonCallback;
				// The list buttons start disabled. Only _UseMatTicket makes them touchable, and
				// only while ticket mode is on.
				exchange_list.touchable = false;
			}


			//----- メッセージウィンドウ関連 -----//
			Msg.MsgWindow msgWin = gameObject.transform.GetComponent<Msg.MsgWindow>();

			// The four labels are added in order Line0 to Line3, and this order is the order the
			// message window receives them.
			UI.Label msgLabel0 = gameObject.transform.FindChild("Owner Window").FindChild("Line0").GetComponent<UI.Label>();
			msgWin.AddDrawLabel(msgLabel0);
			UI.Label msgLabel1 = gameObject.transform.FindChild("Owner Window").FindChild("Line1").GetComponent<UI.Label>();
			msgWin.AddDrawLabel(msgLabel1);
			UI.Label msgLabel2 = gameObject.transform.FindChild("Owner Window").FindChild("Line2").GetComponent<UI.Label>();
			msgWin.AddDrawLabel(msgLabel2);
			UI.Label msgLabel3 = gameObject.transform.FindChild("Owner Window").FindChild("Line3").GetComponent<UI.Label>();
			msgWin.AddDrawLabel(msgLabel3);

			msgWin.msgSpeed = MSG_SPEED;
			msgWin.msgWidth = MSG_WIDTH;
			msgWin.fontSize = FONT_SIZE;
			msgWin.AddMsg(WELCOME_MSG, true);



			// お金の反映
			_CheckMoneyDisplay();
			

			// 現在と次の馬車の表示
			ushort nowCartID = Storage.ItemStorage.GetInstance().cart;
			// A next cart ID of 0 means there is no further upgrade. Every display and button path
			// below treats 0 as the top level.
			ushort nextCartID = ZenbeZo.ZenbeZoManager.GetNextCartID(nowCartID);
			// The current cart is drawn with prevCartID 0, so it never shows up arrows. The next
			// cart is compared against the current one to mark which values go up.
			_CheckCartDisplay("Now Cart", nowCartID, 0);
			_CheckCartDisplay("Next Cart", nextCartID, nowCartID);


			// 素材情報及び素材交換券の表示
			_CheckMatDisplay(nextCartID);
			
			base.Start();
		}
		
		
		/// <summary>
		/// 更新
		/// </summary>
		public override void Update()
		{
			// After the base update, nothing more happens in any mode, so the mode check below has
			// no effect yet.
			base.Update();


			// 通常時以外は更新しない
			if(!IsMainMode())
			{
				return;
			}


		}
		
		/// <summary>
		/// 更新の後に行われる処理
		/// </summary>
		public void OnGUI()
		{
		}
		
		/// <summary>
		/// 削除されるとき
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		
		
		/// <summary>
		/// 入力チェック
		/// </summary>
		protected override void _InputCheck()
		{
			// 通常時以外は更新しない
			if(!IsMainMode())
			{
				// Input is dropped outside the main mode, so base input handling only runs while
				// the scene is active.
				return;
			}


			// 基底
			base._InputCheck();
		}
		
		
		

		/// <summary>
		/// グラフィックスの読み込み
		/// </summary>
		protected override void _LoadGraphics()
		{
			// RepairShopParts is loaded here, and _UseMatTicket later asks the same atlas for the
			// ticket button sprites by name.
			Lib.TextureResource.LoadAtlas("Alert/Textures/AlertPopUpParts");
			Lib.TextureResource.LoadAtlas("Common/Textures/PrizeIconList");
			Lib.TextureResource.LoadAtlas("Common/Textures/TalkWindow");
			Lib.TextureResource.LoadAtlas("Menu/ShopCommon/Textures/ShopBG");
			Lib.TextureResource.LoadAtlas("Menu/ShopCommon/Textures/ShopParts");
			Lib.TextureResource.LoadAtlas("Menu/RepairShop/Textures/RepairShopParts");
		}

		/// <summary>
		/// グラフィックのデリート
		/// </summary>
		protected override void _UnloadGraphics()
		{
			// This clears the texture resource as a whole, not only the atlases loaded in
			// _LoadGraphics.
			Lib.TextureResource.Clear();
		}


		
		/// <summary>
		/// サウンドのロード
		/// </summary>
		protected override void _LoadSound()
		{
			// These keys are the names that PlaySE uses elsewhere in this scene. _UnloadSound must
			// unregister the same set.
			Lib.Audio.GetClass().RegistSE(-1, "DecideSE",				"Sound/SE/DecideSE");
			Lib.Audio.GetClass().RegistSE(-1, "CancelSE",				"Sound/SE/CancelSE");
			Lib.Audio.GetClass().RegistSE(-1, "OpenSE",					"Sound/SE/OpenSE");
			Lib.Audio.GetClass().RegistSE(-1, "CloseSE",				"Sound/SE/CloseSE");
			Lib.Audio.GetClass().RegistSE(-1, "TabSE",					"Sound/SE/TabSE");
			Lib.Audio.GetClass().RegistSE(-1, "LevelUpSE",		    	"Sound/SE/LevelUpSE");
		}

		/// <summary>
		/// サウンドのアンロード
		/// </summary>
		protected override void _UnloadSound()
		{
			// These are the same six keys registered in _LoadSound.
			Lib.Audio.GetClass().UnregistSE("DecideSE");
			Lib.Audio.GetClass().UnregistSE("CancelSE");
			Lib.Audio.GetClass().UnregistSE("OpenSE");
			Lib.Audio.GetClass().UnregistSE("CloseSE");
			Lib.Audio.GetClass().UnregistSE("TabSE");
			Lib.Audio.GetClass().UnregistSE("LevelUpSE");
		}



		/// <summary>
		/// シーン終了の要求
		/// </summary>
		protected override void _GoNextScene(string nextSceneName)
		{
			// This only forwards to the base class. Every transition out of this scene goes
			// through here.
			base._GoNextScene(nextSceneName);
		}



		
		/// <summary>
		/// お金のストレージをもとにお金の表記を更新
		/// </summary>
		protected void _CheckMoneyDisplay()
		{
			// This reads the stored money directly, so call it again after any purchase to keep
			// the label current.
			UI.Label moneyLabel = gameObject.transform.FindChild("Money").FindChild("Value").GetComponent<UI.Label>();
			moneyLabel.text = Storage.ItemStorage.GetInstance().GetMoney().ToString();
		}


		/// <summary>
		/// 馬車の状態を表示
		/// </summary>
		protected void _CheckCartDisplay(string windowName, ushort cartID, ushort prevCartID)
		{
			// Draws one cart window (Now Cart or Next Cart) from a cart ID. It first collects the
			// item and status labels and arrows by name, then fills in the values. When prevCartID
			// is not 0, it colours each value green and shows its arrow if the value beats the
			// previous cart's. A cartID of 0 blanks the window.
			UI.Label nameLabel = gameObject.transform.FindChild(windowName).FindChild("Name").GetComponent<UI.Label>();
			Lib.SpriteRend levelUpMaxSpr = gameObject.transform.FindChild(windowName).FindChild("LevelUp").GetComponent<Lib.SpriteRend>();
			
			// アイテムの表記
			string[] parent_names = { "Food", "Potion", "Doping", "Loupe", "Smoke", "BearTrap", "Hole", "TrumpetShell", "SulfurBall" };
			// Entries in these lists line up by index with parent_names, so index 0 is Food and
			// index 8 is SulfurBall.
			List<UI.Label> valueLabelArr = new List<UI.Label>();
			List<Lib.SpriteRend> upArrowArr = new List<Lib.SpriteRend>();
			for(int i = 0; i < parent_names.Length; i++)
			{
				UI.Label vLabel = gameObject.transform.FindChild(windowName).FindChild("Item").FindChild(parent_names[i]).FindChild("Num").GetComponent<UI.Label>();
				valueLabelArr.Add(vLabel);
				
				Lib.SpriteRend upArrow = gameObject.transform.FindChild(windowName).FindChild("Item").FindChild(parent_names[i]).FindChild("Up").GetComponent<Lib.SpriteRend>();
				upArrowArr.Add(upArrow);
			}
			
			// ステータスの表記
			string[] status_names = { "HP", "ATK", "HIT", "EVA" };
			// These lists line up with status_names: HP, ATK, HIT, EVA.
			List<UI.Label> valueLabelSArr = new List<UI.Label>();
			List<Lib.SpriteRend> upArrowSArr = new List<Lib.SpriteRend>();
			for(int i = 0; i < status_names.Length; i++)
			{
				UI.Label vLabel = gameObject.transform.FindChild(windowName).FindChild("Status").FindChild(status_names[i]).FindChild("Num").GetComponent<UI.Label>();
				valueLabelSArr.Add(vLabel);
				
				Lib.SpriteRend upArrow = gameObject.transform.FindChild(windowName).FindChild("Status").FindChild(status_names[i]).FindChild("Up").GetComponent<Lib.SpriteRend>();
				upArrowSArr.Add(upArrow);
			}
			
			
			// 表示
			if(cartID != 0)
			{
				// The data is looked up only for a nonzero ID. The else branch below handles 0 by
				// blanking every field.
				ZenbeZo.stCartData nextcartData = ZenbeZo.ZenbeZoManager.GetCartData(cartID);

				nameLabel.text = nextcartData.name;

				// 「LevelUp」を表示するか
				if(windowName == "Now Cart")
				{
					// The LevelUp marker is hidden in the Now Cart window and shown in the Next
					// Cart window. Any other window name leaves it unchanged.
					levelUpMaxSpr.visible = false;
				}
				else if(windowName == "Next Cart")
				{
					levelUpMaxSpr.visible = true;
				}

				// アイテム値の更新
				valueLabelArr[0].text = nextcartData.maxFood.ToString();
				// Label 0 shows maxFood. Label i for i from 1 to 8 shows itemMax[i+1]; for
				// example, the Potion label (1) reads itemMax[2]. itemMax[0] and itemMax[1] are
				// not read here.
				valueLabelArr[1].text = nextcartData.itemMax[2].ToString();
				valueLabelArr[2].text = nextcartData.itemMax[3].ToString();
				valueLabelArr[3].text = nextcartData.itemMax[4].ToString();
				valueLabelArr[4].text = nextcartData.itemMax[5].ToString();
				valueLabelArr[5].text = nextcartData.itemMax[6].ToString();
				valueLabelArr[6].text = nextcartData.itemMax[7].ToString();
				valueLabelArr[7].text = nextcartData.itemMax[8].ToString();
				valueLabelArr[8].text = nextcartData.itemMax[9].ToString();

				// ステータス値の更新
				valueLabelSArr[0].text = "+" + nextcartData.plusHP.ToString();
				// Status values are bonuses and always get a "+" prefix, so a plusHP of 10 shows
				// as "+10".
				valueLabelSArr[1].text = "+" + nextcartData.plusAtk.ToString();
				valueLabelSArr[2].text = "+" + nextcartData.plusHit.ToString();
				valueLabelSArr[3].text = "+" + nextcartData.plusEva.ToString();

				// Each value is compared with a strict greater-than. For example, a next maxFood
				// of 20 against a current 15 turns green with an arrow, while an equal or lower
				// value is white with the arrow hidden.
				if(prevCartID != 0)
				{
					ZenbeZo.stCartData currentData = ZenbeZo.ZenbeZoManager.GetCartData(prevCartID);

					if(nextcartData.maxFood > currentData.maxFood)
					{
						valueLabelArr[0].color = Color.green;
						upArrowArr[0].visible = true;
					}
					else
					{
						valueLabelArr[0].color = Color.white;
						upArrowArr[0].visible = false;
					}

					if(nextcartData.itemMax[2] > currentData.itemMax[2])
					{
						valueLabelArr[1].color = Color.green;
						upArrowArr[1].visible = true;
					}
					else
					{
						valueLabelArr[1].color = Color.white;
						upArrowArr[1].visible = false;
					}

					if(nextcartData.itemMax[3] > currentData.itemMax[3])
					{
						valueLabelArr[2].color = Color.green;
						upArrowArr[2].visible = true;
					}
					else
					{
						valueLabelArr[2].color = Color.white;
						upArrowArr[2].visible = false;
					}

					if(nextcartData.itemMax[4] > currentData.itemMax[4])
					{
						valueLabelArr[3].color = Color.green;
						upArrowArr[3].visible = true;
					}
					else
					{
						valueLabelArr[3].color = Color.white;
						upArrowArr[3].visible = false;
					}

					if(nextcartData.itemMax[5] > currentData.itemMax[5])
					{
						valueLabelArr[4].color = Color.green;
						upArrowArr[4].visible = true;
					}
					else
					{
						valueLabelArr[4].color = Color.white;
						upArrowArr[4].visible = false;
					}

					if(nextcartData.itemMax[6] > currentData.itemMax[6])
					{
						valueLabelArr[5].color = Color.green;
						upArrowArr[5].visible = true;
					}
					else
					{
						valueLabelArr[5].color = Color.white;
						upArrowArr[5].visible = false;
					}

					if(nextcartData.itemMax[7] > currentData.itemMax[7])
					{
						valueLabelArr[6].color = Color.green;
						upArrowArr[6].visible = true;
					}
					else
					{
						valueLabelArr[6].color = Color.white;
						upArrowArr[6].visible = false;
					}

					if(nextcartData.itemMax[8] > currentData.itemMax[8])
					{
						valueLabelArr[7].color = Color.green;
						upArrowArr[7].visible = true;
					}
					else
					{
						valueLabelArr[7].color = Color.white;
						upArrowArr[7].visible = false;
					}

					if(nextcartData.itemMax[9] > currentData.itemMax[9])
					{
						valueLabelArr[8].color = Color.green;
						upArrowArr[8].visible = true;
					}
					else
					{
						valueLabelArr[8].color = Color.white;
						upArrowArr[8].visible = false;
					}

					// ステータス
					if(nextcartData.plusHP > currentData.plusHP)
					{
						valueLabelSArr[0].color = Color.green;
						upArrowSArr[0].visible = true;
					}
					else
					{
						valueLabelSArr[0].color = Color.white;
						upArrowSArr[0].visible = false;
					}

					if(nextcartData.plusAtk > currentData.plusAtk)
					{
						valueLabelSArr[1].color = Color.green;
						upArrowSArr[1].visible = true;
					}
					else
					{
						valueLabelSArr[1].color = Color.white;
						upArrowSArr[1].visible = false;
					}

					if(nextcartData.plusHit > currentData.plusHit)
					{
						valueLabelSArr[2].color = Color.green;
						upArrowSArr[2].visible = true;
					}
					else
					{
						valueLabelSArr[2].color = Color.white;
						upArrowSArr[2].visible = false;
					}

					if(nextcartData.plusEva > currentData.plusEva)
					{
						valueLabelSArr[3].color = Color.green;
						upArrowSArr[3].visible = true;
					}
					else
					{
						valueLabelSArr[3].color = Color.white;
						upArrowSArr[3].visible = false;
					}
				}
				else
				{
					// With no previous cart to compare, only the arrows are hidden. The label
					// colours keep whatever they were last set to.
					for(int i = 0; i < parent_names.Length; i++)
					{
						Lib.SpriteRend upArrow = upArrowArr[i];
						upArrow.visible = false;
					}
					for(int i = 0; i < status_names.Length; i++)
					{
						Lib.SpriteRend upArrow = upArrowSArr[i];
						upArrow.visible = false;
					}

				}
			}
			else
			{
				// For cartID 0, the name, LevelUp marker, every value and every arrow are cleared.
				nameLabel.text = string.Empty;
				levelUpMaxSpr.visible = false;

				for(int i = 0; i < parent_names.Length; i++)
				{
					UI.Label vLabel = valueLabelArr[i];
					vLabel.text = string.Empty;

					Lib.SpriteRend upArrow = upArrowArr[i];
					upArrow.visible = false;
				}
				for(int i = 0; i < status_names.Length; i++)
				{
					UI.Label vLabel = valueLabelSArr[i];
					vLabel.text = string.Empty;

					Lib.SpriteRend upArrow = upArrowSArr[i];
					upArrow.visible = false;
				}
			}
		}
		
		
		/// <summary>
		/// 素材状況の表示
		/// </summary>
		protected void _CheckMatDisplay(ushort cartID)
		{
			// Both shortage flags are cleared first, so after this call they describe only the
			// cart passed in.
			ResFlag(FLAG_DONT_ENOUGH_MATERIAL);
			ResFlag(FLAG_DONT_ENOUGH_MONEY);

			// 素材交換券
			UI.Label exchangeLabel = gameObject.transform.FindChild("Mat Window").FindChild("Exchange Num").GetComponent<UI.Label>();
			// The ticket count is redrawn on every call, including when cartID is 0.
			exchangeLabel.text = "残 " + Storage.ItemStorage.GetInstance().GetMatTicket().ToString() + "枚";

			if(cartID != 0)
			{	
				// The material and price checks below run only when there is a next cart.
				ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData(cartID);
				
				// 必要素材
				for(int i = 0; i < MATERIAL_MAX; i++)
				{
					string obj_name = "List" + i.ToString();
					Lib.SpriteRend iconSpr = gameObject.transform.FindChild("Mat Window").FindChild("Item").FindChild(obj_name).FindChild("Icon").GetComponent<Lib.SpriteRend>();
					UI.Label nameLabel = gameObject.transform.FindChild("Mat Window").FindChild("Item").FindChild(obj_name).FindChild("Name").GetComponent<UI.Label>();
					UI.Label reqLabel = gameObject.transform.FindChild("Mat Window").FindChild("Item").FindChild(obj_name).FindChild("Require").GetComponent<UI.Label>();

					iconSpr.visible = true;
					// cartData.material and cartData.matNum are read by the same slot index i.
					ZenbeZo.eMaterial material = cartData.material[i];

					if(material != ZenbeZo.eMaterial.None)
					{
						// The material enum value is cast to int and used as the index for the
						// material data lookup.
						ZenbeZo.stMaterialData matData = ZenbeZo.ZenbeZoManager.GetMaterialDataFromIdx((int)material);
						
						// アイコン
						iconSpr.LoadMultiple(
							Storage.ItemStorage.GetItemFileName(matData.zenbeZo), 
							Storage.ItemStorage.GetItemSpriteName(matData.zenbeZo));

						// 名前
						nameLabel.text = matData.name;	
						
						
						// 必要数 / 所有数
						int num = cartData.matNum[i];
						// The owned count is looked up by the material's zenbeZo ID, the same ID
						// used for the icon.
						int ownNum = Storage.ItemStorage.GetInstance().GetStackItemNum(matData.zenbeZo);

						reqLabel.text = "必要数 " + num.ToString() + "　(現在 " + ownNum.ToString() + ")";
						
						
						// 素材不足チェック
						if(num > ownNum)
						{
							// The shortage test is strictly greater-than. Needing 5 while owning 3
							// turns the label red and sets the flag; needing 5 while owning 5
							// passes. One short slot is enough to block repair.
							reqLabel.color = Color.red;
							SetFlag(FLAG_DONT_ENOUGH_MATERIAL);
						}
						else
						{
							reqLabel.color = Color.black;
						}
					}
					else
					{
						// An empty slot (None) hides its icon and blanks its text, and it never
						// sets the shortage flag.
						iconSpr.visible = false;
						nameLabel.text = string.Empty;
						reqLabel.text = string.Empty;
					}
				}
				// 修理代
				UI.Label priceLabel = gameObject.transform.FindChild("Mat Window").FindChild("Price").FindChild("Value").GetComponent<UI.Label>();
				priceLabel.text = cartData.price.ToString();
				
				// お金不足チェック
				if(cartData.price > Storage.ItemStorage.GetInstance().GetMoney())
				{
					// As with materials, the price must be strictly greater than the money to
					// count as short, so exact money is enough.
					priceLabel.color = Color.red;
					SetFlag(FLAG_DONT_ENOUGH_MONEY);
				}
				else
				{
					priceLabel.color = Color.black;
				}
			}
			else
			{
				// 必要素材 / 所有数
				for(int i = 0; i < MATERIAL_MAX; i++)
				{
					// With no next cart, every slot and the price are blanked. Both flags stay
					// cleared, so Repair must test for nextCartID 0 before it reads them.
					string obj_name = "List" + i.ToString();
					Lib.SpriteRend iconSpr = gameObject.transform.FindChild("Mat Window").FindChild("Item").FindChild(obj_name).FindChild("Icon").GetComponent<Lib.SpriteRend>();
					UI.Label nameLabel = gameObject.transform.FindChild("Mat Window").FindChild("Item").FindChild(obj_name).FindChild("Name").GetComponent<UI.Label>();
					UI.Label reqLabel = gameObject.transform.FindChild("Mat Window").FindChild("Item").FindChild(obj_name).FindChild("Require").GetComponent<UI.Label>();

					iconSpr.visible = false;
					nameLabel.text = string.Empty;
					reqLabel.text = string.Empty;
				}

				// 修理代
				UI.Label priceLabel = gameObject.transform.FindChild("Mat Window").FindChild("Price").FindChild("Value").GetComponent<UI.Label>();
				priceLabel.text = string.Empty;
			}
		}





		/// <summary>
		/// 素材交換券状態を解除
		/// </summary>
		protected void _ReleaseMatTicketMode(bool isTalkChange)
		{
			// When ticket mode is on, this calls _UseMatTicket while the flag is still set. That
			// sends _UseMatTicket into its off branch. The next cart ID is computed again from
			// storage because the off branch does not use it.
			if(ChkFlag(FLAG_USE_MAT_TICKET))
			{
				ushort nowID = Storage.ItemStorage.GetInstance().cart;
				ushort nextID = ZenbeZo.ZenbeZoManager.GetNextCartID(nowID);

				// ONから切替てOFFにする
				_UseMatTicket(nextID, isTalkChange);
			}
		}

		/// <summary>
		/// 素材交換券使用
		/// </summary>
		protected void _UseMatTicket(ushort cartID, bool isTalkChange)
		{
			// Works as a toggle: it turns ticket mode on only when the mode is off and cartID is
			// nonzero. Any other call, including an off-mode call with cartID 0, runs the off
			// branch and resets the buttons to normal.
			if(!ChkFlag(FLAG_USE_MAT_TICKET) && cartID != 0)
			{
				// Only List0 to List(n-1) become touchable, where n is the number of non-None
				// materials counted across all slots.
				int use_type_num = _GetMatTypeNum(cartID);

				// 素材リストのボタンをタッチ可能にする
				for(int i = 0; i < use_type_num; i++)
				{
					// 素材交換
					string obj_name = "List" + i.ToString();
					UI.Button exchange_list = gameObject.transform.FindChild("Mat Window").FindChild("Item").FindChild(obj_name).FindChild("Button").GetComponent<UI.Button>();
					exchange_list.touchable = true;
				}


				// ボタンの差し替え
				UI.Button item_exchange = gameObject.transform.FindChild("Mat Window").FindChild("Exchange Button").GetComponent<UI.Button>();

				// While ticket mode is on, the Exchange button shows cancel sprites, so pressing
				// it again leaves the mode through the toggle above.
				Sprite defS = Lib.TextureResource.LoadAtlas("Menu/RepairShop/Textures/RepairShopParts", "RepairShopParts_DefCancelTicket");
				Sprite pushS = Lib.TextureResource.LoadAtlas("Menu/RepairShop/Textures/RepairShopParts", "RepairShopParts_PushedCancelTicket");

				item_exchange.defaultSprite = defS;
				item_exchange.pushedSprite = pushS;

				if(isTalkChange)
				{
					// セリフの変更
					Msg.MsgWindow msgWin = gameObject.transform.GetComponent<Msg.MsgWindow>();
					msgWin.AddMsg(EXCHANGE_MSG, true);
				}
				

				// The flag is set last, after the buttons and sprites have been switched.
				SetFlag(FLAG_USE_MAT_TICKET);			
			}
			else
			{
				// 素材交換
				for(int i = 0; i < MATERIAL_MAX; i++)
				{
					// Turning the mode off disables all MATERIAL_MAX list buttons, not only the
					// ones that were enabled.
					string obj_name = "List" + i.ToString();
					UI.Button exchange_list = gameObject.transform.FindChild("Mat Window").FindChild("Item").FindChild(obj_name).FindChild("Button").GetComponent<UI.Button>();
					exchange_list.touchable = false;
				}

				// ボタンの差し替え
				UI.Button item_exchange = gameObject.transform.FindChild("Mat Window").FindChild("Exchange Button").GetComponent<UI.Button>();

				Sprite defS = Lib.TextureResource.LoadAtlas("Menu/RepairShop/Textures/RepairShopParts", "RepairShopParts_DefUseTicket");
				Sprite pushS = Lib.TextureResource.LoadAtlas("Menu/RepairShop/Textures/RepairShopParts", "RepairShopParts_PushedUseTicket");

				item_exchange.defaultSprite = defS;
				item_exchange.pushedSprite = pushS;

				if(isTalkChange)
				{
					// 初期セリフを喋らせておく
					Msg.MsgWindow msgWin = gameObject.transform.GetComponent<Msg.MsgWindow>();
					// With isTalkChange set, leaving the mode puts the welcome line back in place
					// of the exchange prompt.
					msgWin.AddMsg(WELCOME_MSG, true);
				}

				// ワークフラグを戻しておく
				ResFlag(FLAG_USE_MAT_TICKET);
			}
		}


		/// <summary>
		/// 修理に必要な素材の種類数を取得
		/// </summary>
		protected int _GetMatTypeNum(ushort cartID)
		{
			// Returns how many of the cart's MATERIAL_MAX slots are not None, or 0 when there is
			// no next cart. Exchange uses a 0 result to refuse.
			if(cartID == 0)
			{
				return 0;
			}

			int type_num = 0;
			ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData(cartID);

			for(int i = 0; i < MATERIAL_MAX; i++)
			{
				if(cartData.material[i] != ZenbeZo.eMaterial.None)
				{
					type_num += 1;
				}
			}

			return type_num;
		}

		/// <summary>
		/// 修理に必要な素材を取得
		/// </summary>
		protected ZenbeZo.eMaterial _GetMaterial(ushort cartID, int idx)
		{
			// Returns None both for cart 0 and for an index outside 0..MATERIAL_MAX-1, so callers
			// can pass a button index without checking it first.
			if(cartID == 0)
			{
				return ZenbeZo.eMaterial.None;
			}

			// 除外
			if(idx < 0 || idx >= MATERIAL_MAX)
			{
				return ZenbeZo.eMaterial.None;
			}

			ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData(cartID);
			return cartData.material[idx];
		}

		/// <summary>
		/// 修理に必要な素材の量を取得
		/// </summary>
		protected int _GetMaterialNum(ushort cartID, int idx)
		{
			// Returns 0 both for cart 0 and for an out-of-range index, the same guards as
			// _GetMaterial.
			if(cartID == 0)
			{
				return 0;
			}

			// 除外
			if(idx < 0 || idx >= MATERIAL_MAX)
			{
				return 0;
			}

			ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData(cartID);
			return cartData.matNum[idx];
		}





		/// <summary>
		/// ボタンコールバック
		/// </summary>
		private void _ButtonCallback(int id)
		{		
			// インスタンス化完了後でないと通らないようにしておく
			if(!IsMainMode())
			{
				return;
			}


			// Any id that matches no case below is ignored.
			eButton buttonID = (eButton)id;
			switch(buttonID)
			{
			case eButton.Return:
			{
				Msg.MsgWindow msgWin = gameObject.transform.GetComponent< Msg.MsgWindow >();
				// The goodbye line is queued first. Ticket mode is then released with isTalkChange
				// false, so the welcome line does not replace the goodbye before the scene
				// changes.
				msgWin.AddMsg(GOODBYE_MSG, true);

				Lib.Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));

				_ReleaseMatTicketMode(false);

				// 戻る
				_GoNextScene("WorldMap");
			}
			break;

			case eButton.Move:
			{
				// After ticket mode is released, the shop popup opens. Leaving through it goes
				// through _ShopCallback.
				_ReleaseMatTicketMode(true);

				// 最初から最後までずっとポップアップを開いた状態にしておく
				m_Shop.Generate(false);
			}
			break;
			
			case eButton.Hint:
			{
				// The hint comes from the next cart's data. At the top level, the max-level line
				// is shown instead.
				_ReleaseMatTicketMode(false);

				// よもやまコール
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));

				ushort nowCartID = Storage.ItemStorage.GetInstance().cart;
				ushort nextCartID = ZenbeZo.ZenbeZoManager.GetNextCartID(nowCartID);

				if(nextCartID != 0)
				{
					ZenbeZo.stCartData nextcartData = ZenbeZo.ZenbeZoManager.GetCartData(nextCartID);

					Msg.MsgWindow msgWin = gameObject.transform.GetComponent< Msg.MsgWindow >();
					msgWin.AddMsg(nextcartData.hint, true);
				}
				else
				{
					// 最大レベルの為、どうしようもない
					Msg.MsgWindow msgWin = gameObject.transform.GetComponent< Msg.MsgWindow >();
					msgWin.AddMsg(MAX_LV_MSG, true);
				}
				
			}
			break;
			
			case eButton.Repair:
			{
				// The checks run in a fixed order: top level, then materials, then money. The
				// flags come from the last _CheckMatDisplay, so they are only correct if that call
				// ran after the last change to storage.
				_ReleaseMatTicketMode(true);

				ushort nowCartID = Storage.ItemStorage.GetInstance().cart;
				ushort nextCartID = ZenbeZo.ZenbeZoManager.GetNextCartID(nowCartID);
				

				// This test must come first, because at the top level both shortage flags are
				// cleared and would not block repair.
				if(nextCartID == 0)
				{
					// 改修出来る限度
					m_Alert.Generate(
						Alert.AlertPopUp.eType.OK, 
						"\n\nこれ以上改造できないようです。", null);
				}
				else if(ChkFlag(FLAG_DONT_ENOUGH_MATERIAL))
				{
					// 素材が足りない
					m_Alert.Generate(
						Alert.AlertPopUp.eType.OK, 
						"\n\n素材が足りていないようです。", null);
				}
				else if(ChkFlag(FLAG_DONT_ENOUGH_MONEY))
				{
					// 改修費が足りない
					m_Alert.Generate(
						Alert.AlertPopUp.eType.OK, 
						"\n\n改修費が足りないようです。", null);					
				}
				else
				{
					// 素材を渡して改修する
					m_Alert.Generate(
						Alert.AlertPopUp.eType.YesNo, 
						"\n素材と改修費を渡し\n荷馬車の改造を行います。\nよろしいですか？", _BuyCallback);
				}

				
			}
			break;

			case eButton.Exchange:
			{
				// Exchange does not release ticket mode first. When the mode is already on and
				// tickets remain, _UseMatTicket below turns it off, so this button toggles the
				// mode.
				ushort nowCartID = Storage.ItemStorage.GetInstance().cart;
				ushort nextCartID = ZenbeZo.ZenbeZoManager.GetNextCartID(nowCartID);

				// 交換出来る素材の種類数を取得
				int type_num = _GetMatTypeNum(nextCartID);
				// A count of 0 covers both the top level and a next cart with no materials.
				if(type_num == 0)
				{
					// 最大LVでそもそも修理できない
					m_Alert.Generate(
						Alert.AlertPopUp.eType.OK, 
						"\n交換できる素材が\nないようです。", null);
				}
				else if(Storage.ItemStorage.GetInstance().GetMatTicket() == 0)
				{
					// 素材交換券が無い

					// 課金アラートを出すか
					m_Alert.Generate(
						Alert.AlertPopUp.eType.YesNo, 
						"\n素材交換券を持っていません。\n有料で購入する事が出来ますが\n購入画面へ遷移しますか？", _KakinJumpCallback);
				}
				else
				{
					// 再生
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));

					
					// 素材リストを表示させる
					_UseMatTicket(nextCartID, true);
				}
			}
			break;

			// All four list buttons share one path. The slot index is taken from the id; for
			// example, List3 (103) gives idx 3.
			case eButton.List0:
			case eButton.List1:
			case eButton.List2:
			case eButton.List3:
			{
				// 素材交換

				int idx = (id - (int)eButton.List0);

				ushort nowCartID = Storage.ItemStorage.GetInstance().cart;
				ushort nextCartID = ZenbeZo.ZenbeZoManager.GetNextCartID(nowCartID);

				// 交換素材種別
				ZenbeZo.eMaterial material = _GetMaterial(nextCartID, idx);
				// The material enum is turned into an item ID so that its name can be shown in the
				// confirmation.
				ushort matGuID = ZenbeZo.ZenbeZoManager.GetMaterialID(material);
				int matNum = _GetMaterialNum(nextCartID, idx);


				// The prompt names the material and the full required amount, which is the amount
				// the exchange grants for one ticket.
				string s = "\n素材交換券と\n" + ZenbeZo.ZenbeZoManager.GetName(matGuID) + "　" + matNum.ToString() + "個を\n交換しますか？";

				// 再確認
				m_Alert.Generate(
					Alert.AlertPopUp.eType.YesNo, 
					s, _ExchangeCallback, idx);
			}
			break;
			}
		}



		/// <summary>
		/// 課金ジャンプ確認時のコールバック
		/// </summary>
		private void _KakinJumpCallback(bool isYesNo, int value)
		{
			// Only Yes moves on to the paid shop scene. No just closes the alert.
			if(isYesNo)
			{
				// 課金ショップへ遷移する
				_GoNextScene("RMTShop");
			}
		}



		/// <summary>
		/// 素材交換時のコールバック
		/// </summary>
		private void _ExchangeCallback(bool isYesNo, int value)
		{
			// value is the slot index that was passed to m_Alert.Generate by the list button. The
			// material and amount are looked up again here from the current next cart.
			if(isYesNo)
			{
				ushort nowCartID = Storage.ItemStorage.GetInstance().cart;
				ushort nextCartID = ZenbeZo.ZenbeZoManager.GetNextCartID(nowCartID);

				// 交換素材種別
				ZenbeZo.eMaterial material = _GetMaterial(nextCartID, value);
				ushort matGuID = ZenbeZo.ZenbeZoManager.GetMaterialID(material);

				// 交換数
				int matNum = _GetMaterialNum(nextCartID, value);


				// 値を超えていたら交換失敗
				int ownNum = Storage.ItemStorage.GetInstance().GetStackItemNum(matGuID);
				// The exchange is refused if it would push the stack above 999. For example,
				// owning 995 and getting 5 gives 1000 and is refused, while 994 + 5 = 999 is
				// allowed. Nothing changes on refusal.
				if(ownNum + matNum > 999)
				{
					m_Alert.Generate(
						Alert.AlertPopUp.eType.OK, 
						"\n素材が持ちきれないため\n交換できませんでした。", null);
				}
				else
				{
					// 交換券減らす
					Storage.ItemStorage.GetInstance().AddMatTicket(-1);
					
					// 素材追加
					Storage.ItemStorage.GetInstance().AddStackItem(matGuID, matNum);
					
					
					// 素材情報更新
					_CheckMatDisplay(nextCartID);
					// The panel is redrawn first so that the ticket count and shortage flags
					// reflect the new stock, and then ticket mode is turned off.
					_ReleaseMatTicketMode(false);
					
					
					// アナライズ
					Analyze.PlayerAnalyze.GetClass().PostStart();
					// The analytics event is sent between PostStart and PostEnd.
					Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.MatTicket, 0, "Cart");
					Analyze.PlayerAnalyze.GetClass().PostEnd();
					
					
					// おしらせ
					m_Alert.Generate(
						Alert.AlertPopUp.eType.OK, 
						"\n交換券と素材を\n引き換えました！", null);
				}
			}
		}




		/// <summary>
		/// 改修時のコールバック
		/// </summary>
		private void _BuyCallback(bool yesNo, int value)
		{
			// はい
			if(yesNo)
			{
				// The IDs are read before CartLvUp, so after the upgrade the old next cart is
				// drawn as Now Cart and the one after it as Next Cart.
				ushort nowCartID = Storage.ItemStorage.GetInstance().cart;
				ushort nextCartID = ZenbeZo.ZenbeZoManager.GetNextCartID(nowCartID);

				ushort next_next_CartID = ZenbeZo.ZenbeZoManager.GetNextCartID(nextCartID);	// 次の次の馬車

				// Both names are taken before the upgrade and used in the result popup, formatted
				// as old → new.
				string nowCartName = ZenbeZo.ZenbeZoManager.GetName(nowCartID);
				string nextCartName = ZenbeZo.ZenbeZoManager.GetName(nextCartID);

				// 所持金を減らして馬車Lv上げ
				Storage.ItemStorage.GetInstance().CartLvUp();


				// おしらせ
				_CheckMoneyDisplay();
				// The new current cart is drawn without comparison, and the new next cart is
				// compared against it.
				_CheckCartDisplay("Now Cart", nextCartID, 0);
				_CheckCartDisplay("Next Cart", next_next_CartID, nextCartID);
				// Redrawing the material panel for the new next cart also resets the shortage
				// flags for the next Repair press.
				_CheckMatDisplay(next_next_CartID);


				string popUpMsg = "\n荷馬車が強化されました！\n" + nowCartName + "　→　" + nextCartName;
				m_Alert.Generate(
					Alert.AlertPopUp.eType.OK, 
					popUpMsg, null);


				// セリフ
				Msg.MsgWindow msgWin = gameObject.transform.GetComponent< Msg.MsgWindow >();
				// The thanks line and the level-up sound follow the result popup.
				msgWin.AddMsg(THANKS_MSG, true);


				// 再生
				Lib.Audio.GetClass().PlaySE("LevelUpSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
			}
		}



		/// <summary>
		/// ショップの購入コールバック
		/// </summary>
		private void _ShopCallback(string inStr)
		{
			// inStr is used directly as the name of the next scene, after the goodbye line is
			// queued.
			Msg.MsgWindow msgWin = gameObject.transform.GetComponent< Msg.MsgWindow >();
			msgWin.AddMsg(GOODBYE_MSG, true);

			// 次遷移
			_GoNextScene(inStr);
		}
	}
}
