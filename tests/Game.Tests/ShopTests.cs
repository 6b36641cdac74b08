/*
 * Tests the world map's five shops through their scenes: each test seeds ItemStorage directly,
 * opens a shop with OpenShop, presses its buttons, then checks the storage singletons and the
 * labels the scene shows. OpenShop first calls GrownUpParty, which records the tutorial boss, so
 * the WorldMap scene loads for a party past the tutorial. Several tests end with BackToWorldMap,
 * which also asserts that the engine logged no errors. The trade-in price and cart level tests
 * call ItemStorage and ZenbeZoManager without any scene.
 */
using Storage;
using UnityEngine;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class ShopTests : GameTest {
		static ItemStorage St { get { return ItemStorage.GetInstance(); } }
		static ushort Mat(eMaterial m) { return ZenbeZoManager.GetMaterialID(m); }
		static ushort Item(eItem i) { return ZenbeZoManager.GetItemID(i); }
		static ushort Weapon(eWeapon w) { return ZenbeZoManager.GetWeaponID(w); }
		static string Text(string path) { return Find<UI.Label>(path).text; }
		static bool Exists(string path) { return Engine.FindObject(path) != null; }
		const string Alert = "Alert(Clone)/";

		/// <summary>A party past the tutorial (its two hunters), as the title screen leaves it for the world map.</summary>
		internal static void GrownUpParty() {
			// The boss record goes in between two Check calls, so the last Check runs with it in
			// place; MakeSave in TitleTests uses the same order for its grown-up save.
			ProcessManager pm = ProcessManager.GetInstance();
			pm.Check();
			pm.UpdateStageRecord(ZenbeZoManager.GetStageID(eStage.TutorialA_Boss));
			pm.Check();
		}

		/// <summary>The world map's shop menu, then the shop behind list button ID (Pub 2 .. RMTShop 6).</summary>
		static void OpenShop(string scene, int id) {
			GrownUpParty();
			Load("WorldMap");
			Press("Shop", 1);
			// The list row index is the ID minus 2, so Pub (2) is List0, RepairShop (3) List1,
			// RecycleShop (4) List2, PartsShop (5) List3 and RMTShop (6) List4; the same ID is
			// also passed to Press.
			Press("PopUp/List" + (id - 2) + "/Button", id, 60);
			Assert.Equal(scene, Scene);
		}

		static void BackToWorldMap() {
			Press("Return Button", 0, 60);
			Assert.Equal("WorldMap", Scene);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PartsShopCraftsThreeItemsPerMaterialForFiveMoneyEach() {
			St.SetMoney(23);
			St.AddStackItem(Mat(eMaterial.Carrot), 10);
			OpenShop("PartsShop", 5);
			Assert.Equal("作成可能です", Text("List0/Mat/Check"));
			Press("List0/Button", 2);
			const string P = "CreateItem(Clone)/PopUp/";
			// 23 money pays for 4 materials: the cap is 12, and one more press wraps to 0.
			for(int i = 0; i < 5; i++) Press(P + "Plus Button", 1, 2);
			Assert.Equal("0", Text(P + "Num Text"));
			// Minus from 0 wraps to the cap of 12, whose total is 4 materials at 5 each, 20.
			Press(P + "Minus Button", 0, 2);
			Assert.Equal("12", Text(P + "Num Text"));
			Assert.Equal("20", Text(P + "Total Price/Value"));
			Press(P + "Yes Button", 2);
			// Crafting takes 4 Carrots for 12 Potions: 10 - 4 leaves 6 and 23 - 20 leaves 3, and
			// with 3 below the price of 5, row 0 now reports too little money.
			Assert.Equal(12, St.GetStackItemNum(Item(eItem.Potion)));
			Assert.Equal(6, St.GetStackItemNum(Mat(eMaterial.Carrot)));
			Assert.Equal(3, St.GetMoney());
			Assert.Equal("3", Text("PartsShop/Money/Value"));
			Assert.Equal("お金が足りません", Text("List0/Mat/Check"));
			BackToWorldMap();
		}

		[Fact]
		public void PartsShopRefusesACraftWithoutMaterialMoneyOrRoomAndCapsAtTheStackLimit() {
			St.SetMoney(1000);
			St.AddStackItem(Mat(eMaterial.Carrot), 500);
			St.AddStackItem(Mat(eMaterial.OceanExtract), 1);
			St.AddStackItem(Item(eItem.Doping), 997);
			St.AddStackItem(Item(eItem.Potion), 990);
			OpenShop("PartsShop", 5);
			// With 1000 money held, row 2 reports too little material and row 1, alongside the 997
			// Doping seeded above, reports a full bag; pressing either row opens no craft pop-up.
			Assert.Equal("素材が足りません", Text("List2/Mat/Check"));
			Assert.Equal("道具袋がいっぱいです", Text("List1/Mat/Check"));
			Press("List1/Button", 3);
			Press("List2/Button", 4);
			Assert.False(Exists("CreateItem(Clone)/PopUp"));
			// 990 held leaves room for 9: the stack cap, not material or money, bounds the craft.
			Press("List0/Button", 2);
			// Minus from 0 wraps to the largest allowed amount: 990 Potions can grow by 9 to 999,
			// which is 3 batches, and those 3 Carrots cost 15, leaving 985.
			Press("CreateItem(Clone)/PopUp/Minus Button", 0, 2);
			Assert.Equal("9", Text("CreateItem(Clone)/PopUp/Num Text"));
			Press("CreateItem(Clone)/PopUp/Yes Button", 2);
			Assert.Equal(999, St.GetStackItemNum(Item(eItem.Potion)));
			Assert.Equal(985, St.GetMoney());
			// Dropping money to 4, below one batch, then paging back and forward redraws the rows;
			// row 1 now shows the money message instead of the full-bag one, so the money check
			// wins when both fail.
			St.SetMoney(4);
			Press("Page/Back", 6);
			Press("Page/Next", 7);
			Assert.Equal("お金が足りません", Text("List1/Mat/Check"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PubRecruitsUpToFourHuntersAndRefusesAFifth() {
			OpenShop("Pub", 2);
			// Two recruits take the party from its two starting hunters to four; each needs the
			// Yes confirmation and then the OK notice.
			for(int i = 0; i < 2; i++) {
				Press("Party/Button", 2);
				Press(Alert + "YesNo PopUp/Yes Button", 0);
				Press(Alert + "OK PopUp/OK Button", 0);
			}
			Assert.Equal(4, PartyStorage.GetInstance().GetMemberNum());
			// The two recruits must differ, and the fourth member's name must appear in the party
			// list.
			Assert.NotEqual(PartyStorage.GetInstance().GetMemberFromIdx(2).unitID, PartyStorage.GetInstance().GetMemberFromIdx(3).unitID);
			Assert.Equal(ZenbeZoManager.GetName(PartyStorage.GetInstance().GetMemberFromIdx(3).unitID), Text("PartyList/Member3/Name"));
			Press("Party/Button", 2);
			Assert.Equal("猟師団は4人までで", Text(Alert + "OK PopUp/Line1"));
			Assert.Equal(4, PartyStorage.GetInstance().GetMemberNum());
			Press(Alert + "OK PopUp/OK Button", 0);
			BackToWorldMap();
		}

		[Fact]
		public void PubPickUpPaysHalfPricesToRecoverTheDeadsGearOrRefusesWithoutMoney() {
			St.SetMoney(44);
			St.AddRecycleItem(Weapon(eWeapon.SlingShot));	// 60 -> 30
			St.AddRecycleItem(Weapon(eWeapon.StoneCloth));	// 30 -> 15
			OpenShop("Pub", 2);
			Press("Search/Button", 3);
			// The price is the sum of half the weapon prices, 30 + 15 = 45, one more than the 44
			// held, so Yes brings an alert and changes neither money nor the recycle list.
			Assert.Equal("45", Text("PickUp(Clone)/PopUp/Price/Value"));
			Press("PickUp(Clone)/PopUp/Yes Button", 0);
			Assert.Equal("依頼するには", Text(Alert + "OK PopUp/Line1"));
			Assert.Equal(44, St.GetMoney());
			Assert.Equal(2, St.GetRecycleNum());
			Press(Alert + "OK PopUp/OK Button", 0);
			St.SetMoney(100);
			Press("Search/Button", 3);
			Press("PickUp(Clone)/PopUp/Yes Button", 0);
			// With 100 money the pickup costs 45, leaving 55, and both weapons move from the
			// recycle list into the equipment.
			Assert.Equal(55, St.GetMoney());
			Assert.Equal(0, St.GetRecycleNum());
			Assert.Equal(2, St.GetEquipNum());
			Assert.Equal("55", Text("Pub/Money/Value"));
			Press(Alert + "OK PopUp/OK Button", 0);
			// Nothing left to recover: an alert, no popup.
			Press("Search/Button", 3);
			Assert.Equal("回収できる遺体はなさそうだ", Text(Alert + "OK PopUp/Line2"));
			Press(Alert + "OK PopUp/OK Button", 0);
			BackToWorldMap();
		}

		[Fact]
		public void RecycleShopSellsOneEquipmentSeveralAtOnceAndStackedItemsForHalfTheirPrice() {
			St.SetMoney(500);
			St.AddEquipItem(Weapon(eWeapon.AmateurStone));	// 20 -> 10
			St.AddEquipItem(Weapon(eWeapon.StoneCloth));	// 30 -> 15
			St.AddEquipItem(Weapon(eWeapon.SlingShot));		// 60 -> 30
			St.AddStackItem(Mat(eMaterial.Carrot), 10);		// 100 -> 50
			OpenShop("RecycleShop", 4);
			// Selecting the first row and pressing Inspect opens a single sale, paying half of
			// AmateurStone's 20.
			Press("WeaponTab/SellList/List0/Button", 11);
			Press("WeaponTab/Inspect/Button", 10);
			Assert.Equal("10", Text("SellEquip(Clone)/PopUp/Price/Text"));
			Press("SellEquip(Clone)/PopUp/Yes Button", 0);
			Assert.Equal(510, St.GetMoney());
			Assert.Equal(2, St.GetEquipNum());
			Press(Alert + "OK PopUp/OK Button", 0);
			// Selecting the next two rows makes Inspect open a lumping sale of both: 15 + 30 = 45,
			// taking money to 555.
			Press("WeaponTab/SellList/List0/Button", 11, 2);
			Press("WeaponTab/SellList/List1/Button", 12, 2);
			Press("WeaponTab/Inspect/Button", 10);
			Assert.Equal("45", Text("LumpingSell(Clone)/PopUp/Price/Value"));
			Press("LumpingSell(Clone)/PopUp/Yes Button", 0);
			Assert.Equal(555, St.GetMoney());
			Assert.Equal(0, St.GetEquipNum());
			Press(Alert + "OK PopUp/OK Button", 0);
			Press("Item Button", 3, 2);
			Press("ItemTab/SellList/List0/Button", 21, 2);
			Press("ItemTab/SellList/List0/Button", 21);
			const string P = "SellItem(Clone)/PopUp/";
			Press(P + "Yes Button", 2, 2);	// 0 to sell: nothing happens
			Press(P + "Minus Button", 0, 2);	// 0 wraps to all 10
			Press(P + "Minus Button", 0, 2);
			// Wrapping to 10 and stepping down to 9 sells 9 Carrots at 50 each, 450, so money
			// reaches 1005 and 1 Carrot stays.
			Assert.Equal("450", Text(P + "Total Price/Text"));
			Press(P + "Yes Button", 2);
			Assert.Equal(1005, St.GetMoney());
			Assert.Equal(1, St.GetStackItemNum(Mat(eMaterial.Carrot)));
			Assert.Equal("1005", Text("RecycleShop/Money/Value"));
			Press(Alert + "OK PopUp/OK Button", 0);
			BackToWorldMap();
			// the world map saved the sale: a new start of the program finds it
			ResetSingletons();
			Load("Title");
			Press("Start", 0, 60);
			Assert.Equal("WorldMap", Scene);
			Assert.Equal(1005, St.GetMoney());
			Assert.Equal(1, St.GetStackItemNum(Mat(eMaterial.Carrot)));
		}

		[Fact]
		public void TradeInPriceIsHalfRoundedUp() {
			// Half rounded up: 25 gives 13, 1 gives 1, and 0 stays 0.
			Assert.Equal(0, ItemStorage.GetTradeInPrice(0));
			Assert.Equal(1, ItemStorage.GetTradeInPrice(1));
			Assert.Equal(13, ItemStorage.GetTradeInPrice(25));
			Assert.Equal(50, ItemStorage.GetTradeInPrice(100));
		}

		[Fact]
		public void RepairShopUpgradesTheCartOnConfirmationAndTellsTheNextHint() {
			St.SetMoney(500);
			St.AddStackItem(Mat(eMaterial.RabbitMat), 2);
			St.AddStackItem(Mat(eMaterial.Carrot), 1);
			St.AddStackItem(Mat(eMaterial.CatMat), 1);
			OpenShop("RepairShop", 3);
			Press("Hint Button", 2, 200);
			Assert.Equal("次の改造の素材は", Text("Owner Window/Line0"));
			// Answering No keeps the Lv1 cart; Yes upgrades to Lv2 for 100 of the 500 money and
			// uses up all four seeded materials, leaving no stack types.
			Press("Repair Button", 3);
			Press(Alert + "YesNo PopUp/No Button", 1);
			Assert.Equal(ZenbeZoManager.GetCartID(eCart.Lv1), St.cart);
			Press("Repair Button", 3);
			Press(Alert + "YesNo PopUp/Yes Button", 0);
			Assert.Equal(ZenbeZoManager.GetCartID(eCart.Lv2), St.cart);
			Assert.Equal(400, St.GetMoney());
			Assert.Equal(0, St.GetStackItemTypeNum());
			Assert.Equal("荷馬車 Lv2", Text("Now Cart/Name"));
			Assert.Equal("荷馬車 Lv3", Text("Next Cart/Name"));
			Press(Alert + "OK PopUp/OK Button", 0);
			// Lv3 needs materials that are not held: refused.
			Press("Repair Button", 3);
			Assert.Equal("素材が足りていないようです。", Text(Alert + "OK PopUp/Line2"));
			Press(Alert + "OK PopUp/OK Button", 0);
			Assert.Equal(ZenbeZoManager.GetCartID(eCart.Lv2), St.cart);
			BackToWorldMap();
		}

		[Fact]
		public void CartLevelsStepOneAtATimeChargingTheNextCartAndStopAtTheLast() {
			St.SetMoney(150);
			// CartLvUp charges the next cart's price without any scene: Lv2 takes 100 of 150,
			// leaving 50.
			St.CartLvUp();
			Assert.Equal(ZenbeZoManager.GetCartID(eCart.Lv2), St.cart);
			Assert.Equal(50, St.GetMoney());
			St.CartLvUp();	// Lv3 costs 300: the money floors at 0
			Assert.Equal(ZenbeZoManager.GetCartID(eCart.Lv3), St.cart);
			Assert.Equal(0, St.GetMoney());
			// At Lv50, GetNextCartID gives 0, and CartLvUp then changes neither the cart nor the
			// money.
			St.cart = ZenbeZoManager.GetCartID(eCart.Lv50);
			St.SetMoney(100);
			St.CartLvUp();
			Assert.Equal(ZenbeZoManager.GetCartID(eCart.Lv50), St.cart);
			Assert.Equal(100, St.GetMoney());
			Assert.Equal(0, ZenbeZoManager.GetNextCartID(St.cart));
		}

		[Fact]
		public void RepairShopExchangesATicketForAMaterialAndWithoutOneOffersTheRMTShop() {
			St.AddMatTicket(1);
			OpenShop("RepairShop", 3);
			Press("Mat Window/Exchange Button", 4);
			// Choosing row 0 offers 2 RabbitMat for the ticket; Yes spends the ticket, and the
			// row's requirement label then counts the 2 held.
			Press("Mat Window/Item/List0/Button", 100);
			Assert.Equal("うさぎの皮　2個を", Text(Alert + "YesNo PopUp/Line2"));
			Press(Alert + "YesNo PopUp/Yes Button", 0);
			Assert.Equal(0, St.GetMatTicket());
			Assert.Equal(2, St.GetStackItemNum(Mat(eMaterial.RabbitMat)));
			Assert.Equal("必要数 2　(現在 2)", Text("Mat Window/Item/List0/Require"));
			Press(Alert + "OK PopUp/OK Button", 0);
			// With no ticket left, the exchange asks instead whether to visit RMTShop, and Yes
			// changes the scene to it.
			Press("Mat Window/Exchange Button", 4);
			Assert.Equal("素材交換券を持っていません。", Text(Alert + "YesNo PopUp/Line1"));
			Press(Alert + "YesNo PopUp/Yes Button", 0, 60);
			Assert.Equal("RMTShop", Scene);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void RMTShopPurchaseAnsweredUnpaidGrantsNothingAndAFullCarryIsRefusedBeforeBuying() {
			St.SetMoney(500);
			St.AddAjinotomo(85);
			OpenShop("RMTShop", 6);
			Press("Display0/MatTicket/Buy5 Button", 3);
			// The waiting alert was closed by the store's answer; nothing was granted.
			Assert.Equal(0, St.GetMatTicket());
			Assert.Equal(500, St.GetMoney());
			Assert.Equal("所持数 0", Text("Display0/MatTicket/TakeNum"));
			Assert.False(Find<Alert.AlertPopUp>("RMTShop").isOpen);
			// 85 + 5 packs of 3 passes 99: refused with an alert.
			Press("Display0/Ajinotomo/Buy5 Button", 5);
			Assert.Equal("アイテムがいっぱいで", Text(Alert + "OK PopUp/Line1"));
			// The refusal comes before any purchase, so the count stays at 85.
			Assert.Equal(85, St.GetAjinotomo());
			Press(Alert + "OK PopUp/OK Button", 0);
			BackToWorldMap();
		}
	}
}
