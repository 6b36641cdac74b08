/*
 * Runs a shop scene that sells seven fixed materials in exchange for the money kept in the item
 * storage. Start sends the Return button and the seven row buttons to _ButtonCallback, sets up the
 * owner's four-line message window with a welcome text, and draws the money and each row. An item
 * press works out the largest quantity allowed by both money and the 999-per-item limit, then
 * opens a Buy alert that reports back to _BuyCallback. That callback checks again with the chosen
 * quantity, takes the money, adds the items and redraws. m_Target carries the chosen material from
 * the press to the buy callback.
 */
using UnityEngine;

namespace Pet
{
	//--------------------------------------------------------
	// ペット食料屋シーンクラス.
	//--------------------------------------------------------
	public class GroceryScene : Scene.SceneBase
	{
		//----------------------------------------------------+
		// Constant											   |
		//----------------------------------------------------+
		private const float MSG_SPEED = 0.5f;
		private const int MSG_WIDTH = 440;
		private const int FONT_SIZE = 28;
		/// <summary>
		/// The row loops read this many entries from keyList and listMat, so it must equal the size
		/// of both arrays and the number of item entries in eButton.
		/// </summary>
		private const int DEAL_ITEM_NUM = 7;
		private const string WELCOME_MSG = "おいでやす。まかせ亭を\nいつも御贔屓にしてくれて\nほんまおおきに！料理に役立つ\n調味料など色々と見とくれやす。";
		private const string GOODBYE_MSG = "まいど、御贔屓に。";
		private const string THANKS_MSG = "お客さん。ほんま、ありがとな。";
		
		//----------------------------------------------------+
		// Enums											   |
		//----------------------------------------------------+
		// ボタン種別.
		private enum eButton
		{
			/// <summary>
			/// Return takes id 0, so the item buttons use ids 1 to 7, and the callback subtracts 1
			/// to reach the keyword index: Food gives 0 and Pepper gives 6.
			/// </summary>
			Return = 0,
			Food,
			Sugar,
			Salt,
			Vinegar,
			SoySauce,
			Miso,
			Pepper,
		}

		/// <summary>
		/// _GetBuyableCheck tests money before bag space, so an item that fails both reports
		/// MoneyOut.
		/// </summary>
		private enum eCheckResult
		{
			OK = 0,
			MoneyOut,
			BagOut,
		}
		
		
		//----------------------------------------------------+
		// Variables									       |
		//----------------------------------------------------+
		private Alert.AlertPopUp m_Alert;

		/// <summary>
		/// Holds the material whose Buy alert is open; _BuyCallback reads it and then always resets
		/// it to None.
		/// </summary>
		private ZenbeZo.eMaterial m_Target = ZenbeZo.eMaterial.None;
		

		//----------------------------------------------------+
		// Functions									       |
		//----------------------------------------------------+
		//--------------------------------------------------------
		// 初期化
		//--------------------------------------------------------
		public override void Start()
		{
			// ポップアップコンポーネントを取得しておく.
			m_Alert = GetComponent<Alert.AlertPopUp>();

			m_Target = ZenbeZo.eMaterial.None;

			// ボタンのイベントを登録.
			UI.Button returnBtn = gameObject.transform.Find("Return Button").GetComponent<UI.Button>();
			returnBtn.pushedCallback = _ButtonCallback;
			// Each row object is named after its keyword and has a child "Button"; every row
			// button calls the same callback and is told apart by its id.
			for(int i = 0;i < DEAL_ITEM_NUM;i++)
			{
				string keyWord = _GetKeyword(i);
				UI.Button changeListBtn = gameObject.transform.Find(keyWord).Find("Button").GetComponent<UI.Button>();
				changeListBtn.pushedCallback = _ButtonCallback;
			}

			// 文字表示の設定.
			Msg.MsgWindow msgWin = gameObject.transform.GetComponent<Msg.MsgWindow>();
			// The four owner-window labels are registered in order Line0 to Line3, and the message
			// window draws its text into them.
			UI.Label labelTalk0 = gameObject.transform.Find("Owner Window").Find("Line0").GetComponent<UI.Label>();
			msgWin.AddDrawLabel(labelTalk0);
			UI.Label labelTalk1 = gameObject.transform.Find("Owner Window").Find("Line1").GetComponent<UI.Label>();
			msgWin.AddDrawLabel(labelTalk1);
			UI.Label labelTalk2 = gameObject.transform.Find("Owner Window").Find("Line2").GetComponent<UI.Label>();
			msgWin.AddDrawLabel(labelTalk2);
			UI.Label labelTalk3 = gameObject.transform.Find("Owner Window").Find("Line3").GetComponent<UI.Label>();
			msgWin.AddDrawLabel(labelTalk3);
			msgWin.msgSpeed = MSG_SPEED;
			msgWin.msgWidth = MSG_WIDTH;
			msgWin.fontSize = FONT_SIZE;
			msgWin.AddMsg(WELCOME_MSG,true);

			// 各種表示
			_CheckMoneyDisplay();
			// Both displays are drawn before base.Start runs.
			_CheckItemDisplay();

			// スーパーの処理.
			base.Start();
			
		}
		
		//--------------------------------------------------------
		// 更新
		//--------------------------------------------------------
		public override void Update()
		{
			// 基底クラス更新.
			base.Update();

			// メイン以外ならスキップ
			if(IsMainMode() == false)
				return;
		}
		
		//--------------------------------------------------------
		// 描画
		//--------------------------------------------------------
		public void OnGUI()
		{
		}
		
		//--------------------------------------------------------
		// 破棄
		//--------------------------------------------------------
		public override void OnDestroy()
		{
			// 基底クラス破棄.
			base.OnDestroy();
		}
		
		//--------------------------------------------------------
		// 入力チェック
		//--------------------------------------------------------
		protected override void _InputCheck()
		{
			// メイン以外ならスキップ
			if(IsMainMode() == false)
				return;
			
			// 基底クラスの入力チェック.
			base._InputCheck();
		}
		
		//--------------------------------------------------------
		// グラフィック読み込み
		//--------------------------------------------------------
		protected override void _LoadGraphics()
		{
			Lib.TextureResource.LoadAtlas("Alert/Textures/AlertPopUpParts");
			Lib.TextureResource.LoadAtlas("Common/Textures/PrizeIconList");
			Lib.TextureResource.LoadAtlas("Common/Textures/TalkWindow");
			Lib.TextureResource.LoadAtlas("Menu/ShopCommon/Textures/ShopBG");
			Lib.TextureResource.LoadAtlas("Menu/ShopCommon/Textures/ShopParts");
			Lib.TextureResource.LoadAtlas("Menu/PartsShop/Textures/GroceryParts");
		}
		
		//--------------------------------------------------------
		// グラフィック解放
		//--------------------------------------------------------
		protected override void _UnloadGraphics()
		{
			Lib.TextureResource.Clear();
		}
		
		//--------------------------------------------------------
		// サウンド読み込み
		//--------------------------------------------------------
		protected override void _LoadSound()
		{
			// Each sound registered here is removed by name in _UnloadSound, so a new sound must
			// be added to both lists.
			Lib.Audio.GetClass().RegistSE(-1,"DecideSE","Sound/SE/DecideSE");
			Lib.Audio.GetClass().RegistSE(-1,"CancelSE","Sound/SE/CancelSE");
			Lib.Audio.GetClass().RegistSE(-1,"OpenSE","Sound/SE/OpenSE");
			Lib.Audio.GetClass().RegistSE(-1,"CloseSE","Sound/SE/CloseSE");
			Lib.Audio.GetClass().RegistSE(-1,"TabSE","Sound/SE/TabSE");
			Lib.Audio.GetClass().RegistSE(-1,"BuySE","Sound/SE/BuySE");
		}

		
		//--------------------------------------------------------
		// サウンド解放
		//--------------------------------------------------------
		protected override void _UnloadSound()
		{
			Lib.Audio.GetClass().UnregistSE("DecideSE");
			Lib.Audio.GetClass().UnregistSE("CancelSE");
			Lib.Audio.GetClass().UnregistSE("OpenSE");
			Lib.Audio.GetClass().UnregistSE("CloseSE");
			Lib.Audio.GetClass().UnregistSE("TabSE");
			Lib.Audio.GetClass().UnregistSE("BuySE");
		}
		
		//--------------------------------------------------------
		/// <summary>
		/// 次のシーンに遷移.
		/// </summary>
		/// <param name="nextSceneName">Scene name.</param>
		//--------------------------------------------------------
		protected override void _GoNextScene(string nextSceneName = null)
		{
			base._GoNextScene(nextSceneName);
		}
		

		//--------------------------------------------------------
		// 所持金表示
		//--------------------------------------------------------
		protected void _CheckMoneyDisplay()
		{
			UI.Label labelMoney = gameObject.transform.Find("Money").Find("Value").GetComponent<UI.Label>();
			labelMoney.text = Storage.ItemStorage.GetInstance().GetMoney().ToString();
		}

		//--------------------------------------------------------
		// 各種アイテム表示
		//--------------------------------------------------------
		protected void _CheckItemDisplay()
		{
			// Rebuilds every row from current storage and price data; it runs at Start and again
			// after each purchase.
			for(int i = 0;i < DEAL_ITEM_NUM;i++)
			{
				string keyWord = _GetKeyword(i);
				ZenbeZo.eMaterial mat = _GetMaterialFromKeyword(keyWord);
				// Maps the keyword to the material enum, the enum to its id, and the id to the
				// material data that the row shows.
				ZenbeZo.stMaterialData matData = ZenbeZo.ZenbeZoManager.GetMaterialData(ZenbeZo.ZenbeZoManager.GetMaterialID(mat));

				// アイテム画像を表示.
				Lib.SpriteRend rendItemIcon = gameObject.transform.Find(keyWord).Find("Item").Find("Icon").GetComponent<Lib.SpriteRend>();
				string fileName = Storage.ItemStorage.GetItemFileName(matData.zenbeZo);
				string spriteName = Storage.ItemStorage.GetItemSpriteName(matData.zenbeZo);
				rendItemIcon.LoadMultiple(fileName,spriteName,-1);
				
				// 所持数
				int currentVal = Storage.ItemStorage.GetInstance().GetStackItemNum(matData.zenbeZo);
				UI.Label labelNum = gameObject.transform.Find(keyWord).Find("Item").Find("Num").GetComponent<UI.Label>();
				labelNum.text = "所持数 " + currentVal.ToString();
				
				// 名前
				UI.Label labelName = gameObject.transform.Find(keyWord).Find("Item").Find("Name").GetComponent<UI.Label>();
				labelName.text = matData.name;

				// フードなら説明.
				if(keyWord == "Food")
				{
					UI.Label labelExplain = gameObject.transform.Find(keyWord).Find("Item").Find("Explain").GetComponent<UI.Label>();
					labelExplain.text = matData.explain;
				}

				// 値段
				UI.Label labelPrice = gameObject.transform.Find(keyWord).Find("Item").Find("Price").GetComponent<UI.Label>();
				labelPrice.text = matData.price.ToString();
				
				// 買えない場合はボタン切り替え
				eCheckResult result = _GetBuyableCheck(matData.zenbeZo);
				// When even one unit can't be bought, for lack of money or because 999 are already
				// held, both sprites of the button are replaced with an "unable" image. The food
				// row and the seasoning rows use different images.
				if(result != eCheckResult.OK)
				{
					UI.Button btn = gameObject.transform.Find(keyWord).Find("Button").GetComponent<UI.Button>();
					if(keyWord == "Food")
					{
						Sprite spr = Lib.TextureResource.LoadAtlas("Pet/Textures/GroceryParts","GroceryParts_UnableListFood");
						btn.defaultSprite = spr;
						btn.pushedSprite = spr;
					}
					else
					{
						Sprite spr = Lib.TextureResource.LoadAtlas("Pet/Textures/GroceryParts","GroceryParts_UnableListSeasoning");
						btn.defaultSprite = spr;
						btn.pushedSprite = spr;
					}
				}
			}
		}



		//--------------------------------------------------------
		// ボタンのコールバック
		//--------------------------------------------------------
		private void _ButtonCallback(int id)
		{
			// メイン以外ならスキップ
			if(IsMainMode() == false)
				return;
			
			// Presses are ignored unless the scene is in main mode.
			switch((eButton)id)
			{
			case eButton.Return:
				// メッセージ.
				Msg.MsgWindow wnd = gameObject.transform.GetComponent<Msg.MsgWindow>();
				// The goodbye line is queued in the message window before the scene changes to
				// PetMain.
				wnd.AddMsg(GOODBYE_MSG,true);
				
				// 戻る.
				Lib.Audio.GetClass().PlaySE("CancelSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault(false));
				_GoNextScene("PetMain");
				break;
			case eButton.Food:
			case eButton.Sugar:
			case eButton.Salt:
			case eButton.Vinegar:
			case eButton.SoySauce:
			case eButton.Miso:
			case eButton.Pepper:
				// Turns the button id back into a row index: Salt has id 3, which gives index 2
				// and the keyword "Salt".
				string keyWord = _GetKeyword((int)id-1);
				ZenbeZo.eMaterial mat = _GetMaterialFromKeyword(keyWord);
				ushort matID = ZenbeZo.ZenbeZoManager.GetMaterialID(mat);
				eCheckResult result = _GetBuyableCheck(matID);
				// If not even one unit can be bought, the press does nothing: no alert opens and
				// m_Target stays unchanged.
				if(result == eCheckResult.OK)
				{
					// ターゲットを決定します.
					m_Target = mat;
					
					// アイテム取得上限を計算.
					int overNum = 999 - Storage.ItemStorage.GetInstance().GetStackItemNum(matID);
					
					// 資金で買える数を計算.
					ZenbeZo.stMaterialData matData = ZenbeZo.ZenbeZoManager.GetMaterialData(matID);
					// Integer division rounds down, and the smaller of the two limits becomes the
					// maximum in the alert. For example, money 250 at price 100 allows 2; holding
					// 995 leaves room for 4; so the maximum is 2.
					int buyNum = (Storage.ItemStorage.GetInstance().GetMoney() / matData.price);
					
					// 購入可能数
					int maxNum = overNum > buyNum ? buyNum : overNum;

					// ポップアップ生成.
					m_Alert.Generate(Alert.AlertPopUp.eType.Buy,"\n購入する数を\n選択してください",_BuyCallback,0,maxNum,matData.price);
				}
				break;
			}
		}

		// 購入可能かどうかチェック
		private eCheckResult _GetBuyableCheck(ushort itemID,int num = 1)
		{
			// num defaults to 1 for the row display and the button press; _BuyCallback passes the
			// chosen quantity. Money must cover price × num, and the bag must have room for num
			// below the 999 limit.
			ZenbeZo.stMaterialData matData = ZenbeZo.ZenbeZoManager.GetMaterialData(itemID);
			
			// 資金が足りているか
			int money = Storage.ItemStorage.GetInstance().GetMoney();
			if( money < (matData.price * num))
				return eCheckResult.MoneyOut;
			
			// サックに入るか.
			int overNum = 999 - Storage.ItemStorage.GetInstance().GetStackItemNum(itemID);
			if(overNum < num)
				return eCheckResult.BagOut;

			return eCheckResult.OK;
		}

		// 計算に使用する文字列入手
		private string _GetKeyword(int idx)
		{
			// The keyword order must match listMat and the eButton item entries, because all three
			// are linked only by index.
			string[] keyList = new string[]
			{
				"Food",
				"Sugar",
				"Salt",
				"Vinegar",
				"SoySauce",
				"Miso",
				"Pepper",
			};

			// An out-of-range index gives null, and null matches no keyword in
			// _GetMaterialFromKeyword, which then returns None.
			if(idx < 0)
				return null;
			if(idx >= DEAL_ITEM_NUM)
				return null;

			return keyList[idx];
		}

		// 文字列から素材ID入手
		private ZenbeZo.eMaterial _GetMaterialFromKeyword(string str)
		{
			ZenbeZo.eMaterial[] listMat = new ZenbeZo.eMaterial[]
			{
				ZenbeZo.eMaterial.PetFoodSource,
				ZenbeZo.eMaterial.Sugar,
				ZenbeZo.eMaterial.Salt,
				ZenbeZo.eMaterial.Vinegar,
				ZenbeZo.eMaterial.SoySauce,
				ZenbeZo.eMaterial.Miso,
				ZenbeZo.eMaterial.Pepper,
			};
				
			// Finds the keyword's index by string comparison and returns the material at the same
			// index in listMat.
			for(int i = 0;i < DEAL_ITEM_NUM;i++)
			{
				string keyWord = _GetKeyword(i);
				if(keyWord == str)
					return listMat[i];
			}
			return ZenbeZo.eMaterial.None;
		}

		// 購入ボタンのコールバック
		private void _BuyCallback(bool isYesNo,int value)
		{
			// Nothing is bought when the player declines or picks 0, but m_Target is still reset
			// at the end.
			if(isYesNo == true)
			{
				if(value > 0)
				{
					// This lookup uses the enum value as an index, while the other lookups in this
					// class go through GetMaterialID.
					ZenbeZo.stMaterialData matData = ZenbeZo.ZenbeZoManager.GetMaterialDataFromIdx((int)m_Target);
					// The chosen quantity is checked again against current money and the 999 limit
					// before any money moves.
					eCheckResult result = _GetBuyableCheck(matData.zenbeZo,value);
					if(result == eCheckResult.OK)
					{
						// 代金を支払う.
						int price = matData.price * value;
						// Payment is a negative EarnMoney: 3 units at 100 subtract 300.
						Storage.ItemStorage.GetInstance().EarnMoney(price * -1);
						
						// 購入できた場合、サックに入れる.
						Storage.ItemStorage.GetInstance().AddStackItem(matData.zenbeZo,value);

						// アラートで購入完了を伝える.
						string str = "\n" + matData.name + "を\n" + value + "個購入しました！";
						m_Alert.Generate(Alert.AlertPopUp.eType.OK,str,null);
						Lib.Audio.GetClass().PlaySE("BuySE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault(false));
						
						// メッセージ.
						Msg.MsgWindow wnd = gameObject.transform.GetComponent<Msg.MsgWindow>();
						wnd.AddMsg(THANKS_MSG,true);

						// 各種表示
						_CheckMoneyDisplay();
						// Redrawing after payment updates the money, the held counts and any
						// button that has now become unbuyable.
						_CheckItemDisplay();
					}
					else if(result == eCheckResult.MoneyOut)
					{
						m_Alert.Generate(Alert.AlertPopUp.eType.OK,"\n\nお金が足りないようです",null);
					}
					else if(result == eCheckResult.BagOut)
					{
						m_Alert.Generate(Alert.AlertPopUp.eType.OK,"\n\n持ちきれないようです",null);
					}
				}
			}
			// Runs on every path, including a decline and a failed check, so no later callback
			// reuses a stale target.
			m_Target = ZenbeZo.eMaterial.None;
		}
	}
} // namespace Pet
