/*
 * Runs the world map screen. Start finds the popups on this object and wires their callbacks and
 * every button to _ButtonCallback, then saves, picks the world to show and fills the guide's tip
 * window. It then sets which doors and buttons respond and which new marks show, and may show an
 * interstitial ad or the review request. A button press either opens a popup or moves to another
 * scene, and each popup reports back through its own callback. The static fields outlive the
 * scene: other scenes set them through the static setters before this scene is entered, and Start
 * reads and clears them.
 */
using UnityEngine;

namespace WorldMap
{
	//----------------------------------------------------------------
	/*!
      @brief ワールドマップシーンスクリプト
     */
	//----------------------------------------------------------------
	public class WorldMapScene : Scene.SceneBase
	{
		/// <summary>
		/// Which map is shown. Main holds the first five hunting grounds, Main2nd the four that
		/// open with the second story.
		/// </summary>
		public enum eWorld
		{
			Main,
			Main2nd,
		};

		/// <summary>
		/// Button ids as reported by UI.Button. A door's id is Door + its eStageType, so the door
		/// members must follow the order of eStageType.
		/// </summary>
		private enum eButton
		{
			Option = 0,
			Shop,
			Equip,
			PetRoom,
			World,
			MysteryBox,
			/// <summary>
			/// Door is only a base value and no button carries it. Each door id is Door + stage
			/// value, so DoorPrairie is 101, and _ButtonCallback subtracts Door to get the stage
			/// back.
			/// </summary>
			Door = 100,
			DoorPrairie,
			DoorForest,
			DoorDesert,
			DoorBeach,
			DoorSnowMountain,
			DoorYokaiTemple,
			DoorMysteriousValley,
			DoorSilkRoad,
			DoorMoonCity,
		};

		/// <summary>
		/// These are applied to the tip window's MsgWindow in Start.
		/// </summary>
		private const float TIPS_MSG_SPEED = 0.5f;
		private const int TIPS_MSG_WIDTH = 460;
		private const int TIPS_FONT_SIZE = 28;

		/// <summary>
		/// Returns to the map between two interstitial ads.
		/// </summary>
		private const int INTERSTITIAL_INTERVAL = 3;

		// 各ワールドの狩場
		private static readonly ZenbeZo.eStageType[] MAIN_STAGE = {
			ZenbeZo.eStageType.Prairie,
			ZenbeZo.eStageType.Forest,
			ZenbeZo.eStageType.Desert,
			ZenbeZo.eStageType.Beach,
			ZenbeZo.eStageType.SnowMountain,
		};
		/// <summary>
		/// _IsDoorOpen picks this array or MAIN_STAGE by m_NowWorld. A stage missing from the shown
		/// world's array keeps its door untouchable, even if its area is open.
		/// </summary>
		private static readonly ZenbeZo.eStageType[] MAIN_2ND_STAGE = {
			ZenbeZo.eStageType.YokaiTemple,
			ZenbeZo.eStageType.MysteriousValley,
			ZenbeZo.eStageType.SilkRoad,
			ZenbeZo.eStageType.MoonCity,
		};

		/// <summary>
		/// These are static, so they keep their values when the scene is left and loaded again.
		/// </summary>
		private static eWorld m_NowWorld = eWorld.Main;
		private static bool m_isJumpFromTitle = false;
		private static bool m_isDisplayReview = false;
		/// <summary>
		/// Starts at the interval, so the first ad can show only after three
		/// ReduceInterstitialCount calls bring the count to 0.
		/// </summary>
		private static int m_InterstitialCount = INTERSTITIAL_INTERVAL;

		private Alert.AlertPopUp m_Alert;
		private DoorPopUp m_Door;
		private ShopPopUp m_Shop;
		private OptionPopUp m_Option;
		private NewsBoardPopUp m_NewsBoard;
		private ReviewPopUp m_Review;
		private Menu.LibraryPopUp m_Library;

		// =================================================================
		/// <summary>
		/// Set before this scene is entered from the title. Start then shows the map of the
		/// story reached.
		/// </summary>
		public static void SetJumpFromTitle()
		{
			m_isJumpFromTitle = true;
		}

		public static void SetNowWorld(eWorld world)
		{
			m_NowWorld = world;
		}

		// 狩りから戻るたびに呼ばれる. 0以下になったら次の表示でインタースティシャル広告
		public static void ReduceInterstitialCount()
		{
			// Has no lower bound. While no ad is loaded, the count keeps falling below 0, and the
			// next Start with a loaded ad shows it and resets the count to 3.
			m_InterstitialCount--;
		}

		// 次にワールドマップへ来た時にレビューのお願いを表示する
		public static void SetIsDisplayReview()
		{
			m_isDisplayReview = true;
		}

		// =================================================================
		// [システム処理] 必ず継承先のスクリプト内にも記述する
		public override void Awake()
		{
			base.Awake();
		}
		// =================================================================

		// [システム処理] 継承先で必ずオーバーライドする
		public override void Start()
		{
			// The popups must be components of this same GameObject. Their callbacks are set here,
			// before any of them can be generated.
			m_Alert = GetComponent<Alert.AlertPopUp>();
			m_Door = GetComponent<DoorPopUp>();
			m_Door.callback = _DoorCallback;
			m_Shop = GetComponent<ShopPopUp>();
			m_Shop.callback = _ShopCallback;
			m_Shop.codeCallback = _CodeCallback;
			m_Option = GetComponent<OptionPopUp>();
			m_Option.callback = _OptionCallback;
			m_NewsBoard = GetComponent<NewsBoardPopUp>();
			m_NewsBoard.callback = _NewsBoardCallback;
			m_Review = GetComponent<ReviewPopUp>();
			m_Library = GetComponent<Menu.LibraryPopUp>();
			m_Library.callback = _LibraryCallback;

			UI.Button btn;
			btn = gameObject.transform.FindChild("Option").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			btn = gameObject.transform.FindChild("Shop").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			btn = gameObject.transform.FindChild("Equip").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			btn = gameObject.transform.FindChild("PetRoom").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			btn = gameObject.transform.FindChild("World").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			btn = gameObject.transform.FindChild("MysteryBox").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			// Every stage from Prairie up to Num needs a button under "Door" named by the enum
			// member's name, such as "Forest". Each button is wired once, whether or not its door
			// belongs to the shown world.
			for(ZenbeZo.eStageType type = ZenbeZo.eStageType.Prairie; type < ZenbeZo.eStageType.Num; type++)
			{
				btn = gameObject.transform.FindChild("Door").FindChild(type.ToString()).GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
			}

			// Saves on every entry to the map, for example on the way back from hunting.
			Storage.SaveLoad.GetInstance().Save();

			Storage.ProcessManager.eProcess process = Storage.ProcessManager.GetInstance().process;

			// タイトルからは進行中のストーリーのマップを表示
			if(m_isJumpFromTitle)
			{
				m_isJumpFromTitle = false;
				// Compares progress by enum order, so MainStory2 or any later stage shows Main2nd.
				// When the scene is not entered from the title, m_NowWorld keeps the last world
				// shown or the one given to SetNowWorld.
				m_NowWorld = (process >= Storage.ProcessManager.eProcess.MainStory2) ? eWorld.Main2nd : eWorld.Main;
			}

			// びっきーのヒント
			Msg.MsgWindow msgWindow = gameObject.transform.GetComponent<Msg.MsgWindow>();

			// The four labels are added in order Line0 to Line3, and the message is drawn across
			// them.
			UI.Label line0 = gameObject.transform.FindChild("Tips").FindChild("Line0").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(line0);
			UI.Label line1 = gameObject.transform.FindChild("Tips").FindChild("Line1").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(line1);
			UI.Label line2 = gameObject.transform.FindChild("Tips").FindChild("Line2").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(line2);
			UI.Label line3 = gameObject.transform.FindChild("Tips").FindChild("Line3").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(line3);
			msgWindow.msgSpeed = TIPS_MSG_SPEED;
			msgWindow.msgWidth = TIPS_MSG_WIDTH;
			msgWindow.fontSize = TIPS_FONT_SIZE;

			Lib.SpriteRend spriteRend = gameObject.transform.FindChild("Tips").FindChild("Face").GetComponent<Lib.SpriteRend>();
			// -1 matches Pooling.eManageDefType.None, which means no managed index, so the sprite
			// is looked up by name.
			spriteRend.LoadMultiple(Storage.ProcessManager.GetGuideFileName(process), Storage.ProcessManager.GetGuideSpriteName(process), -1);

			string msg = Storage.ProcessManager.GetInstance().GetWorldMapTips();
			msgWindow.AddMsg(msg, true);

			// Must run after m_NowWorld is settled above, because door touchability depends on the
			// world shown.
			_CheckWorldDisplay();
			_CheckNewMarkDisplay();

			// インタースティシャル広告. 読み込まれていなければ次の機会に回す
			if(m_InterstitialCount <= 0 && AdMobManager.instance.isInterstitialLoaded)
			{
				m_InterstitialCount = INTERSTITIAL_INTERVAL;
				AdMobManager.instance.showInterstitial();
			}

			// レビューのお願い(お願いに応じた後は出さない)
			if(m_isDisplayReview)
			{
				// The request is cleared even when it is skipped, so it shows at most once per
				// SetIsDisplayReview call. Once EVENT_REVIEW_OK is set, it never shows.
				m_isDisplayReview = false;
				if(!Storage.ProcessManager.GetInstance().ChkEventFlag(Storage.ProcessManager.EVENT_REVIEW_OK))
				{
					m_Review.Generate();
				}
			}

			// The base class's Start runs last, after all the setup above.
			base.Start();
		}

		// =================================================================
		// [システム処理] 継承先で必要なときオーバーライドする
		public override void Update()
		{
			base.Update();

			if(IsMainMode() == false) return;
		}
		// =================================================================

		// [システム処理] 継承先で必要なときオーバーライドする
		public void OnGUI()
		{
		}

		// [システム処理] 必ず継承先のスクリプト内にも記述する
		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		// -------------------------------------------------------------
		// [システム処理] 継承先で必要なときオーバーライドする
		protected override void _LoadGraphics()
		{
			Lib.TextureResource.LoadAtlas("Alert/Textures/AlertPopUpParts");
			Lib.TextureResource.LoadAtlas("Common/Texture/TalkWindow");
			Lib.TextureResource.LoadAtlas("WorldMap/Textures/DoorPopUpParts");
			Lib.TextureResource.LoadAtlas("WorldMap/Textures/OptionPopUpParts");
			Lib.TextureResource.LoadAtlas("Menu/Library/Textures/LibraryPopUpParts");
		}

		// -------------------------------------------------------------
		// [システム処理] 継承先で必要なときオーバーライドする
		protected override void _UnloadGraphics()
		{
			Lib.TextureResource.Clear();
		}

		// -------------------------------------------------------------
		// [システム処理] 継承先で必要なときオーバーライドする
		protected override void _LoadSound()
		{
			Lib.Audio.GetClass().RegistSE(-1, "DecideSE",	"Sound/SE/DecideSE");
			Lib.Audio.GetClass().RegistSE(-1, "CancelSE",	"Sound/SE/CancelSE");
			Lib.Audio.GetClass().RegistSE(-1, "OpenSE",		"Sound/SE/OpenSE");
			Lib.Audio.GetClass().RegistSE(-1, "CloseSE",	"Sound/SE/CloseSE");
			Lib.Audio.GetClass().RegistSE(-1, "TabSE",		"Sound/SE/TabSE");
			Lib.Audio.GetClass().RegistSE(-1, "EatSE",		"Sound/SE/EatSE");
		}

		// -------------------------------------------------------------
		// [システム処理] 継承先で必要なときオーバーライドする
		protected override void _UnloadSound()
		{
			// These names match those registered in _LoadSound.
			Lib.Audio.GetClass().UnregistSE("DecideSE");
			Lib.Audio.GetClass().UnregistSE("CancelSE");
			Lib.Audio.GetClass().UnregistSE("OpenSE");
			Lib.Audio.GetClass().UnregistSE("CloseSE");
			Lib.Audio.GetClass().UnregistSE("TabSE");
			Lib.Audio.GetClass().UnregistSE("EatSE");
		}
		// =================================================================

		private void _ButtonCallback(int id)
		{
			// Every press is dropped while IsMainMode is false.
			if(IsMainMode() == false) return;

			eButton eBut = (eButton)id;
			switch(eBut)
			{
				case eButton.Option:	// オプション
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
					m_Option.Generate();
					break;
				case eButton.Shop:		// お店
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
					m_Shop.Generate(true);
					break;
				case eButton.Equip:		// 装備
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
					_GoNextScene("Equip");
					break;
				case eButton.PetRoom:	// 飼育小屋
					// Unreleased presses do nothing and make no sound. _CheckWorldDisplay also
					// makes this button untouchable.
					if(Storage.ProcessManager.GetInstance().IsPetRoomReleased())
					{
						Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
						Pet.PetMainScene.SetJumpFromWorldMap();
						_GoNextScene("PetMain");
					}
					break;
				case eButton.World:		// ワールド切り替え(第二部でも平原・浜辺の奥地を狩るため最初のワールドへ戻れる)
					if(Storage.ProcessManager.GetInstance().process >= Storage.ProcessManager.eProcess.MainStory2)
					{
						Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
						// Switching is only possible from MainStory2 on. _CheckWorldDisplay then
						// re-evaluates every door for the new world.
						m_NowWorld = (m_NowWorld == eWorld.Main) ? eWorld.Main2nd : eWorld.Main;
						_CheckWorldDisplay();
					}
					break;
				case eButton.MysteryBox:	// 第一部クリア後の謎の箱で第二部へ進む
					// Works only at exactly MainStory1Clear. Progress is advanced and saved before
					// the demo scene loads, so the box cannot be used a second time.
					if(Storage.ProcessManager.GetInstance().process == Storage.ProcessManager.eProcess.MainStory1Clear)
					{
						Lib.Audio.GetClass().PlaySE("OpenSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
						Storage.ProcessManager.GetInstance().Advance();
						Storage.SaveLoad.GetInstance().Save();
						Demo.DemoScene.SetDemoType(Demo.eDemoType.Opening2);
						_GoNextScene("Demo");
					}
					break;
				case eButton.DoorPrairie:	// 狩場の扉
				case eButton.DoorForest:
				case eButton.DoorDesert:
				case eButton.DoorBeach:
				case eButton.DoorSnowMountain:
				case eButton.DoorYokaiTemple:
				case eButton.DoorMysteriousValley:
				case eButton.DoorSilkRoad:
				case eButton.DoorMoonCity:
					{
						// Example: DoorForest is 102, minus Door (100) gives stage value 2.
						ZenbeZo.eStageType stageType = (ZenbeZo.eStageType)(eBut - eButton.Door);
						// Presses from a door of the other world or of a closed area are ignored
						// here as well.
						if(_IsDoorOpen(stageType))
						{
							Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
							m_Door.Generate(stageType);
						}
					}
					break;
			}
		}

		// -------------------------------------------------------------
		// 扉: "Ajinotomo" は味の友の使用, null はエリア決定(開始ステージは設定済み)
		private void _DoorCallback(string msg)
		{
			if(msg == "Ajinotomo")
			{
				// With at least one in stock, the player is asked to use one; otherwise the player
				// is asked to go to the paid shop.
				if(Storage.ItemStorage.GetInstance().GetAjinotomo() > 0)
				{
					m_Alert.Generate(Alert.AlertPopUp.eType.YesNo,
						"\n味の友を使用して\n狩りに出かけますか？",
						_UseAjiCallback, 0);
				}
				else
				{
					m_Alert.Generate(Alert.AlertPopUp.eType.YesNo,
						"\n味の友を持っていません。\n有料で購入する事が出来ますが\n購入画面へ遷移しますか？",
						_KakinJumpCallback, 0);
				}
			}
			else if(msg == null)
			{
				// A null message means an area was chosen, so hunting starts. Any other message is
				// ignored.
				_GoNextScene("Hunting");
			}
		}

		private void _UseAjiCallback(bool isYesNo, int value)
		{
			if(isYesNo)
			{
				// Runs only on Yes; No leaves the door popup as it is.
				m_Door.UseAjinotomo();
			}
		}

		private void _KakinJumpCallback(bool isYesNo, int value)
		{
			if(isYesNo)
			{
				_GoNextScene("RMTShop");
			}
		}

		// -------------------------------------------------------------
		// お店: 選ばれたお店のシーン名
		private void _ShopCallback(string sceneName)
		{
			_GoNextScene(sceneName);
		}

		// アイテムコードの結果メッセージ
		private void _CodeCallback(string msg)
		{
			m_Alert.Generate(Alert.AlertPopUp.eType.OK, msg);
		}

		// -------------------------------------------------------------
		// オプション: "News" はお知らせ, "Library" は図鑑
		private void _OptionCallback(string msg)
		{
			if(msg == "News")
			{
				// 最新のお知らせ(配信が無ければ何も出さない)
				int newsID = NC.InfoPopup.NewsData.list.Count - 1;
				if(newsID >= 0)
				{
					m_NewsBoard.Generate(newsID, NC.InfoPopup.NewsData.list[newsID]);
				}
			}
			else if(msg == "Library")
			{
				m_Library.MakeMonsterList();
				m_Library.Generate();
			}
		}

		// お知らせを閉じた: 読んだIDを保存
		private void _NewsBoardCallback()
		{
			// The read id only moves forward. For example, a stored id of 5 stays 5 when item 3 is
			// shown.
			if(m_NewsBoard.dispID > Storage.ProcessManager.GetInstance().newsReadedID)
			{
				Storage.ProcessManager.GetInstance().newsReadedID = m_NewsBoard.dispID;
			}
			// Saves even when the read id did not change, then refreshes the new marks.
			Storage.SaveLoad.GetInstance().Save();
			_CheckNewMarkDisplay();
		}

		// 図鑑を閉じた: 読んだページを保存
		private void _LibraryCallback(string msg)
		{
			Storage.SaveLoad.GetInstance().Save();
			_CheckNewMarkDisplay();
		}

		// -------------------------------------------------------------
		// 扉が開いているか(今のワールドの狩場で, 最初のエリアが開放済み)
		private bool _IsDoorOpen(ZenbeZo.eStageType stageType)
		{
			ZenbeZo.eStageType[] stages = (m_NowWorld == eWorld.Main) ? MAIN_STAGE : MAIN_2ND_STAGE;
			// IndexOf returns -1 when the stage is not in the current world's array.
			if(System.Array.IndexOf(stages, stageType) < 0)
			{
				return false;
			}
			// Checkpoint 0 is checked, so a door opens as soon as the first area of its stage is
			// open at the current progress.
			return Storage.ProcessManager.IsOpenCheckPoint(Storage.ProcessManager.GetInstance().process, stageType, 0);
		}

		// ワールドの表示(扉, 飼育小屋, ワールド切り替え)
		private void _CheckWorldDisplay()
		{
			for(ZenbeZo.eStageType type = ZenbeZo.eStageType.Prairie; type < ZenbeZo.eStageType.Num; type++)
			{
				UI.Button door = gameObject.transform.FindChild("Door").FindChild(type.ToString()).GetComponent<UI.Button>();
				door.touchable = _IsDoorOpen(type);
			}

			UI.Button petRoom = gameObject.transform.FindChild("PetRoom").GetComponent<UI.Button>();
			petRoom.touchable = Storage.ProcessManager.GetInstance().IsPetRoomReleased();

			UI.Button world = gameObject.transform.FindChild("World").GetComponent<UI.Button>();
			// The World button is touchable from MainStory2 on, and the MysteryBox button only at
			// MainStory1Clear, which matches the checks in _ButtonCallback.
			world.touchable = (Storage.ProcessManager.GetInstance().process >= Storage.ProcessManager.eProcess.MainStory2);

			UI.Button mysteryBox = gameObject.transform.FindChild("MysteryBox").GetComponent<UI.Button>();
			mysteryBox.touchable = (Storage.ProcessManager.GetInstance().process == Storage.ProcessManager.eProcess.MainStory1Clear);
		}

		// 新着マーク(図鑑の新しいページ, 未読のお知らせ)
		private void _CheckNewMarkDisplay()
		{
			Lib.SpriteRend libraryNew = gameObject.transform.FindChild("Option").FindChild("LibraryNew").GetComponent<Lib.SpriteRend>();
			// The library mark shows if either the monster pages or the map pages have a new page.
			libraryNew.visible = Storage.Library.GetInstance().IsLibraryExistNewPage() || Storage.Library.GetInstance().IsMapExistNewPage();

			Lib.SpriteRend newsNew = gameObject.transform.FindChild("Option").FindChild("NewsNew").GetComponent<Lib.SpriteRend>();
			// Example: with four news items the last index is 3, so a read id of 2 shows the mark
			// and 3 hides it.
			newsNew.visible = (NC.InfoPopup.NewsData.list.Count - 1 > Storage.ProcessManager.GetInstance().newsReadedID);
		}
	}
}
