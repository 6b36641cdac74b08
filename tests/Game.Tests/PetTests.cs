using System.IO;
using Storage;
using UnityEngine;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class PetTests : GameTest {
		static PartyStorage Party { get { return PartyStorage.GetInstance(); } }
		static ItemStorage Items { get { return ItemStorage.GetInstance(); } }
		static ushort Pet(ePet p) { return ZenbeZoManager.GetPetID(p); }
		static ushort Food(eFood f) { return ZenbeZoManager.GetFoodID(f); }
		static ushort Mat(eMaterial m) { return ZenbeZoManager.GetMaterialID(m); }
		static string Text(string path) { return Find<UI.Label>(path).text; }
		const string Alert = "Alert(Clone)/";
		const ushort RiceRabbitCapture = 20736;	// もちうさぎ (生け捕り): raises ePet.RiceRabbit
		const ushort CherryRabbitCapture = 20740;	// さくらもちうさぎ: tamer level 2

		/// <summary>Six bosses beaten past the tutorial: the world map's pet room is open.</summary>
		static void PetRoomOpen(bool tutorialSeen = true) {
			ProcessManager pm = ProcessManager.GetInstance();
			pm.Check();
			eStage[] bosses = { eStage.TutorialA_Boss, eStage.PrairieA_Boss, eStage.PrairieB_Boss, eStage.PrairieC_Boss, eStage.PrairieD_Boss, eStage.ForestA_Boss };
			foreach(eStage s in bosses) pm.UpdateStageRecord(ZenbeZoManager.GetStageID(s));
			pm.Check();
			if(tutorialSeen) pm.SetEventFlag(ProcessManager.EVENT_TUTORIAL_C);
		}

		static void EnterFromWorldMap() {
			Load("WorldMap");
			Press("PetRoom", 3, 60);
			Assert.Equal("PetMain", Scene);
		}

		static void Yes() { Press(Alert + "YesNo PopUp/Yes Button", 0, 40); }
		static void Ok() { Press(Alert + "OK PopUp/OK Button", 0, 40); }
		static string AlertLine(string popUp, int line) { return Text(Alert + popUp + " PopUp/Line" + line); }

		static void Cage(int idx, ePet pet, int loyalty, eFood food) {
			Party.AddStudent(Pet(pet), idx);
			PartyStorage.stCage c = Party.GetStudentFromIdx(idx);
			c.loyalty = loyalty;
			Party.SetStudent(c, idx);
			if(food != eFood.None) Party.AddStudentFood(Food(food), 0, idx);
		}

		[Fact]
		public void EntryFromWorldMapFeedsByHuntTimeShowsTheFirstVisitBoardsAndSaves() {
			PetRoomOpen(false);
			Cage(0, ePet.RiceRabbit, 3, eFood.PetFood);
			Party.AddBattlePastTime(12);
			EnterFromWorldMap();
			// 12 turns: the food (100, 10 a turn) is eaten up, +5 loyalty capped at the creature's 5, 2 turns hungry.
			PartyStorage.stCage c = Party.GetStudentFromIdx(0);
			Assert.Equal(5, c.loyalty);
			Assert.Equal(0, c.foodID);
			Assert.Equal(2, c.hungry);
			Assert.Equal(0, Party.GetBattlePastTime());
			Assert.Equal("5/5", Text("PetMain/Target0/Window/Loyalty Value"));
			Assert.True(File.Exists(Path.Combine(FilesDir, "Data.bin")));
			// The first visit shows the pet room board (5 pages), not the diary; closing it records the flag.
			Assert.Equal("1 / 5", Text("TutorialBoard(Clone)/PopUp/Page"));
			Assert.Null(Engine.FindObject("GrowDiary(Clone)"));
			for(int i = 0; i < 5; i++) Press("TutorialBoard(Clone)/PopUp/Next Button", 1, 60);
			Assert.Null(Engine.FindObject("TutorialBoard(Clone)"));
			Assert.True(ProcessManager.GetInstance().ChkEventFlag(ProcessManager.EVENT_TUTORIAL_C));
			// Next visit: a full-loyalty creature brings the second board (4 pages), then the diary.
			Party.AddBattlePastTime(1);
			Press("Return", 0, 60);
			Assert.Equal("WorldMap", Scene);
			Press("PetRoom", 3, 60);
			Assert.Equal("1 / 4", Text("TutorialBoard(Clone)/PopUp/Page"));
			for(int i = 0; i < 4; i++) Press("TutorialBoard(Clone)/PopUp/Next Button", 1, 90);
			Assert.True(ProcessManager.GetInstance().ChkEventFlag(ProcessManager.EVENT_TUTORIAL_E));
			Assert.Equal("1.もちうさぎ", Text("GrowDiary(Clone)/PopUp/List0/Name"));
			Press("GrowDiary(Clone)/PopUp/OK Button", 0);
			Assert.Null(Engine.FindObject("GrowDiary(Clone)"));
			// Reloading the save gives back what the visit left.
			ResetSingletons();
			SaveLoad.GetInstance().Load();
			Assert.Equal(5, Party.GetStudentFromIdx(0).loyalty);
			Assert.Equal(0, Party.GetBattlePastTime());
			Assert.True(ProcessManager.GetInstance().ChkEventFlag(ProcessManager.EVENT_TUTORIAL_E));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ABoardOpenedFromTheCloseOfAnotherOpensInFull() {
			PetRoomOpen(false);
			EnterFromWorldMap();
			Tutorial.TutorialBoardPopUp board = Find<Tutorial.TutorialBoardPopUp>("PetMain");
			board.callback = type => board.Generate(Tutorial.TutorialBoardPopUp.eType.PetClear);
			for(int i = 0; i < 5; i++) Press("TutorialBoard(Clone)/PopUp/Next Button", 1, 60);
			Engine.Frames(60);
			Assert.Equal("1 / 4", Text("TutorialBoard(Clone)/PopUp/Page"));
			Assert.Equal(1f, Find<Lib.Trans>("TutorialBoard(Clone)/PopUp").scaleX);
		}

		[Fact]
		public void PensUnlockWithTicketsTakeACreatureFoodAndLetThemGo() {
			PetRoomOpen();
			Items.AddMatTicket(4);
			Items.AddStackItem(RiceRabbitCapture, 1);
			Items.AddStackItem(Mat(eMaterial.PetFoodSource), 2);
			EnterFromWorldMap();
			// Pen 2 (the third) is locked: 3 tickets unlock it.
			Press("Target2/Pet/Button", 104);
			Assert.Equal("ここは3番目の飼育場です。", AlertLine("YesNo", 0));
			Yes();
			Ok();
			Assert.False(Party.IsExpandablePetPlace(2));
			Assert.Equal(1, Items.GetMatTicket());
			// The empty pen takes a captured creature: select it, then Set.
			Press("Target2/Pet/Button", 104);
			Press("PetSelect(Clone)/PopUp/SetList/List0/Button", 2, 10);
			Assert.Equal("もちうさぎ", Text("PetSelect(Clone)/PopUp/Status/Name"));
			Press("PetSelect(Clone)/PopUp/Status/Set", 1);
			Yes();
			Assert.Equal(Pet(ePet.RiceRabbit), Party.GetStudentFromIdx(2).petID);
			Assert.Equal(0, Items.GetStackItemNum(RiceRabbitCapture));
			Assert.Equal("3.もちうさぎ", Text("PetMain/Target2/Window/Name"));
			// Food: the all-purpose feed costs one feed source.
			Press("Target2/Food/Button", 105);
			Press("PetFoodSelect(Clone)/PopUp/List0/Inspect/Button", 1);
			Assert.Equal("万能エサを", AlertLine("YesNo", 1));
			Yes();
			Assert.Equal("作成した！", AlertLine("OK", 2));
			Ok();
			Assert.Equal(Food(eFood.PetFood), Party.GetStudentFromIdx(2).foodID);
			Assert.Equal(100, Party.GetStudentFromIdx(2).foodRest);
			Assert.Equal(1, Items.GetStackItemNum(Mat(eMaterial.PetFoodSource)));
			// The food button of a fed pen throws the food away.
			Press("Target2/Food/Button", 105);
			Press("ReleaseFood(Clone)/PopUp/Yes Button", 0);
			Assert.Equal("万能エサを", AlertLine("OK", 1));
			Ok();
			Assert.Equal(0, Party.GetStudentFromIdx(2).foodID);
			// The creature button of a pen not yet loyal lets it go.
			Press("Target2/Pet/Button", 104);
			Press("ReleasePet(Clone)/PopUp/Yes Button", 0);
			Ok();
			Assert.Equal(0, Party.GetStudentFromIdx(2).petID);
			Assert.True(Party.GetStudentFromIdx(2).isUnlocked);
			// Pen 3 with one ticket left: the paid shop is offered instead.
			Press("Target3/Pet/Button", 106);
			Assert.Equal("素材交換券が足りません。", AlertLine("YesNo", 0));
			Yes();
			Engine.Frames(30);
			Assert.Equal("RMTShop", Scene);
			Assert.True(Party.IsExpandablePetPlace(3));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void LoyalCreatureBecomesAHuntingDogSeasoningFeedsEveryPenAndTheBasketGivesEggs() {
			PetRoomOpen();
			Cage(0, ePet.RiceRabbit, 5, eFood.None);
			Cage(1, ePet.RiceRabbit, 1, eFood.PetFood);
			Items.AddAjinotomo(1);
			Items.AddEgg(Mat(eMaterial.Egg), 2);
			EnterFromWorldMap();
			// A full-loyalty creature: its food button refuses, its creature button makes it a hunting dog.
			Press("Target0/Food/Button", 101);
			Assert.Equal("すでに忠誠心は最大です。", AlertLine("OK", 1));
			Ok();
			Press("Target0/Pet/Button", 100);
			Yes();
			Assert.Equal("猟犬にしました！", AlertLine("OK", 2));
			Ok();
			Assert.Equal(1, Items.GetPetNum());
			Assert.Equal(Pet(ePet.RiceRabbit), Items.GetPet(0));
			Assert.Equal(0, Party.GetStudentFromIdx(0).petID);
			// One seasoning: the food in every pen is eaten at once.
			Press("Ajinotomo", 1);
			Yes();
			Ok();
			Assert.Equal(0, Items.GetAjinotomo());
			Assert.Equal(5, Party.GetStudentFromIdx(1).loyalty);
			Assert.Equal(0, Party.GetStudentFromIdx(1).foodID);
			Assert.Equal("残 0個", Text("PetMain/RestAji"));
			// Without seasoning the paid shop is offered.
			Press("Ajinotomo", 1);
			Assert.Equal("味の友を持っていません。", AlertLine("YesNo", 1));
			Press(Alert + "YesNo PopUp/No Button", 1, 40);
			// The basket: the eggs go to the items.
			Press("Egg/Button", 5);
			Assert.Equal("新鮮たまご : 2個", Text("GetEgg(Clone)/PopUp/List0/Name"));
			Press("GetEgg(Clone)/PopUp/OK Button", 0);
			Assert.Equal(0, Items.GetEggDataNum());
			Assert.Equal(2, Items.GetStackItemNum(Mat(eMaterial.Egg)));
			Press("Egg/Button", 5);
			Assert.Equal("ざるの中は", AlertLine("OK", 1));
			Ok();
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PetListPagesReleasesForEggsAndExpandsWithATicket() {
			PetRoomOpen();
			for(int i = 0; i < 8; i++) Items.AddPet(Pet(ePet.RiceRabbit));
			Items.AddPet(Pet(ePet.HeatRabbit));
			Items.AddMatTicket(1);
			Load("PetMain");
			Press("PetList", 2, 60);
			Assert.Equal("PetList", Scene);
			Assert.Equal("1/2", Text("PetList/Page"));
			Press("Next", 4);
			Assert.Equal("2/2", Text("PetList/Page"));
			Press("PetList/List0/Button", 100);
			Assert.Equal("やきもちうさぎ", Text("PetList/Status/Name"));
			Press("Status/Release", 2);
			Yes();
			stPetData data = ZenbeZoManager.GetPetData(Pet(ePet.HeatRabbit));
			Assert.Equal(8, Items.GetPetNum());
			Assert.Equal(data.restEggNum, Items.GetStackItemNum(Mat(data.egg)));
			Ok();
			// A ticket expands the list by 8 (16 -> 24); without one the paid shop is offered.
			Press("Expand", 1);
			Yes();
			Assert.Equal(24, Items.GetPetListMax());
			Assert.Equal(0, Items.GetMatTicket());
			Ok();
			Assert.Equal("最大24匹まで", Text("PetList/ContentMax"));
			Press("Expand", 1);
			Assert.Equal("素材交換券が足りません。", AlertLine("YesNo", 0));
			Press(Alert + "YesNo PopUp/No Button", 1, 40);
			Press("Return", 0, 60);
			Assert.Equal("PetMain", Scene);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void HungerAndLoyaltyFollowTheTimePassedAndTheSeasoning() {
			Cage(0, ePet.RiceRabbit, 0, eFood.PetFood);	// 万能エサ: +5 loyalty, lasts 10 turns
			Cage(1, ePet.RiceRabbit, 0, eFood.None);
			Cage(2, ePet.RiceRabbit, 5, eFood.PetFood);	// already at its maximum
			Party.CheckHungry(4);
			Assert.Equal(60, Party.GetStudentFromIdx(0).foodRest);
			Assert.Equal(0, Party.GetStudentFromIdx(0).loyalty);
			Assert.Equal(4, Party.GetStudentFromIdx(1).hungry);
			Assert.Equal(100, Party.GetStudentFromIdx(2).foodRest);
			Party.CheckHungry(9);
			PartyStorage.stCage c = Party.GetStudentFromIdx(0);
			Assert.Equal(5, c.loyalty);
			Assert.Equal(3, c.hungry);
			Assert.Equal(0, c.foodID);
			Assert.False(c.IsRestFood());
			Assert.True(c.IsLoyaltyMax());
			Assert.Equal(13, Party.GetStudentFromIdx(1).hungry);
			Assert.True(Party.IsExistLoyaltyMax());
			// The seasoning digests food at once; a pen without food or a loyal pet is left alone.
			Cage(3, ePet.Crane, 8, eFood.ExPetFood);	// +200 loyalty, capped at 10
			Party.MakeHungry(1);
			Party.MakeHungry(2);
			Party.MakeHungry(3);
			Assert.Equal(10, Party.GetStudentFromIdx(3).loyalty);
			Assert.Equal(0, Party.GetStudentFromIdx(3).foodID);
			Assert.Equal(100, Party.GetStudentFromIdx(2).foodRest);
			Assert.Equal(13, Party.GetStudentFromIdx(1).hungry);
			// Letting a creature go keeps a bought pen open and the first two always open.
			Party.ExpandPetPlace(3);
			Party.ClearStudent(3);
			Party.ClearStudent(0);
			Assert.True(Party.GetStudentFromIdx(3).isUnlocked);
			Assert.True(Party.GetStudentFromIdx(0).isUnlocked);
			Assert.False(Party.ExpandPetPlace(3));
		}

		[Fact]
		public void FoodNeedsItsRecipeAndMaterialsAndGivesExperience() {
			PetRoomOpen();
			Cage(0, ePet.RiceRabbit, 0, eFood.None);
			Items.AddStackItem(Mat(eMaterial.Carrot), 1);
			Items.AddStackItem(Mat(eMaterial.Salt), 1);
			EnterFromWorldMap();
			// Row 2 is 野菜汁 (Vegetable0): carrot + salt, +20 experience.
			Press("Target0/Food/Button", 101);
			Press("PetFoodSelect(Clone)/PopUp/List2/Inspect/Button", 3);
			Yes();
			Assert.Equal("熟練度 20 を獲得！", AlertLine("OK", 3));
			Ok();
			Assert.Equal(20, Party.GetFoodExp());
			Assert.Equal(Food(eFood.Vegetable0), Party.GetStudentFromIdx(0).foodID);
			Assert.Equal(0, Items.GetStackItemNum(Mat(eMaterial.Carrot)));
			Assert.Equal(0, Items.GetStackItemNum(Mat(eMaterial.Salt)));
			// Materials missing: refused.
			Press("Target0/Food/Button", 101);
			Press("ReleaseFood(Clone)/PopUp/Yes Button", 0);
			Ok();
			Press("Target0/Food/Button", 101);
			Press("PetFoodSelect(Clone)/PopUp/List2/Inspect/Button", 3);
			Assert.Equal("材料が足りません", AlertLine("OK", 2));
			Ok();
			// A recipe not learned (野菜サラダ, row 3) does nothing at all.
			Press("PetFoodSelect(Clone)/PopUp/List3/Inspect/Button", 4);
			Assert.Null(Engine.FindObject("Alert(Clone)"));
			Press("PetFoodSelect(Clone)/PopUp/Cancel Button", 0);
			Assert.Equal(0, Party.GetStudentFromIdx(0).foodID);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EggsChargeWithTimeOnlyWhileTheBasketIsEmptyAndHatchFromOwnedPets() {
			// No pets: the charge fills (8) and empties without eggs.
			Assert.False(Items.ChargeEggPower(8));
			Items.AddPet(Pet(ePet.GoldenBug));	// 黄金蟲: drops its egg on every roll (rate 1000 of 1000)
			Assert.False(Items.ChargeEggPower(7));
			Assert.Equal(0, Items.GetEggDataNum());
			Assert.True(Items.ChargeEggPower(1));
			stPetData bug = ZenbeZoManager.GetPetData(Pet(ePet.GoldenBug));
			Assert.Equal(1, Items.GetEggDataNum());
			Assert.Equal(Mat(bug.egg), Items.GetEgg(0).id);
			Assert.Equal(2 * bug.dropEggNum, Items.GetEgg(0).num);
			// Eggs in the basket stop the charge.
			Assert.False(Items.ChargeEggPower(100));
			Items.ClearEgg();
			Assert.False(Items.ChargeEggPower(7));
			Assert.True(Items.ChargeEggPower(1));
		}

		[Fact]
		public void CreatureNeedsTheTamerLevelAndTheDiaryTellsOfNewEggs() {
			PetRoomOpen();
			Items.AddStackItem(CherryRabbitCapture, 1);
			Items.AddPet(Pet(ePet.GoldenBug));
			Cage(0, ePet.RiceRabbit, 0, eFood.PetFood);
			Party.AddBattlePastTime(8);
			EnterFromWorldMap();
			// 8 turns: the charge is full and the bug always drops; the food went from 100% to 20%.
			Assert.Equal("猟犬の寝床に卵を見つけました！", Text("GrowDiary(Clone)/PopUp/Message"));
			Assert.Equal("100%", Text("GrowDiary(Clone)/PopUp/List0/FoodRest/Before"));
			Assert.Equal("20%", Text("GrowDiary(Clone)/PopUp/List0/FoodRest/After"));
			Assert.Equal("必要忠誠心:5", Text("GrowDiary(Clone)/PopUp/List0/Goal"));
			Press("GrowDiary(Clone)/PopUp/OK Button", 0);
			Assert.Null(Engine.FindObject("GrowDiary(Clone)"));
			// さくらもちうさぎ needs tamer level 2: at level 1 it is refused.
			Press("Target1/Pet/Button", 102);
			Press("PetSelect(Clone)/PopUp/SetList/List0/Button", 2, 10);
			Press("PetSelect(Clone)/PopUp/SetList/List0/Button", 2);
			Assert.Equal("調教Lvが足りません", AlertLine("OK", 2));
			Ok();
			Assert.Equal(0, Party.GetStudentFromIdx(1).petID);
			Assert.Equal(1, Items.GetStackItemNum(CherryRabbitCapture));
			Assert.Empty(Engine.Errors);
		}
	}
}
