/*
 * Tests the pet room's cooking list and grocery through their buttons, and PartyStorage's skill
 * and recipe rules directly. The helpers press buttons by path and button ID and read label text.
 * Every alert lives under the Alert(Clone)/ prefix: a YesNo popup confirms, then an OK popup
 * reports. FromPetMain sets the pet room's board flag and opens the target screen from there.
 * Experience, money and stock go into the storages before the screen loads, so the screen starts
 * from them.
 */
using Storage;
using UnityEngine;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class CookTests : GameTest {
		static PartyStorage Party { get { return PartyStorage.GetInstance(); } }
		static ItemStorage Items { get { return ItemStorage.GetInstance(); } }
		static ushort Mat(eMaterial m) { return ZenbeZoManager.GetMaterialID(m); }
		static string Text(string path) { return Find<UI.Label>(path).text; }
		const string Alert = "Alert(Clone)/";
		/// <summary>
		/// Setting this flag before loading CookList skips its four-page board, which the grocery
		/// and recipe tests do.
		/// </summary>
		const ulong EVENT_TUTORIAL_D = 64ul;	// the cooking board was read (TutorialBoardPopUp: Cooking)

		static void Yes() { Press(Alert + "YesNo PopUp/Yes Button", 0, 40); }
		static void Ok() { Press(Alert + "OK PopUp/OK Button", 0, 40); }
		/// <summary>
		/// For example, AlertLine("OK", 2) reads "Alert(Clone)/OK PopUp/Line2".
		/// </summary>
		static string AlertLine(string popUp, int line) { return Text(Alert + popUp + " PopUp/Line" + line); }

		/// <summary>The pet room (its first board already read), then its button ID to another screen.</summary>
		static void FromPetMain(string scene, int id) {
			// With EVENT_TUTORIAL_C set, the pet room's own board stays shut and cannot cover its
			// buttons.
			ProcessManager.GetInstance().SetEventFlag(ProcessManager.EVENT_TUTORIAL_C);
			Load("PetMain");
			Press(scene, id, 60);
			Assert.Equal(scene, Scene);
		}

		[Fact]
		public void CookListRaisesTamerAndFoodSkillsAndLearnsARecipeWithFoodExperience() {
			// 85 pays for everything this test buys: Tamer 20 leaves 65, Cut 10 leaves 55,
			// Decorate 10 leaves 45, and the salad's 40 leaves the 5 checked below.
			Party.SetFoodExp(85);
			FromPetMain("CookList", 3);
			// First visit: the cooking board (4 pages), which records its flag when closed.
			Assert.Equal("1 / 4", Text("TutorialBoard(Clone)/PopUp/Page"));
			// The last of the four Next presses, on page 4, closes the board, and closing it
			// records the flag.
			for(int i = 0; i < 4; i++) Press("TutorialBoard(Clone)/PopUp/Next Button", 1, 60);
			Assert.True(ProcessManager.GetInstance().ChkEventFlag(EVENT_TUTORIAL_D));
			Assert.Equal("85", Text("CookList/Exp"));
			// Tamer Lv1 -> 2 costs 20.
			Press("SkillTab/Tamer/Button", 10);
			Assert.Equal("必要熟練度：20", AlertLine("YesNo", 3));
			Yes();
			Ok();
			Assert.Equal(2, Party.GetTamerLv());
			Assert.Equal("Lv2", Text("CookList/SkillTab/Tamer/LV"));
			Assert.Equal("必要熟練度　40", Text("CookList/SkillTab/Tamer/Exp"));
			// Cut (row 3) Lv1 -> 2 costs 10.
			Press("SkillTab/List3/Button", 14);
			Yes();
			Ok();
			Assert.Equal(2, Party.GetFoodSkillLv(eFoodSkill.Cut));
			Assert.Equal("55", Text("CookList/Exp"));
			// 野菜サラダ (page 1, row 3) needs Cut 2 and Decorate 2 and 40 experience.
			Press("Cook Button", 2);
			Press("CookTab/RecipeList/List3/Button", 24, 10);
			Assert.Equal("野菜サラダ", Text("CookList/CookTab/Inspect/Name"));
			// The red condition line marks a requirement the party has not met yet: Decorate is
			// still Lv1.
			Assert.Equal(Color.red, Find<UI.Label>("CookList/CookTab/Inspect/Condition/List1").color);
			// A second press on the selected row tries to learn the recipe, and the alert refuses
			// it.
			Press("CookTab/RecipeList/List3/Button", 24);
			Assert.Equal("条件を満たしていない為", AlertLine("OK", 2));
			Ok();
			Press("Skill Button", 1);
			// This raises Decorate (row 4) from 1 to 2, the salad's last missing condition.
			Press("SkillTab/List4/Button", 15);
			Yes();
			Ok();
			Press("Cook Button", 2);
			Press("CookTab/RecipeList/List3/Button", 24, 10);
			Press("CookTab/Inspect/Button", 20);
			Yes();
			Assert.Equal("レシピ「野菜サラダ」を", AlertLine("OK", 2));
			Ok();
			Assert.True(Party.IsRecipeLearned(eFood.Vegetable1));
			Assert.Equal(5, Party.GetFoodExp());
			Assert.Equal("5", Text("CookList/Exp"));
			Assert.Equal(string.Empty, Text("CookList/CookTab/Inspect/Price"));
			// Pages wrap both ways.
			Press("CookTab/Page/Back", 31);
			Assert.Equal("6/6", Text("CookList/CookTab/Page/Text"));
			Press("CookTab/Page/Next", 32);
			Assert.Equal("1/6", Text("CookList/CookTab/Page/Text"));
			Press("Return Button", 0, 60);
			Assert.Equal("PetMain", Scene);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void GroceryBuysTheChosenQuantityFromMoney() {
			ProcessManager.GetInstance().SetEventFlag(EVENT_TUTORIAL_D);
			// At 100 each, three Next presses raise the quantity from 0 to 3 and the price to 300,
			// so 1000 falls to 700.
			Items.SetMoney(1000);
			FromPetMain("Grocery", 4);
			Assert.Equal("1000", Text("Grocery/Money/Value"));
			Assert.Equal("100", Text("Grocery/Food/Item/Price"));
			Press("Food/Button", 1);
			Press(Alert + "Buy PopUp/Next Button", 3, 2);
			Press(Alert + "Buy PopUp/Next Button", 3, 2);
			Press(Alert + "Buy PopUp/Next Button", 3, 2);
			Assert.Equal("300", Text(Alert + "Buy PopUp/Price"));
			Press(Alert + "Buy PopUp/Yes Button", 0);
			Assert.Equal("3個購入しました！", AlertLine("OK", 2));
			Ok();
			Assert.Equal(700, Items.GetMoney());
			Assert.Equal(3, Items.GetStackItemNum(Mat(eMaterial.PetFoodSource)));
			Assert.Equal("700", Text("Grocery/Money/Value"));
			Assert.Equal("所持数 3", Text("Grocery/Food/Item/Num"));
			Press("Return Button", 0, 60);
			Assert.Equal("PetMain", Scene);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void GroceryQuantityStopsAtMoneyAndCarryCapsAndRefusesWhatCannotBeBought() {
			// The salt is set at 997 against a carry cap of 999, so the cap binds before the money
			// does.
			Items.SetMoney(2500);
			Items.AddStackItem(Mat(eMaterial.Salt), 997);
			FromPetMain("Grocery", 4);
			// Pepper costs 3000: its button does nothing.
			Press("Pepper/Button", 7);
			Assert.Null(Engine.FindObject("Alert(Clone)"));
			// Miso (500): 2500 buys 5; the picker wraps from 0 down to 5.
			Press("Miso/Button", 6);
			// Back from 0 wraps to the most the money buys: 2500 / 500 = 5. Next from 5 wraps to
			// 0, and buying 0 changes nothing.
			Press(Alert + "Buy PopUp/Back Button", 2, 2);
			Assert.Equal("5", Text(Alert + "Buy PopUp/Num"));
			Press(Alert + "Buy PopUp/Next Button", 3, 2);
			Assert.Equal("0", Text(Alert + "Buy PopUp/Num"));
			Press(Alert + "Buy PopUp/Yes Button", 0);
			Assert.Equal(2500, Items.GetMoney());
			Assert.Equal(0, Items.GetStackItemNum(Mat(eMaterial.Miso)));
			// Salt at 997 of 999: at most 2, although the money buys 25.
			Press("Salt/Button", 3);
			// Salt costs 100 (2500 - 2300 for 2), so the money would buy 25, but only 999 - 997 =
			// 2 fit.
			Press(Alert + "Buy PopUp/Back Button", 2, 2);
			Assert.Equal("2", Text(Alert + "Buy PopUp/Num"));
			Press(Alert + "Buy PopUp/Yes Button", 0);
			Ok();
			Assert.Equal(999, Items.GetStackItemNum(Mat(eMaterial.Salt)));
			Assert.Equal(2300, Items.GetMoney());
			// With salt at its cap, its button is expected to open nothing.
			Press("Salt/Button", 3);
			Assert.Null(Engine.FindObject("Alert(Clone)"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void SkillLevelsCostTheirTableAndStopAtTen() {
			// These are the costs to go from level n to n+1 for n = 1 to 9. Level 10 is the top.
			int[] tamer = { 20, 40, 70, 120, 200, 400, 700, 1200, 2000 };
			int[] food = { 10, 25, 50, 80, 120, 180, 250, 350, 500 };
			// 19 is one short of the first Tamer cost of 20, so the level and the experience must
			// stay as they are.
			Party.SetFoodExp(19);
			Party.GrowTamerLv();
			Assert.Equal(1, Party.GetTamerLv());
			Assert.Equal(19, Party.GetFoodExp());
			// Adding FOOD_EXP_MAX on top of 19 must clamp at FOOD_EXP_MAX.
			Party.AddFoodExp(PartyStorage.FOOD_EXP_MAX);
			Assert.Equal(PartyStorage.FOOD_EXP_MAX, Party.GetFoodExp());
			int exp = PartyStorage.FOOD_EXP_MAX;
			// Each pass raises Tamer and the Create skill together; exp tracks the expected
			// balance after both costs.
			for(int lv = 1; lv < 10; lv++) {
				Assert.Equal(tamer[lv - 1], Party.GetNextTamerExp());
				Assert.Equal(food[lv - 1], Party.GetNextFoodExp(eFoodSkill.Create));
				Party.GrowTamerLv();
				Party.GrowFoodSkillLv(eFoodSkill.Create);
				exp -= tamer[lv - 1] + food[lv - 1];
				Assert.Equal(lv + 1, Party.GetTamerLv());
				Assert.Equal(lv + 1, Party.GetFoodSkillLv(eFoodSkill.Create));
				Assert.Equal(exp, Party.GetFoodExp());
			}
			// At level 10 growing does nothing, costs nothing, and the next cost reads 0.
			Party.GrowTamerLv();
			Party.GrowFoodSkillLv(eFoodSkill.Create);
			Assert.Equal(10, Party.GetTamerLv());
			Assert.Equal(10, Party.GetFoodSkillLv(eFoodSkill.Create));
			Assert.Equal(0, Party.GetNextTamerExp());
			Assert.Equal(exp, Party.GetFoodExp());
			// Raising Create must leave the other food skills at level 1.
			Assert.Equal(1, Party.GetFoodSkillLv(eFoodSkill.Grill));
			// Subtracting the maximum must clamp at 0.
			Party.AddFoodExp(-PartyStorage.FOOD_EXP_MAX);
			Assert.Equal(0, Party.GetFoodExp());
		}

		[Fact]
		public void RecipesCostTheirExperienceOnceAndFreeOnesAreKnownFromTheStart() {
			Assert.True(Party.IsRecipeLearned(eFood.PetFood));
			Assert.True(Party.IsRecipeLearned(eFood.Vegetable0));
			Assert.False(Party.IsRecipeLearned(eFood.Vegetable2));
			Assert.False(Party.IsRecipeLearned(eFood.None));
			int cost = ZenbeZoManager.GetFoodDataFromIdx((int)eFood.Vegetable2).exp;	// お漬物: 120
			// One short of the cost is refused. With cost + 5, learning twice charges only once,
			// which leaves 5.
			Party.SetFoodExp(cost - 1);
			Party.LearnRecipe(eFood.Vegetable2);
			Assert.False(Party.IsRecipeLearned(eFood.Vegetable2));
			Party.SetFoodExp(cost + 5);
			Party.LearnRecipe(eFood.Vegetable2);
			Party.LearnRecipe(eFood.Vegetable2);
			Assert.True(Party.IsRecipeLearned(eFood.Vegetable2));
			Assert.Equal(5, Party.GetFoodExp());
			// A learned recipe is refused on the list with its own message.
			ProcessManager.GetInstance().SetEventFlag(EVENT_TUTORIAL_D);
			FromPetMain("CookList", 3);
			Press("Cook Button", 2);
			Press("CookTab/RecipeList/List0/Button", 21, 10);
			// As in the first test, the second press tries to learn. For a recipe already known,
			// the refusal appears on the OK popup's third line.
			Press("CookTab/RecipeList/List0/Button", 21);
			Assert.Equal("既に習得しています", AlertLine("OK", 3));
			Assert.Empty(Engine.Errors);
		}
	}
}
