/*
 * Tests the equipment screen opened from the world map. OpenEquip builds ShopTests' grown-up party
 * and presses the map's Equip button. Exchange popup paths share the prefix P. The first tap on a
 * list row selects it and previews its stats; the second tap equips it. Swapped-out items go into
 * ItemStorage. A removed pet goes back into storage and leaves NON_ITEM_ID. The last test fills
 * equipment storage to EQUIP_MAX and checks that removal is refused and that paging counts only
 * the open category.
 */
using Storage;
using UnityEngine;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class EquipTests : GameTest {
		static ItemStorage St { get { return ItemStorage.GetInstance(); } }
		static PartyStorage Party { get { return PartyStorage.GetInstance(); } }
		static string Text(string path) { return Find<UI.Label>(path).text; }
		const string P = "Exchange(Clone)/PopUp/";

		/// <summary>The world map's "Equip" button.</summary>
		static void OpenEquip() {
			ShopTests.GrownUpParty();
			Load("WorldMap");
			Press("Equip", 2, 60);
			Assert.Equal("Equip", Scene);
		}

		[Fact]
		public void InspectShowsTheHuntersTotalsAndReturnGoesBackToTheWorldMap() {
			OpenEquip();
			Unit.BattleParam.stAllParam m = Party.GetMemberFromIdx(1);
			Assert.Equal(ZenbeZoManager.GetName(m.unitID), Text("Member1/Name"));
			Press("Member1/Face Button", 2);
			Assert.Equal(ZenbeZoManager.GetName(m.unitID), Text("InspectHT(Clone)/PopUp/Name"));
			Assert.Equal(m.GetTotalHP().ToString(), Text("InspectHT(Clone)/PopUp/Param/MaxHP Value"));
			Assert.Equal(m.GetTotalAtk().ToString(), Text("InspectHT(Clone)/PopUp/Param/Atk Value"));
			Assert.Equal(ZenbeZoManager.GetName(m.weaponID), Text("InspectHT(Clone)/PopUp/Weapon/Name"));
			Press("InspectHT(Clone)/PopUp/Cancel Button", 0);
			Press("Return", 0, 60);
			Assert.Equal("WorldMap", Scene);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ExchangeSwapsWeaponAccessoryAndDogWithStorageAndRemovingLeavesAnEmptySlot() {
			ushort sling = ZenbeZoManager.GetWeaponID(eWeapon.SlingShot);
			ushort bracelet = ZenbeZoManager.GetAccessoryID(eAccessory.IronBracelet);
			ushort dog = ZenbeZoManager.GetPetID(ePet.RiceRabbit);
			St.AddEquipItem(sling);
			St.AddEquipItem(bracelet);
			St.AddPet(dog);
			OpenEquip();
			ushort oldWeapon = Party.GetMemberFromIdx(0).weaponID;
			ushort oldAccessory = Party.GetMemberFromIdx(0).accessoryID;
			Press("Member0/Weapon Button", 5);
			Press(P + "SlingShot Button", 1, 2);
			Press(P + "List0/Button", 100, 2);	// select: the preview shows the sling's attack
			// The expected preview is the member's total attack recomputed with the sling as
			// weapon and the current accessory.
			Assert.Equal(Unit.BattleParam.stAllParam.GetTotalAtk(Party.GetMemberFromIdx(0).unitID, Party.GetMemberFromIdx(0).atk, 0,
				sling, oldAccessory, 0, St.cart).ToString(), Text(P + "Status/Atk/Next"));
			Press(P + "List0/Button", 100, 2);	// the second tap equips
			Press(P + "Accessory Button", 4, 2);
			Press(P + "List0/Button", 100, 2);
			Press(P + "Selected/Button", 11, 2);
			Press(P + "EquipPet Button", 5, 2);
			Press(P + "List0/Button", 100, 2);
			Press(P + "List0/Button", 100, 2);
			Unit.BattleParam.stAllParam m = Party.GetMemberFromIdx(0);
			Assert.Equal(sling, m.weaponID);
			Assert.Equal(bracelet, m.accessoryID);
			Assert.Equal(dog, m.petID);
			// The replaced weapon and accessory are expected in the first two storage slots, in
			// either order.
			ushort[] stored = { St.GetEquipItem(0), St.GetEquipItem(1) };
			Assert.Contains(oldWeapon, stored);
			Assert.Contains(oldAccessory, stored);
			Assert.Equal(2, St.GetEquipNum());
			Assert.Equal(1, St.GetPetNum());	// the equipped dog, no longer in the list
			// With the only stored dog now equipped, the first row of the pet list shows nothing.
			Assert.False(Engine.FindObject(P + "List0/Name").GetComponent<UI.Label>().visible);
			// Removing the dog puts it back into storage and leaves NON_ITEM_ID.
			Press(P + "Now/Button", 10, 2);
			Assert.Equal(ZenbeZoManager.NON_ITEM_ID, Party.GetMemberFromIdx(0).petID);
			Assert.Equal(dog, St.GetPet(0));
			Assert.Equal("なし", Text(P + "Now/Name"));
			Press(P + "Cancel Button", 0);
			Assert.Equal(ZenbeZoManager.GetName(sling), Text("Member0/Weapon Name"));
			Assert.Equal(ZenbeZoManager.GetName(bracelet), Text("Member0/Accessory Name"));
			Assert.Equal("お供なし", Text("Member0/EquipPet Name"));
			Assert.Equal(Party.GetMemberFromIdx(0).GetTotalHP().ToString(), Text("Member0/Param/HP Value"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void RemovingIsRefusedWhenStorageIsFullAndTheListShowsOnlyTheCategory() {
			// Filling storage with EQUIP_MAX bracelets makes any further add return false.
			for(int i = 0; i < ItemStorage.EQUIP_MAX; i++) St.AddEquipItem(ZenbeZoManager.GetAccessoryID(eAccessory.IronBracelet));
			Assert.False(St.AddEquipItem(ZenbeZoManager.GetWeaponID(eWeapon.SlingShot)));
			OpenEquip();
			ushort weapon = Party.GetMemberFromIdx(0).weaponID;
			Press("Member0/Weapon Button", 5);
			// Only weapons are paged on this tab and none are stored, so the list shows a single
			// page.
			Assert.Equal("1/1", Text(P + "Page/Text"));	// no weapons among 96 accessories
			// A full storage has no room for the removed weapon, so the member's weapon and the
			// stored count must stay unchanged.
			Press(P + "Now/Button", 10, 2);
			Assert.Equal(weapon, Party.GetMemberFromIdx(0).weaponID);
			Assert.Equal(ItemStorage.EQUIP_MAX, St.GetEquipNum());
			Press(P + "Accessory Button", 4, 2);
			// 96 accessories make 16 pages, which is 6 per page. Back from page 1 wraps to 16/16.
			Assert.Equal("1/16", Text(P + "Page/Text"));
			Press(P + "Page/Back", 6, 2);
			Assert.Equal("16/16", Text(P + "Page/Text"));
			Assert.Empty(Engine.Errors);
		}
	}
}
