/*
 * Drives the world map through the title screen and its popups: area doors, the mystery box into
 * story 2, the shop list, gift codes, options, news, the monster and place library and the rating
 * request. Most tests first write a save with MakeSave and clear the singletons, then reach the
 * map with EnterFromTitle, so what they see comes from the loaded save. Several end by clearing
 * the singletons again and calling SaveLoad.Load, which shows that a change was written. Engine.In
 * feeds keyboard input, Engine.Lines collects printed lines such as each OpenURL, and
 * Engine.Errors must stay empty.
 */
using System.IO;
using Storage;
using UnityEngine;
using WorldMap;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class WorldMapTests : GameTest {
		/// <summary>Writes a save whose story has reached MainStory1 (story 1) or MainStory1Clear (story 2),
		/// then forgets everything, as a new start of the program would.</summary>
		static void MakeSave(int story = 1) {
			ProcessManager pm = ProcessManager.GetInstance();
			pm.Check();
			// Check before and after the tutorial boss record moves the story from the tutorial to
			// MainStory1.
			pm.UpdateStageRecord(ZenbeZoManager.GetStageID(eStage.TutorialA_Boss));
			pm.Check();
			if(story >= 2) {
				// With the five C boss records, the Check that follows marks story 1 cleared.
				foreach(eStage s in new[] { eStage.PrairieC_Boss, eStage.ForestC_Boss, eStage.DesertC_Boss, eStage.BeachC_Boss, eStage.SnowMountainC_Boss })
					pm.UpdateStageRecord(ZenbeZoManager.GetStageID(s));
				pm.Check();
			}
			// Saving before ResetSingletons means the test can then reach the map only through
			// what the save holds.
			SaveLoad.GetInstance().Save();
			ResetSingletons();
		}

		/// <summary>Title, Start: the world map of the save.</summary>
		static void EnterFromTitle() {
			Load("Title");
			Press("Start", 0, 60);
			Assert.Equal("WorldMap", Scene);
		}

		/// <summary>
		/// The object is looked up before Find, so an absent object counts as not touchable.
		/// </summary>
		static bool Touchable(string path) { return !ReferenceEquals(Engine.FindObject(path), null) && Find<UI.Button>(path).touchable; }

		/// <summary>Shop, Code Button, and the code typed on the keyboard: the message shown.</summary>
		static string EnterCode(string code) {
			Press("Shop", 1);
			// The code is read from Engine.In as one line, so it must be set before the Code
			// Button press.
			Engine.In = new StringReader(code + "\n");
			Press("Code Button", 1);
			// Line1 of the OK popup is the line the outcomes differ in; both popups are closed so
			// the next call starts again from the map.
			string msg = Find<UI.Label>("Alert(Clone)/OK PopUp/Line1").text;
			Press("Alert(Clone)/OK PopUp/OK Button", 0);
			Press("Shop(Clone)/PopUp/Return Button", 0);
			return msg;
		}

		[Fact]
		public void FromTitleTheDoorOffersOnlyOpenAreasAndTheChosenOneStartsTheHunt() {
			// With only the tutorial boss cleared, the prairie door is open but the temple door,
			// the pet room and the World button are not.
			MakeSave();
			EnterFromTitle();
			Assert.True(Touchable("Door/Prairie"));
			Assert.False(Touchable("Door/YokaiTemple"));
			Assert.False(Touchable("PetRoom"));
			Assert.False(Touchable("World"));
			Assert.Empty(Engine.Errors);

			Press("Door/Prairie", 100 + (int)eStageType.Prairie);
			Assert.Equal("「安らぎの大草原」から開始します。", Find<UI.Label>("Door(Clone)/PopUp/Area0/Explain").text);
			Assert.False(Touchable("Door(Clone)/PopUp/Area1/Button"));
			// Area1 is not touchable, so pressing it leaves the scene on the map; Area0 then
			// starts the hunt at PrairieA_1.
			Press("Door(Clone)/PopUp/Area1/Button", 3);
			Assert.Equal("WorldMap", Scene);
			Press("Door(Clone)/PopUp/Area0/Button", 2);
			Assert.Equal("Hunting", Scene);
			Assert.Equal(ZenbeZoManager.GetStageID(eStage.PrairieA_1), Hunting.HuntingScene.GetStartStage());
		}

		[Fact]
		public void TheMysteryBoxOpensStory2AndAfterTheAreaBossTheNextAreaOpensInTheSecondWorldWithAWayBack() {
			// MakeSave(2) leaves story 1 cleared, so the World button is still closed and the
			// mystery box runs the Demo scene, which moves the process to MainStory2.
			MakeSave(2);
			EnterFromTitle();
			Assert.False(Touchable("World"));
			Press("MysteryBox", 5, 60);
			Assert.Equal("Demo", Scene);
			Assert.Equal(ProcessManager.eProcess.MainStory2, ProcessManager.GetInstance().process);
			Press("Skip", 1);
			Press("YesNo PopUp/Yes Button", 0, 60);
			Assert.Equal("WorldMap", Scene);
			Assert.True(Touchable("Door/YokaiTemple"));
			// The prairie A boss record closes the prairie door on this map; World switches the
			// map, where the prairie door is open and its second area starts the hunt at
			// PrairieB_1.
			ProcessManager.GetInstance().UpdateStageRecord(ZenbeZoManager.GetStageID(eStage.PrairieA_Boss));
			Assert.False(Touchable("Door/Prairie"));
			Press("World", 4);
			Assert.True(Touchable("Door/Prairie"));
			Assert.False(Touchable("Door/YokaiTemple"));
			Press("Door/Prairie", 100 + (int)eStageType.Prairie);
			Press("Door(Clone)/PopUp/Area1/Button", 3);
			Assert.Equal("Hunting", Scene);
			Assert.Equal(ZenbeZoManager.GetStageID(eStage.PrairieB_1), Hunting.HuntingScene.GetStartStage());
		}

		[Fact]
		public void ShopPopUpLeadsToEachShopAndEquipToItsScene() {
			MakeSave();
			string[] shops = { "Pub", "RepairShop", "RecycleShop", "PartsShop", "RMTShop" };
			for(int i = 0; i < shops.Length; i++) {
				Load("WorldMap");
				Press("Shop", 1);
				// The rows of the shop list follow the order of shops, each leading to the scene
				// named there.
				Press("Shop(Clone)/PopUp/List" + i + "/Button", 2 + i);
				Assert.Equal(shops[i], Scene);
			}
			Load("WorldMap");
			Press("Equip", 2);
			Assert.Equal("Equip", Scene);
		}

		[Fact]
		public void AGiftCodeGivesItsRewardOnceThenIsRefusedAsUsedAndAWrongOneIsRefused() {
			MakeSave();
			EnterFromTitle();
			// After the gift the count from GetRestTotalEquipNum falls by one; the used and
			// wrong-code refusals leave it there.
			int rest = ItemStorage.GetInstance().GetRestTotalEquipNum();
			// The line shown is the second line of the code's gain message; a repeat gets the used
			// message and the lower-case code the wrong-code one, so codes are compared
			// case-sensitively.
			Assert.Equal(CodeInput.GetGainMessage(CodeInput.ARIVIA_CODE).Split('\n')[1], EnterCode(CodeInput.ARIVIA_CODE));
			Assert.Equal(rest - 1, ItemStorage.GetInstance().GetRestTotalEquipNum());
			Assert.Equal("そのアイテムコードは", EnterCode(CodeInput.ARIVIA_CODE));
			Assert.Equal("コードが間違っています。", EnterCode(CodeInput.ARIVIA_CODE.ToLower()));
			Assert.Equal(rest - 1, ItemStorage.GetInstance().GetRestTotalEquipNum());
			Assert.Empty(Engine.Errors);

			// The reward was saved with the code's flag.
			ResetSingletons();
			SaveLoad.GetInstance().Load();
			Assert.True(ProcessManager.GetInstance().ChkCodeFlag(ProcessManager.CODE_ARIVIA));
		}

		[Fact]
		public void ACodeWhoseRewardWouldOverflowIsRefusedAndStaysUnused() {
			// With 99 tickets the code's reward would overflow: CheckAndPresent returns Overflow
			// and sets no flag; at 98 it succeeds and the count comes back to 99, so the reward is
			// one ticket.
			ItemStorage.GetInstance().AddMatTicket(99);
			Assert.Equal(CodeInput.eError.Overflow, CodeInput.CheckAndPresent(CodeInput.ANDROID_RELEASE_CODE));
			Assert.False(ProcessManager.GetInstance().ChkCodeFlag(ProcessManager.CODE_ANDROID_RELEASE));
			ItemStorage.GetInstance().AddMatTicket(-1);
			Assert.Equal(CodeInput.eError.None, CodeInput.CheckAndPresent(CodeInput.ANDROID_RELEASE_CODE));
			Assert.Equal(99, ItemStorage.GetInstance().GetMatTicket());
			// The two top-10 codes each give their own keepsake under their own flag.
			Assert.Equal(CodeInput.eError.None, CodeInput.CheckAndPresent(CodeInput.TOP10ITEM_IOS_CODE));
			Assert.True(ProcessManager.GetInstance().ChkCodeFlag(ProcessManager.CODE_IOS));
			Assert.Equal(CodeInput.eError.None, CodeInput.CheckAndPresent(CodeInput.TOP10ITEM_ANDROID_CODE));
			Assert.Equal(CodeInput.eError.Used, CodeInput.CheckAndPresent(CodeInput.TOP10ITEM_IOS_CODE));
			Assert.Equal(CodeInput.eError.MissCode, CodeInput.CheckAndPresent(""));
		}

		[Fact]
		public void MuteAndBattleSpeedAreKeptByTheSaveAndTheSiteLinksAreOpened() {
			MakeSave();
			EnterFromTitle();
			Press("Option", 0);
			// One press each mutes and switches the battle speed to Fast; Site and Help each print
			// an OpenURL line.
			Press("Option(Clone)/PopUp/Sound/Button", 1);
			Press("Option(Clone)/PopUp/Speed/Button", 2);
			Press("Option(Clone)/PopUp/Site/Button", 3);
			Press("Option(Clone)/PopUp/Help/Button", 4);
			Press("Option(Clone)/PopUp/Return Button", 0);
			Assert.Contains(Engine.Lines, l => l.StartsWith("OpenURL http://") && l.EndsWith("/matagi/"));
			Assert.Contains(Engine.Lines, l => l.StartsWith("OpenURL http://") && l.EndsWith("/kyouhon.html"));

			// After the reset the title loads the save, so mute and speed come back from it,
			// showing the option presses were saved.
			ResetSingletons();
			EnterFromTitle();
			Assert.True(Option.GetInstance().mute);
			Assert.Equal(Option.eBattleSpeed.Fast, Option.GetInstance().battleSpeed);
			// A second press turns each back.
			Press("Option", 0);
			Press("Option(Clone)/PopUp/Sound/Button", 1);
			Press("Option(Clone)/PopUp/Speed/Button", 2);
			Assert.False(Option.GetInstance().mute);
			Assert.Equal(Option.eBattleSpeed.Normal, Option.GetInstance().battleSpeed);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void NewsHandedToTheServiceIsShownItsLinkOpenedAndItsReadIdSaved() {
			MakeSave();
			// NewsData.list is static, so it is cleared before the test and again in finally,
			// keeping these entries from other tests.
			NC.InfoPopup.NewsData.list.Clear();
			try {
				EnterFromTitle();
				Press("Option", 0);
				Press("Option(Clone)/PopUp/News/Button", 5, 60);
				// With no news the button opens no popup.
				Assert.True(ReferenceEquals(Engine.FindObject("NCNewsPopUp(Clone)"), null));

				// Of the two entries the popup shows the second; closing it stores 1 as the read
				// ID, which the last assert finds in the save.
				NC.InfoPopup.NewsData.list.Add(new NC.InfoPopup.NewsData { Title = "old", Message = "old news" });
				NC.InfoPopup.NewsData.list.Add(new NC.InfoPopup.NewsData { Title = "お知らせ", Message = "新しいお知らせです。", MoveUrl = "http://news.example/1" });
				Load("WorldMap");
				// The NewsNew mark shows while unread news exists and is hidden once the popup
				// closes.
				Assert.True(Find<Lib.SpriteRend>("WorldMap/Option/NewsNew").visible);
				Press("Option", 0);
				Press("Option(Clone)/PopUp/News/Button", 5, 60);
				Assert.Equal("お知らせ", Find<UI.Label>("NCNewsPopUp(Clone)/PopUp/Title").text);
				Assert.Equal("新しいお知らせです。", Find<UI.Label>("NCNewsPopUp(Clone)/PopUp/Text/Line0").text);
				Press("NCNewsPopUp(Clone)/PopUp/ScreenShot Button", 1);
				Assert.Contains("OpenURL http://news.example/1", Engine.Lines);
				Press("NCNewsPopUp(Clone)/PopUp/Close Button", 0, 60);
				Assert.False(Find<Lib.SpriteRend>("WorldMap/Option/NewsNew").visible);
				Assert.Empty(Engine.Errors);

				ResetSingletons();
				SaveLoad.GetInstance().Load();
				Assert.Equal(1, ProcessManager.GetInstance().newsReadedID);
			} finally {
				NC.InfoPopup.NewsData.list.Clear();
			}
		}

		[Fact]
		public void TheLibraryShowsMonsterPagesAndThePlacePagesOpenedSoFar() {
			MakeSave();
			ushort rabbit = ZenbeZoManager.GetEnemyID(eEnemy.HeatRabbit);
			// The save is loaded again so that Encounter and Inspect are added to it and saved
			// before the reset.
			SaveLoad.GetInstance().Load();
			Library.GetInstance().Encounter(rabbit);
			Library.GetInstance().Inspect(rabbit);
			SaveLoad.GetInstance().Save();
			ResetSingletons();
			EnterFromTitle();
			Assert.True(Library.GetInstance().IsLibraryNew(rabbit));

			Press("Option", 0);
			Press("Option(Clone)/PopUp/Library/Button", 6, 60);
			// The count shows 1 of eEnemy.Num, and pages hold 20 faces each, so the page count
			// rounds up: with 45 enemies, (45 + 19) / 20 = 3.
			Assert.Equal("確認数　1/" + (int)eEnemy.Num, Find<UI.Label>("Library(Clone)/PopUp/Monster/ListNum").text);
			Assert.Equal("1 / " + (((int)eEnemy.Num + 19) / 20), Find<UI.Label>("Library(Clone)/PopUp/Page/Text").text);
			int slot = ZenbeZoManager.GetEnemyIdx(rabbit);	// the first page lists eEnemy 0 to 19
			Assert.InRange(slot, 0, 19);
			// Opening a face's detail marks its page read.
			Press("Library(Clone)/PopUp/Monster/FaceList/List" + slot + "/Button", 100 + slot);
			Assert.Equal(ZenbeZoManager.GetName(rabbit), Find<UI.Label>("Library(Clone)/PopUp/LibDetail/PopUp/Param Window/Name").text);
			Assert.False(Library.GetInstance().IsLibraryNew(rabbit));

			// Places: story 1 without records opens the tutorial and the first area of the five
			// grounds, pages 1 to 6; Next from the last wraps to the first.
			Press("Library(Clone)/PopUp/Place Button", 2);
			// The place tab opens at map page 0, which is then no longer new; Back from the first
			// page wraps to No.6, the SnowMountainA_1 area.
			Assert.Equal("洞窟　狩場・壱", Find<UI.Label>("Library(Clone)/PopUp/Place/Caption").text);
			Assert.False(Library.GetInstance().IsMapNew(0));
			Press("Library(Clone)/PopUp/Page/Back Button", 4);
			Assert.Equal("No.6", Find<UI.Label>("Library(Clone)/PopUp/Place/No").text);
			Assert.Equal(ZenbeZoManager.GetSubStageName(ZenbeZoManager.GetStageID(eStage.SnowMountainA_1)), Find<UI.Label>("Library(Clone)/PopUp/Place/Name").text);
			Press("Library(Clone)/PopUp/Page/Next Button", 5);
			Assert.Equal("No.1", Find<UI.Label>("Library(Clone)/PopUp/Place/No").text);
			Press("Library(Clone)/PopUp/Return Button", 0, 60);
			Assert.True(ReferenceEquals(Engine.FindObject("Library(Clone)"), null));
			Assert.Empty(Engine.Errors);

			// Closing saved what was read.
			ResetSingletons();
			SaveLoad.GetInstance().Load();
			Assert.False(Library.GetInstance().IsLibraryNew(rabbit));
			Assert.False(Library.GetInstance().IsMapNew(5));
			Assert.True(Library.GetInstance().IsMapNew(6));
		}

		[Fact]
		public void TheReviewRequestShowsOnTheNextVisitAndNoMoreOnceAccepted() {
			MakeSave();
			EnterFromTitle();
			// No rating request shows unless SetIsDisplayReview was called before the map loads;
			// Cancel closes it and the next load shows none.
			Assert.True(ReferenceEquals(Engine.FindObject("Review(Clone)"), null));

			WorldMapScene.SetIsDisplayReview();
			Load("WorldMap");
			Assert.Equal("ストアレビューのお願い", Find<UI.Label>("Review(Clone)/PopUp/Caption").text);
			Press("Review(Clone)/PopUp/Cancel Button", 1, 60);
			Assert.True(ReferenceEquals(Engine.FindObject("Review(Clone)"), null));
			Load("WorldMap");
			Assert.True(ReferenceEquals(Engine.FindObject("Review(Clone)"), null));

			WorldMapScene.SetIsDisplayReview();
			Load("WorldMap");
			// The link button prints an OpenURL for the store page and sets the accepted event
			// flag in the save, after which SetIsDisplayReview no longer brings up the request.
			Press("Review(Clone)/PopUp/Link Button", 0, 120);
			Assert.Contains(Engine.Lines, l => l.StartsWith("OpenURL https://play.google.com/"));
			Assert.True(ReferenceEquals(Engine.FindObject("Review(Clone)"), null));
			Assert.Empty(Engine.Errors);

			ResetSingletons();
			SaveLoad.GetInstance().Load();
			Assert.True(ProcessManager.GetInstance().ChkEventFlag(ProcessManager.EVENT_REVIEW_OK));
			WorldMapScene.SetIsDisplayReview();
			Load("WorldMap");
			Assert.True(ReferenceEquals(Engine.FindObject("Review(Clone)"), null));
		}
	}
}
