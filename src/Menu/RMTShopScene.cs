/*
 * Runs a paid-item shop screen. On start it looks up the alert and shop pop-up components on this
 * object, wires every button to one shared callback, and fills in the money and owned-count labels
 * for the first page. Presses arrive in _ButtonCallback as integer ids cast to eButton. Purchase
 * buttons must pass the capacity test in _GetCreatableCheck, after which the matching in-app
 * product is looked up by key and its purchase started. Back and Next cycle m_Page through four
 * panels and redraw them. EndPurchaseCallback re-reads the labels, and _ShopCallback leaves the
 * scene for a name given by the shop pop-up.
 */
using UnityEngine;

namespace Menu
{
	/// <summary>
	/// RMTショップシーン制御.
	/// </summary>
	public class RMTShopScene : Scene.SceneBase
	{
		// ボタン.
		public enum eButton
		{
			/// <summary>
			/// These values are the ids _ButtonCallback switches on, and their order matters.
			/// Purchase buttons start at 2 and alternate single-pack and five-pack for each item,
			/// so the id minus 2 is the index into PURCHASE_KEY. For example, SharpFang5 is 19 and
			/// maps to index 17, SHARP_FANG_G_KEY. Reordering or inserting members here without
			/// changing PURCHASE_KEY the same way would start the wrong product.
			/// </summary>
			Return = 0,			// 戻る.
			Move,				// 移行ボタン.
			MatTicket1,			// お好み焼きの素×1.
			MatTicket5,			// お好み焼きの素×5.
			Ajinotomo1,			// あじの友×1.
			Ajinotomo5, 		// あじの友×5.
			GoldIngot1,			// 金の塊×1.
			GoldIngot5,			// 金の塊×5.
			ExPetFoodSource1,	// ペット周回用餌×1.
			ExPetFoodSource5,	// ペット周回用餌×5.
			Carrot1,			// ニンジン×1.
			Carrot5,			// ニンジン×5.
			OceanExtract1,		// 海の素材エキス×1.
			OceanExtract5,		// 海の素材エキス×5.
			RoundEye1,			// 仏の眼×1.
			RoundEye5,			// 仏の眼×5.
			ImmortalMist1,		// 不老霊草×1.
			ImmortalMist5,		// 不老霊草×5.
			SharpFang1,			// 凶悪ゴリラの牙×1.
			SharpFang5,			// 凶悪ゴリラの牙×5.
			Warashibe1,			// ワラシベ長者の薪×1.
			Warashibe5,			// ワラシベ長者の薪×5.
			MemoryShell1,		// 記憶の貝殻×1.
			MemoryShell5,		// 記憶の貝殻×5.
			SpringStone1,		// 泉の石×1.
			SpringStone5,		// 泉の石×5.
			Back,				// 後方移動.
			Next,				// 前方移動.
		}

		// 販売アイテム一覧.
		protected enum eSellItem
		{
			/// <summary>
			/// Names the twelve item frames. _GetTransform maps each one to its child under a
			/// panel, and Start loops from Start to End over these members to wire the buy buttons.
			/// </summary>
			MatTicket = 0,
			Ajinotomo,
			GoldIngot,
			ExPetFoodSource,
			Carrot,
			OceanExtract,
			RoundEye,
			ImmortalMist,
			SharpFang,
			Warashibe,
			MemoryShell,
			SpringStone,

			/// <summary>
			/// Num follows the last item, so it equals the item count, 12.
			/// </summary>
			Num,

			/// <summary>
			/// Start and End alias the first and last item, 0 and 11, so loops can run inclusively.
			/// An item added before Num moves End along with it.
			/// </summary>
			Start = 0,
			End = Num - 1,
		};

		/// <summary>
		/// Matches the four panels Display0 to Display3. _GetMaxPage returns it as the wrap bound
		/// for Back and Next.
		/// </summary>
		public const int PAGE_NUM				= 4;				// ページの数.
		public const int UNIT_PRICE				= 120;				// 1個120円.
		public const int GROUP_BUY_RATE			= 5;				// 5個買いは5倍.

		/// <summary>
		/// Quantity per single pack for each item. _GetCreatableCheck adds this amount, or five
		/// times it for the five-pack button, to the owned count to decide whether the purchase
		/// would pass the cap.
		/// </summary>
		public const int MAT_TICKET_UNIT_NUM	= 1;				// お好み焼きの素1個入り.
		public const int AJINOTOMO_UNIT_NUM		= 3;				// あじの友3個入り.
		public const int GOLD_INGOT_UNIT_NUM	= 1;				// 金の塊1個入り.
		public const int EX_PET_FOOD_UNIT_NUM	= 1;				// ペット周回用餌1個入り.
		public const int CARROT_UNIT_NUM		= 5;				// ニンジン5個入り.
		public const int OCEAN_EXTRACT_UNIT_NUM	= 5;				// 海の素材エキス5個入り.
		public const int ROUND_EYE_UNIT_NUM		= 5;				// 仏の眼5個入り.
		public const int IMMORTAL_MIST_UNIT_NUM	= 1;				// 不老霊草1個入り.
		public const int SHARP_FANG_UNIT_NUM	= 5;				// 鋭利なゴリラの牙5個入り.
		public const int WARASHIBE_UNIT_NUM		= 5;				// ワラシベ長者の薪5個入り.
		public const int MEMORY_SHELL_UNIT_NUM	= 5;				// 記憶の貝5個入り.
		public const int SPRING_STONE_UNIT_NUM	= 5;				// 泉の石5個入り.

		/// <summary>
		/// Product ids passed to SIS.ShopManager.GetIAPItem. Each item has a plain key for the
		/// single pack and a _G_ key for the five-pack, listed pairwise in PURCHASE_KEY.
		/// </summary>
		public const string MAT_TICKET_KEY		= "material_ticket_type_a";
		public const string MAT_TICKET_G_KEY	= "material_ticket_type_b";
		public const string AJINOTOMO_KEY		= "ajinotomo_type_a";
		public const string AJINOTOMO_G_KEY		= "ajinotomo_type_b";
		public const string GOLD_INGOT_KEY		= "gold_ingot_type_a";
		public const string GOLD_INGOT_G_KEY	= "gold_ingot_type_b";
		public const string EX_PET_FOOD_KEY		= "ex_pet_food_source_type_a";
		public const string EX_PET_FOOD_G_KEY	= "ex_pet_food_source_type_b";
		public const string CARROT_KEY			= "carrot_type_a";
		public const string CARROT_G_KEY		= "carrot_type_b";
		public const string OCEAN_EXTRACT_KEY	= "ocean_extract_type_a";
		public const string OCEAN_EXTRACT_G_KEY	= "ocean_extract_type_b";
		public const string ROUND_EYE_KEY		= "round_eye_type_a";
		public const string ROUND_EYE_G_KEY		= "round_eye_type_b";
		public const string IMMORTAL_MIST_KEY	= "immortal_mist_type_a";
		public const string IMMORTAL_MIST_G_KEY	= "immortal_mist_type_b";
		public const string SHARP_FANG_KEY		= "sharp_fang_type_a";
		public const string SHARP_FANG_G_KEY	= "sharp_fang_type_b";
		public const string WARASHIBE_KEY		= "warashibe_type_a";
		public const string WARASHIBE_G_KEY		= "warashibe_type_b";
		public const string MEMORY_SHELL_KEY	= "memory_shell_type_a";
		public const string MEMORY_SHELL_G_KEY	= "memory_shell_type_b";
		public const string SPRING_STONE_KEY	= "spring_stone_type_a";
		public const string SPRING_STONE_G_KEY	= "spring_stone_type_b";

		// プライベート変数.
		private Alert.AlertPopUp m_Alert = null;
		/// <summary>
		/// Shop pop-up opened by the Move button. Start points its callback at _ShopCallback.
		/// </summary>
		private WorldMap.ShopPopUp m_Shop = null;
		/// <summary>
		/// Index of the visible panel, from 0 to PAGE_NUM - 1. Start sets it to 0, and Back and
		/// Next wrap it.
		/// </summary>
		private int m_Page = 0;								// ページ変数.
		/// <summary>
		/// Must follow the eButton pair order: index = button id - 2. Even indices hold single-pack
		/// keys and odd indices hold five-pack keys.
		/// </summary>
		private string[] PURCHASE_KEY =				// プロダクトIDリスト.
		{
			MAT_TICKET_KEY,		MAT_TICKET_G_KEY,
			AJINOTOMO_KEY,		AJINOTOMO_G_KEY,
			GOLD_INGOT_KEY,		GOLD_INGOT_G_KEY,
			EX_PET_FOOD_KEY,	EX_PET_FOOD_G_KEY,
			CARROT_KEY,			CARROT_G_KEY,
			OCEAN_EXTRACT_KEY,	OCEAN_EXTRACT_G_KEY,
			ROUND_EYE_KEY,		ROUND_EYE_G_KEY,
			IMMORTAL_MIST_KEY,	IMMORTAL_MIST_G_KEY,
			SHARP_FANG_KEY,		SHARP_FANG_G_KEY,
			WARASHIBE_KEY,		WARASHIBE_G_KEY,
			MEMORY_SHELL_KEY,	MEMORY_SHELL_G_KEY,
			SPRING_STONE_KEY,	SPRING_STONE_G_KEY
		};

		/// <summary>
		/// Start this instance.
		/// </summary>
		public override void Start()
		{
			// コンポーネントを取得する.
			m_Alert = gameObject.GetComponent<Alert.AlertPopUp>();
			// Both components are fetched from this same GameObject, and m_Shop is dereferenced on
			// the next line, so the object must carry a ShopPopUp.
			m_Shop	= gameObject.GetComponent<WorldMap.ShopPopUp>();
			// A scene name chosen inside the shop pop-up comes back through this delegate and is
			// handed to _GoNextScene.
			m_Shop.callback = this._ShopCallback;

			// The screen always opens on page 0, the item page, before the first label refresh
			// below.
			m_Page = 0;

			// リターンボタン.
			UI.Button returnButton	= gameObject.transform.FindChild("Return Button").GetComponent<UI.Button> ();
			// Every button shares _ButtonCallback, which casts the int it receives to eButton, so
			// each button's id must equal its enum member.
			returnButton.pushedCallback = _ButtonCallback;

			// 移行ボタン.
			UI.Button moveButton	= gameObject.transform.FindChild("Move Button").GetComponent<UI.Button> ();
			moveButton.pushedCallback = _ButtonCallback;

			// 各ボタン.
			for( eSellItem i=eSellItem.Start; i<=eSellItem.End; i++ )
			{
				// アイテム枠.
				Transform tm = this._GetTransform (i);

				// 1個購入ボタン.
				UI.Button buttonBuy1 = tm.FindChild ("Buy1 Button").GetComponent<UI.Button> ();
				// The loop covers every eSellItem from Start to End, and _GetTransform has a case
				// for each of them, so every frame gets both buy buttons wired.
				buttonBuy1.pushedCallback = _ButtonCallback;

				// 5個購入ボタン.
				UI.Button buttonBuy5 = tm.FindChild ("Buy5 Button").GetComponent<UI.Button> ();
				buttonBuy5.pushedCallback = _ButtonCallback;
			}

			// 戻るボタン.
			UI.Button backButton	= gameObject.transform.FindChild("Page").FindChild("Back").GetComponent<UI.Button> ();
			backButton.pushedCallback = _ButtonCallback;

			// 進むボタン.
			UI.Button nextButton	= gameObject.transform.FindChild("Page").FindChild("Next").GetComponent<UI.Button> ();
			nextButton.pushedCallback = _ButtonCallback;

			// 所持金の表示を設定.
			_CheckMoneyDisplay ();

			// 個数表示設定.
			_CheckItemDisplay (m_Page);


			// 親のStart.
			base.Start ();
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		public override void Update()
		{
			// The base update always runs; the main-mode check after it has nothing following it
			// in this override.
			base.Update ();

			// メインで無い時に抜ける.
			if( !IsMainMode() ) {
				return;
			}
		}

		/// <summary>
		/// GUIの描画.
		/// </summary>
		public void OnGUI()
		{
		}

		/// <summary>
		/// 破棄時処理.
		/// </summary>
		public override void OnDestroy()
		{
			// 親のOnDestroy.
			base.OnDestroy ();
		}



		/// <summary>
		/// Ignores both arguments. It re-reads money and the owned counts for the current page, so
		/// the labels show whatever ItemStorage holds once it is called.
		/// </summary>
		public void EndPurchaseCallback( bool yesNo, int value )
		{
			// 所持金を更新する.
			this._CheckMoneyDisplay ();
		
			// 所持アイテムを更新する.
			this._CheckItemDisplay (m_Page);
		}





		/// <summary>
		/// 入力関係の更新.
		/// </summary>
		protected override void _InputCheck()
		{
			// メインで無い時に抜ける.
			if( !IsMainMode() ) {
				// Base input handling runs only in main mode, the same gate _ButtonCallback
				// applies.
				return;
			}

			// 親のInputCheck.
			base._InputCheck ();

		}





		/// <summary>
		/// グラフィック読み込み.
		/// </summary>
		protected override void _LoadGraphics()
		{
			// アトラステクスチャの読み込み.
			Lib.TextureResource.LoadAtlas( "Alert/Textures/AlertPopUpParts" );
			Lib.TextureResource.LoadAtlas( "Common/Textures/PrizeIconList" );
			Lib.TextureResource.LoadAtlas( "Menu/ShopCommon/Textures/ShopBG" );
			Lib.TextureResource.LoadAtlas( "Menu/ShopCommon/Textures/ShopParts" );
			Lib.TextureResource.LoadAtlas( "Menu/PartsShop/Textures/RMTShopParts" );
		}

		/// <summary>
		/// グラフィック破棄.
		/// </summary>
		protected override void _UnloadGraphics()
		{
			// テクスチャの破棄.
			Lib.TextureResource.Clear();
		}

		/// <summary>
		/// サウンド読み込み.
		/// </summary>
		protected override void _LoadSound()
		{
			// 決定音の読み込み.
			Lib.Audio.GetClass().RegistSE( -1, "DecideSE", "Sound/SE/DecideSE" );

			// キャンセル音の読み込み.
			Lib.Audio.GetClass().RegistSE( -1, "CancelSE", "Sound/SE/CancelSE" );

			// 開音の読み込み.
			Lib.Audio.GetClass().RegistSE( -1, "OpenSE", "Sound/SE/OpenSE" );

			// 閉じる音の読み込み.
			Lib.Audio.GetClass().RegistSE( -1, "CloseSE", "Sound/SE/CloseSE" );

			// タブ切り替え音の読み込み.
			Lib.Audio.GetClass().RegistSE( -1, "TabSE", "Sound/SE/TabSE" );

			// 購入音の読み込み.
			Lib.Audio.GetClass().RegistSE( -1, "BuySE", "Sound/SE/BuySE" );
		}

		/// <summary>
		/// サウンド破棄.
		/// </summary>
		protected override void _UnloadSound()
		{
			// 決定音の破棄.
			Lib.Audio.GetClass().UnregistSE( "DecideSE" );

			// キャンセル音の破棄.
			Lib.Audio.GetClass().UnregistSE( "CancelSE" );

			// 開音の破棄.
			Lib.Audio.GetClass().UnregistSE( "OpenSE" );

			// 閉じる音の破棄.
			Lib.Audio.GetClass().UnregistSE( "CloseSE" );

			// タブ切り替え音の破棄.
			Lib.Audio.GetClass().UnregistSE( "TabSE" );

			// 購入音の破棄.
			Lib.Audio.GetClass().UnregistSE( "BuySE" );
		}

		/// <summary>
		/// シーンを抜ける.
		/// </summary>
		/// <param name="nextSceneName">Next scene name.</param>
		protected override void _GoNextScene( string nextSceneName )
		{
			// 親の処理.
			base._GoNextScene( nextSceneName );
		}




		/// <summary>
		/// 所持金表示を設定.
		/// </summary>
		protected void _CheckMoneyDisplay()
		{
			// Walks the Money/Value path under this object and writes the raw money number from
			// ItemStorage with no formatting.
			UI.Label tmpLabel = gameObject.transform.FindChild( "Money" ).FindChild( "Value" ).GetComponent<UI.Label>();
			tmpLabel.text = Storage.ItemStorage.GetInstance().GetMoney().ToString();
		}

		/// <summary>
		/// 個数表示を設定.
		/// </summary>
		protected void _CheckItemDisplay(int page)
		{
			// All four panels are looked up on every call. A scaleF of 1 shows the selected panel
			// and 0 collapses the others, so only one page is visible at a time.
			Lib.Trans tmpTrans0 = gameObject.transform.FindChild( "Display0" ).GetComponent<Lib.Trans>();
			Lib.Trans tmpTrans1 = gameObject.transform.FindChild( "Display1" ).GetComponent<Lib.Trans>();
			Lib.Trans tmpTrans2 = gameObject.transform.FindChild( "Display2" ).GetComponent<Lib.Trans>();
			Lib.Trans tmpTrans3 = gameObject.transform.FindChild( "Display3" ).GetComponent<Lib.Trans>();

			// Only the selected page's counts are rewritten. Labels on the other panels keep their
			// old text until the player pages to them, which is why Back and Next call this method
			// again.
			if( page == 0 ) {
				tmpTrans0.scaleF = 1.0f;
				tmpTrans1.scaleF = 0.0f;
				tmpTrans2.scaleF = 0.0f;
				tmpTrans3.scaleF = 0.0f;

				// お好み焼き.
				int tmpTakeCount;
				// Food tickets and Ajinotomo use dedicated getters, while the material pages read
				// stack counts by material id. These are the same sources _GetCreatableCheck tests
				// against its caps.
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetMatTicket();
				UI.Label tmpLabel0 = _GetTransform( eSellItem.MatTicket ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				// The label is the fixed prefix followed by the count, for example "所持数 7".
				tmpLabel0.text = "所持数 " + tmpTakeCount.ToString();

				// あじの友.
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetAjinotomo();
				UI.Label tmpLabel1 = _GetTransform( eSellItem.Ajinotomo ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel1.text = "所持数 " + tmpTakeCount.ToString();

			} else if( page == 1 ) {
				tmpTrans0.scaleF = 0.0f;
				tmpTrans1.scaleF = 1.0f;
				tmpTrans2.scaleF = 0.0f;
				tmpTrans3.scaleF = 0.0f;

				int tmpTakeCount;

				// 金の塊.
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetStackItemNum(ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.GoldIngot));
				UI.Label tmpLabel0 = _GetTransform( eSellItem.GoldIngot ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel0.text = "所持数 " + tmpTakeCount.ToString();

				// ペット周回用餌.
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetStackItemNum(ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.ExPetFoodSource));
				UI.Label tmpLabel1 = _GetTransform( eSellItem.ExPetFoodSource ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel1.text = "所持数 " + tmpTakeCount.ToString();

				// ニンジン.
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetStackItemNum(ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.Carrot));
				UI.Label tmpLabel2 = _GetTransform( eSellItem.Carrot ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel2.text = "所持数 " + tmpTakeCount.ToString();

				// 海の素材エキス.
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetStackItemNum(ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.OceanExtract));
				UI.Label tmpLabel3 = _GetTransform( eSellItem.OceanExtract ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel3.text = "所持数 " + tmpTakeCount.ToString();

			} else if( page == 2 ) {
				tmpTrans0.scaleF = 0.0f;
				tmpTrans1.scaleF = 0.0f;
				tmpTrans2.scaleF = 1.0f;
				tmpTrans3.scaleF = 0.0f;

				int tmpTakeCount;

				// 仏の眼.
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetStackItemNum(ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.RoundEye));
				UI.Label tmpLabel0 = _GetTransform( eSellItem.RoundEye ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel0.text = "所持数 " + tmpTakeCount.ToString();

				// 不老霊草.
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetStackItemNum(ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.ImmortalMist));
				UI.Label tmpLabel1 = _GetTransform( eSellItem.ImmortalMist ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel1.text = "所持数 " + tmpTakeCount.ToString();

				// 鋭利なゴリラの牙.
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetStackItemNum(ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.SharpFang));
				UI.Label tmpLabel2 = _GetTransform( eSellItem.SharpFang ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel2.text = "所持数 " + tmpTakeCount.ToString();

				// ワラシベ長者の薪.
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetStackItemNum(ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.Warashibe));
				UI.Label tmpLabel3 = _GetTransform( eSellItem.Warashibe ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel3.text = "所持数 " + tmpTakeCount.ToString();

			} else if( page == 3 ) {
				tmpTrans0.scaleF = 0.0f;
				tmpTrans1.scaleF = 0.0f;
				tmpTrans2.scaleF = 0.0f;
				tmpTrans3.scaleF = 1.0f;

				int tmpTakeCount;

				// 記憶の貝
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetStackItemNum(ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.MemoryShell));
				UI.Label tmpLabel0 = _GetTransform( eSellItem.MemoryShell ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel0.text = "所持数 " + tmpTakeCount.ToString();

				// 泉の石
				tmpTakeCount = Storage.ItemStorage.GetInstance().GetStackItemNum(ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.SpringStone));
				UI.Label tmpLabel1 = _GetTransform( eSellItem.SpringStone ).FindChild( "TakeNum" ).GetComponent<UI.Label>();
				tmpLabel1.text = "所持数 " + tmpTakeCount.ToString();


			}

			// ページ表示.
			UI.Label tmpLabel = gameObject.transform.FindChild("Page").FindChild("Text").GetComponent<UI.Label>();
			// The caption is chosen from m_Page rather than the page argument. Every call in this
			// class passes m_Page, so the caption matches the visible panel. A value outside 0 to
			// 3 leaves the caption empty and changes no panel scale.
			if( m_Page == 0 ) {
				tmpLabel.text = "アイテム";
			} else if( m_Page == 1 ) {
				tmpLabel.text = "素材 1/3";
			} else if( m_Page == 2 ) {
				tmpLabel.text = "素材 2/3";
			} else if( m_Page == 3 ) {
				tmpLabel.text = "素材 3/3";
			} else {
				tmpLabel.text = "";
			}
		}

		/// <summary>
		/// アイテム枠のトランスフォーム.
		/// </summary>
		protected Transform _GetTransform( eSellItem sellItem )
		{
			// Each frame sits under the panel of its page: two on Display0, four on Display1, four
			// on Display2 and two on Display3. This is the same grouping _CheckItemDisplay uses.
			switch( sellItem )
			{
			case eSellItem.MatTicket:
				return gameObject.transform.FindChild("Display0").FindChild("MatTicket");
			case eSellItem.Ajinotomo:
				return gameObject.transform.FindChild("Display0").FindChild("Ajinotomo");

			case eSellItem.GoldIngot:
				return gameObject.transform.FindChild("Display1").FindChild("GoldIngot");
			case eSellItem.ExPetFoodSource:
				return gameObject.transform.FindChild("Display1").FindChild("ExPetFoodSource");
			case eSellItem.Carrot:
				return gameObject.transform.FindChild("Display1").FindChild("Carrot");
			case eSellItem.OceanExtract:
				return gameObject.transform.FindChild("Display1").FindChild("OceanExtract");

			case eSellItem.RoundEye:
				return gameObject.transform.FindChild("Display2").FindChild("RoundEye");
			case eSellItem.ImmortalMist:
				return gameObject.transform.FindChild("Display2").FindChild("ImmortalMist");
			case eSellItem.SharpFang:
				return gameObject.transform.FindChild("Display2").FindChild("SharpFang");
			case eSellItem.Warashibe:
				return gameObject.transform.FindChild("Display2").FindChild("Warashibe");

			case eSellItem.MemoryShell:
				return gameObject.transform.FindChild("Display3").FindChild("MemoryShell");
			case eSellItem.SpringStone:
				return gameObject.transform.FindChild("Display3").FindChild("SpringStone");

			}
			// Reached only for Num or a value outside the enum, so callers get null in that case.
			return null;
		}



		/// <summary>
		/// コールバック通知.
		/// </summary>
		private void _ButtonCallback( int id )
		{
			// Presses are dropped while the base scene is not in main mode, so no purchase, paging
			// or scene change starts then.
			if (!this.IsMainMode ())
			{
				return;
			}
			
			// The id is cast without a range check. A value with no matching case falls through
			// the switch and does nothing.
			eButton eID = (eButton)id;

			switch( eID )
			{
			case eButton.Return:		// 戻る.
				// Plays the sound registered under "CancelSE" in _LoadSound, so the two names must
				// stay identical.
				Lib.Audio.GetClass().PlaySE( "CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
				this._GoNextScene( "WorldMap" );
				break;
			// Opens the shop pop-up. Leaving the scene from there returns through _ShopCallback.
			case eButton.Move:					// 移行ボタン.
				m_Shop.Generate(false);
				break;

			// All purchase buttons share one path. The product is derived from the numeric id
			// below, not from which case label matched.
			case eButton.MatTicket1:			// お好み焼きの素を1個購入.
			case eButton.MatTicket5:			// お好み焼きの素を5個購入.

			case eButton.Ajinotomo1:			// あじの友を1個購入.
			case eButton.Ajinotomo5:			// あじの友を5個購入.

			case eButton.GoldIngot1:			// 金の塊を1個購入.
			case eButton.GoldIngot5:			// 金の塊を5個購入.

			case eButton.ExPetFoodSource1:		// ペット周回用餌を1個購入.
			case eButton.ExPetFoodSource5:		// ペット周回用餌を5個購入.

			case eButton.Carrot1:				// ニンジン1個購入.
			case eButton.Carrot5:				// ニンジン5個購入.

			case eButton.OceanExtract1:			// 海の素材エキス1個購入.
			case eButton.OceanExtract5:			// 海の素材エキス5個購入.

			case eButton.RoundEye1:				// 仏の眼1個購入.
			case eButton.RoundEye5:				// 仏の眼5個購入.

			case eButton.ImmortalMist1:			// 不老霊草1個購入.
			case eButton.ImmortalMist5:			// 不老霊草5個購入.

			case eButton.SharpFang1:			// 鋭利なゴリラの牙1個購入.
			case eButton.SharpFang5:			// 鋭利なゴリラの牙5個購入.

			case eButton.Warashibe1:			// ワラシベ長者の薪1個購入.
			case eButton.Warashibe5:			// ワラシベ長者の薪5個購入.

			case eButton.MemoryShell1:			// 記憶の貝1個購入.
			case eButton.MemoryShell5:			// 記憶の貝5個購入.

			case eButton.SpringStone1:			// 泉の石1個購入.
			case eButton.SpringStone5:			// 泉の石5個購入.

				// The purchase is refused when the owned count plus the pack quantity would pass
				// the cap, so no purchase starts for items that could not be held.
				if( _GetCreatableCheck( eID ) )
				{
					// A background-only alert with no message is raised just before the purchase
					// call.
					m_Alert.Generate(Alert.AlertPopUp.eType.BGOnly, null);

					// 購入. ボタンIDからPURCHASE_KEY配列のインデックスを求める.
					int purchaseIndex = id - 2;
					SIS.IAPItem tmpItem = SIS.ShopManager.GetIAPItem(PURCHASE_KEY[purchaseIndex]);
					// This method does not refresh the labels after starting the purchase.
					// EndPurchaseCallback is the method that re-reads them.
					tmpItem.Purchase();
				}
				else {
					// 購入できない旨を通知
					m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\nアイテムがいっぱいで\n持ちきれません");
				}

				break;
			case eButton.Back:						// 前ページへ.
				// Uses the "DecideSE" name registered in _LoadSound.
				Lib.Audio.GetClass().PlaySE( "DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
				m_Page--;
				// Wraps from the first page to the last: 0 - 1 = -1 becomes 4 - 1 = 3.
				if( m_Page < 0 ) {
					m_Page = this._GetMaxPage() - 1;
				}
				this._CheckItemDisplay( m_Page );
				break;
			case eButton.Next:						// 次ページへ.
				Lib.Audio.GetClass().PlaySE( "DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
				m_Page++;
				// Wraps from the last page to the first: 3 + 1 = 4 reaches PAGE_NUM and resets to
				// 0.
				if( m_Page >= this._GetMaxPage() ) {
					m_Page = 0;
				}
				this._CheckItemDisplay( m_Page );
				break;
			}
		}

		/// <summary>
		/// ページ総数を返す.
		/// </summary>
		/// <returns>The max page.</returns>
		private int _GetMaxPage()
		{
			// Returns the constant, so paging always cycles through exactly four pages.
			return PAGE_NUM;
		}

		/// <summary>
		/// _ButtonCallbackで受け取った値から引数アイテムが購入できるかを返す
		/// </summary>
		private bool _GetCreatableCheck( eButton btn )
		{
			// お好み焼きの素.
			if (btn == eButton.MatTicket1) {
				// The caps differ by item: 99 for food tickets and Ajinotomo, 999 for material
				// stacks. With 98 tickets, 98 + 1 = 99 passes. With 95 tickets, the five-pack
				// gives 95 + 5 = 100 and is refused.
				if (Storage.ItemStorage.GetInstance().GetMatTicket() + MAT_TICKET_UNIT_NUM > 99) {
					return false;
				}
			} else if (btn == eButton.MatTicket5 ) {
				if (Storage.ItemStorage.GetInstance().GetMatTicket() + MAT_TICKET_UNIT_NUM * 5 > 99) {
					return false;
				}
			}

			// あじの友.
			else if (btn == eButton.Ajinotomo1) {
				if (Storage.ItemStorage.GetInstance().GetAjinotomo() + AJINOTOMO_UNIT_NUM > 99) {
					return false;
				}
			} else if (btn == eButton.Ajinotomo5 ) {
				// The five-pack multiplies the pack size: 3 * 5 = 15 is added. An owned count of
				// 84 reaches exactly 99 and passes, while 85 is refused.
				if (Storage.ItemStorage.GetInstance().GetAjinotomo() + AJINOTOMO_UNIT_NUM * 5 > 99) {
					return false;
				}
			}

			// 金の塊.
			else if (btn == eButton.GoldIngot1) {
				// Materials are counted through the id ZenbeZoManager returns for the material,
				// the same lookup _CheckItemDisplay uses for its count label.
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.GoldIngot);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + GOLD_INGOT_UNIT_NUM > 999) {
					return false;
				}
			} else if (btn == eButton.GoldIngot5 ) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.GoldIngot);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + GOLD_INGOT_UNIT_NUM * 5 > 999) {
					return false;
				}
			}

			// ペット周回用餌.
			else if (btn == eButton.ExPetFoodSource1) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.ExPetFoodSource);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + EX_PET_FOOD_UNIT_NUM > 999) {
					return false;
				}
			} else if (btn == eButton.ExPetFoodSource5) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.ExPetFoodSource);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + EX_PET_FOOD_UNIT_NUM * 5 > 999) {
					return false;
				}
			}

			// ニンジン.
			else if (btn == eButton.Carrot1) {
				// Carrots come five to a pack, so Carrot1 adds 5 and Carrot5 adds 25. An owned
				// count of 975 gives 1000 with the five-pack and is refused, while 974 reaches
				// exactly 999 and passes.
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.Carrot);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + CARROT_UNIT_NUM > 999) {
					return false;
				}
			} else if (btn == eButton.Carrot5 ) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.Carrot);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + CARROT_UNIT_NUM * 5 > 999) {
					return false;
				}
			}

			// 海の素材エキス.
			else if (btn == eButton.OceanExtract1) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.OceanExtract);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + OCEAN_EXTRACT_UNIT_NUM > 999) {
					return false;
				}
			} else if (btn == eButton.OceanExtract5 ) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.OceanExtract);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + OCEAN_EXTRACT_UNIT_NUM * 5 > 999) {
					return false;
				}
			}

			// 仏の眼.
			else if (btn == eButton.RoundEye1) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.RoundEye);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + ROUND_EYE_UNIT_NUM > 999) {
					return false;
				}
			} else if (btn == eButton.RoundEye5 ) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.RoundEye);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + ROUND_EYE_UNIT_NUM * 5 > 999) {
					return false;
				}
			}

			// 不老霊草.
			else if (btn == eButton.ImmortalMist1) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.ImmortalMist);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + IMMORTAL_MIST_UNIT_NUM > 999) {
					return false;
				}
			} else if (btn == eButton.ImmortalMist5 ) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.ImmortalMist);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + IMMORTAL_MIST_UNIT_NUM * 5 > 999) {
					return false;
				}
			}

			// 鋭利なゴリラの牙.
			else if (btn == eButton.SharpFang1) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.SharpFang);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + SHARP_FANG_UNIT_NUM > 999) {
					return false;
				}
			} else if (btn == eButton.SharpFang5 ) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.SharpFang);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + SHARP_FANG_UNIT_NUM * 5 > 999) {
					return false;
				}
			}

			// ワラシベ長者の薪.
			else if (btn == eButton.Warashibe1) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.Warashibe);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + WARASHIBE_UNIT_NUM > 999) {
					return false;
				}
			} else if (btn == eButton.Warashibe5 ) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.Warashibe);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + WARASHIBE_UNIT_NUM * 5 > 999) {
					return false;
				}
			}

			// 記憶の貝.
			else if (btn == eButton.MemoryShell1) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.MemoryShell);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + MEMORY_SHELL_UNIT_NUM > 999) {
					return false;
				}
			} else if (btn == eButton.MemoryShell5 ) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.MemoryShell);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + MEMORY_SHELL_UNIT_NUM * 5 > 999) {
					return false;
				}
			}

			// 泉の石.
			else if (btn == eButton.SpringStone1) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.SpringStone);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + SPRING_STONE_UNIT_NUM > 999) {
					return false;
				}
			} else if (btn == eButton.SpringStone5 ) {
				ushort id = ZenbeZo.ZenbeZoManager.GetMaterialID (ZenbeZo.eMaterial.SpringStone);
				if (Storage.ItemStorage.GetInstance ().GetStackItemNum (id) + SPRING_STONE_UNIT_NUM * 5 > 999) {
					return false;
				}
			}

			// Any button not matched above, including Return, Move, Back and Next, is reported as
			// purchasable. _ButtonCallback calls this method only from the purchase cases.
			return true;
		}

		/// <summary>
		/// Called by the shop pop-up with a scene name, which it passes unchanged to _GoNextScene.
		/// </summary>
		private void _ShopCallback(string inStr)
		{
			this._GoNextScene (inStr);
		}
	};
};
