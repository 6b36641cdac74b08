/*
 * Exercises the storage singletons directly, without scenes: item stacks, the battle pocket and
 * money limits of ItemStorage, adding and pruning members of PartyStorage, the story steps
 * ProcessManager.Check takes as stage records rise, and the new-page marks of Library. Each test
 * reaches its singletons through GetInstance and works only through their public calls, so every
 * asserted number follows from the order of the calls above it.
 */
using System.Collections.Generic;
using Storage;
using UnityEngine;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class StorageTests : GameTest {
		[Fact]
		public void ItemStacksStayWithinZeroAndTheMaximumSortedByIDAndMoneyWithinItsLimits() {
			ItemStorage items = ItemStorage.GetInstance();
			ushort carrot = ZenbeZoManager.GetMaterialID(eMaterial.Carrot);
			ushort rabbit = ZenbeZoManager.GetMaterialID(eMaterial.RiceRabbit);
			Assert.True(items.AddStackItem(carrot, 990));
			Assert.True(items.AddStackItem(rabbit, 2));
			Assert.Equal(rabbit, items.GetStackItem(0).id);	// kept in ID order
			// 990 + 20 would pass ITEM_MAX: the call returns false, yet the stack is left at
			// ITEM_MAX rather than unchanged, as the next assert checks.
			Assert.False(items.AddStackItem(carrot, 20));
			Assert.Equal(ItemStorage.ITEM_MAX, items.GetStackItemNum(carrot));
			Assert.False(items.AddStackItem(rabbit, -5));	// more than held: the stack goes
			Assert.Equal(0, items.GetStackItemNum(rabbit));
			Assert.Equal(1, items.GetStackItemTypeNum());
			Assert.True(items.AddStackItem(ZenbeZoManager.GetItemID(eItem.Rock), 5));	// unlimited items are never stocked
			Assert.Equal(1, items.GetStackItemTypeNum());

			// The pocket takes what the cart carries (Lv1: one potion), the rest stays stocked, and all goes back.
			ushort potion = ZenbeZoManager.GetItemID(eItem.Potion);
			items.AddStackItem(potion, 3);
			items.ToBattle();
			Assert.Equal(1, items.GetUseItemNum(eItem.Potion));
			Assert.Equal(2, items.GetStackItemNum(potion));
			Assert.Equal(ItemStorage.ITEM_INFINITY_NUM, items.GetUseItemNum(eItem.Rock));
			// One potion is used in battle, so ToStorage returns nothing of it: the stock stays at
			// the 2 left behind and the pocket is emptied.
			items.AddUseItem(eItem.Potion, -1);
			items.ToStorage();
			Assert.Equal(2, items.GetStackItemNum(potion));
			Assert.Equal(0, items.GetUseItemNum(eItem.Potion));
			// A potion from a treasure box goes with the haul and is stocked at home.
			Assert.True(items.SetTreasure(potion));
			// ToTmpStorage first moves the haul, treasure potion included, into temporary storage;
			// the ToStorage that follows adds it to the stock, 2 + 1 = 3.
			items.ToTmpStorage();
			items.ToStorage();
			Assert.Equal(3, items.GetStackItemNum(potion));

			// Money is held at both ends: MONEY_MAX - 10 + 50 stops at MONEY_MAX, taking away one
			// more than MONEY_MAX stops at 0, and SetMoney with a negative value also gives 0.
			items.EarnMoney(ItemStorage.MONEY_MAX - 10);
			items.EarnMoney(50);
			Assert.Equal(ItemStorage.MONEY_MAX, items.GetMoney());
			items.EarnMoney(-ItemStorage.MONEY_MAX - 1);
			Assert.Equal(0, items.GetMoney());
			items.SetMoney(-3);
			Assert.Equal(0, items.GetMoney());

			// EQUIP_MAX adds of the same weapon all succeed and the next is refused; the carrot
			// add also returns false, with the list already full at that point.
			for(int i = 0; i < ItemStorage.EQUIP_MAX; i++) Assert.True(items.AddEquipItem(ZenbeZoManager.GetWeaponID(eWeapon.StoneCloth)));
			Assert.False(items.AddEquipItem(ZenbeZoManager.GetWeaponID(eWeapon.StoneCloth)));
			Assert.False(items.AddEquipItem(carrot));
		}

		[Fact]
		public void PartyAddsNamedOrDrawnHuntersAndKeepsOnlyThoseStillOnTheField() {
			PartyStorage party = PartyStorage.GetInstance();
			Assert.Equal(ZenbeZoManager.GetHunterID(eHunter.TutorialA), party.Add(eHunter.TutorialA));
			Assert.Equal((ushort)0, party.Add(ZenbeZoManager.GetMaterialID(eMaterial.Carrot)));	// not a hunter: nothing added
			// eHunter.None draws a hunter; the loop below checks that the four members have
			// distinct unit IDs and distinct faces, each with hp equal to GetTotalHP.
			ushort b = party.Add(eHunter.None);
			ushort c = party.Add(eHunter.None);
			ushort d = party.Add(eHunter.None);
			Assert.Equal(4, party.GetMemberNum());
			HashSet<ushort> ids = new HashSet<ushort>();
			HashSet<int> faces = new HashSet<int>();
			for(int i = 0; i < 4; i++) {
				Unit.BattleParam.stAllParam m = party.GetMemberFromIdx(i);
				ids.Add(m.unitID);
				faces.Add(m.faceIdx);
				Assert.True(m.hp > 0 && m.hp == m.GetTotalHP());
			}
			Assert.Equal(4, ids.Count);
			Assert.Equal(4, faces.Count);
			// c was the third member added, so its index is 2.
			Assert.Equal(2, party.GetHunterIdx(c));

			// The end of a hunt keeps the hunters left on the field (here the 1st and 3rd), in field order.
			List<Unit.UnitBase> field = new List<Unit.UnitBase>();
			// Each HunterUnit is Init'ed with a party index and put in the field list; index 2
			// comes first, so after RefreshPartyState c is member 0 and TutorialA member 1.
			foreach(int idx in new[] { 2, 0 }) {
				Unit.HunterUnit h = new GameObject("HunterUnit").AddComponent<Unit.HunterUnit>();
				h.Init(idx, 0, 0);
				field.Add(h);
			}
			party.RefreshPartyState(field);
			Assert.Equal(2, party.GetMemberNum());
			Assert.Equal(c, party.GetMemberFromIdx(0).unitID);
			Assert.Equal(ZenbeZoManager.GetHunterID(eHunter.TutorialA), party.GetMemberFromIdx(1).unitID);
			// A hunter who left is no longer found in the smaller party.
			Assert.Equal(-1, party.GetHunterIdx(b));
			// GetMember with an ID no longer in the party gives back a member whose unitID is 0.
			Assert.Equal(0, party.GetMember(b).unitID);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void StoryMovesOneStepACheckOnceTheRecordsReachItsBosses() {
			ProcessManager pm = ProcessManager.GetInstance();
			// Check on a new ProcessManager starts the Tutorial process, and the party then holds
			// two members.
			pm.Check();
			Assert.Equal(ProcessManager.eProcess.Tutorial, pm.process);
			Assert.Equal(2, PartyStorage.GetInstance().GetMemberNum());
			Assert.Equal(ZenbeZoManager.GetStageID(eStage.TutorialA_1), ProcessManager.GetStartStage(eStageType.Tutorial, 0));

			Assert.True(pm.UpdateStageRecord(ZenbeZoManager.GetStageID(eStage.TutorialA_2)));
			Assert.False(pm.UpdateStageRecord(ZenbeZoManager.GetStageID(eStage.TutorialA_1)));	// records only rise
			// With the record at TutorialA_2, GetStartStage gives the stage after it, TutorialA_3.
			Assert.Equal(ZenbeZoManager.GetStageID(eStage.TutorialA_3), ProcessManager.GetStartStage(eStageType.Tutorial, 0));
			pm.Check();
			Assert.False(pm.isGrownUp);
			// The tutorial boss record makes the next Check move to MainStory1 and set isGrownUp;
			// it counts as the first cleared boss.
			pm.UpdateStageRecord(ZenbeZoManager.GetStageID(eStage.TutorialA_Boss));
			pm.Check();
			Assert.Equal(ProcessManager.eProcess.MainStory1, pm.process);
			Assert.True(pm.isGrownUp);
			Assert.Equal(1, pm.GetClearedBossNum());

			// Prairie checkpoint 1 opens only once all five C bosses have records; inside the loop
			// each Check still leaves MainStory1.
			Assert.False(ProcessManager.IsOpenCheckPoint(pm.process, eStageType.Prairie, 1));
			eStage[] bosses = { eStage.PrairieC_Boss, eStage.ForestC_Boss, eStage.DesertC_Boss, eStage.BeachC_Boss, eStage.SnowMountainC_Boss };
			foreach(eStage boss in bosses) {
				pm.Check();
				Assert.Equal(ProcessManager.eProcess.MainStory1, pm.process);	// not before the last of the five
				pm.UpdateStageRecord(ZenbeZoManager.GetStageID(boss));
			}
			Assert.True(ProcessManager.IsOpenCheckPoint(pm.process, eStageType.Prairie, 1));
			Assert.Equal(1 + 3 * 5, pm.GetClearedBossNum());	// the tutorial's, then A to C of each
			// Two Checks are needed: the first sets isClearedMainStory1, the second moves to
			// MainStory1Clear, and from there Advance reaches MainStory2.
			pm.Check();
			Assert.True(pm.isClearedMainStory1);
			pm.Check();
			Assert.Equal(ProcessManager.eProcess.MainStory1Clear, pm.process);	// only the mystery box moves on
			pm.Advance();
			Assert.Equal(ProcessManager.eProcess.MainStory2, pm.process);
			Assert.False(pm.isClearedMainStory2);
		}

		[Fact]
		public void LibraryPagesOpenOnADefeatOrInspectionAndStayNewUntilRead() {
			Library lib = Library.GetInstance();
			ushort rabbit = ZenbeZoManager.GetEnemyID(eEnemy.RiceRabbit);
			ushort heat = ZenbeZoManager.GetEnemyID(eEnemy.HeatRabbit);
			Assert.False(lib.IsLibraryExistNewPage());
			// Encounter only puts the page on; the page opens and is marked new once the enemy is
			// beaten, and ReadLibrary clears both that mark and the any-new flag.
			lib.Encounter(rabbit);
			Assert.True(lib.IsLibraryOn(rabbit));
			Assert.False(lib.IsLibraryOpen(rabbit));
			lib.Beat(rabbit);
			Assert.True(lib.IsLibraryNew(rabbit));
			Assert.True(lib.IsLibraryExistNewPage());
			lib.ReadLibrary(rabbit);
			Assert.False(lib.IsLibraryNew(rabbit));
			Assert.False(lib.IsLibraryExistNewPage());
			// Inspect opens a page without counting a defeat, so beatNum stays 0.
			lib.Inspect(heat);
			Assert.True(lib.IsLibraryOpen(heat));
			Assert.Equal(0, lib.GetEnemyLib(heat).beatNum);
			// beatNum stops at 9999 however many defeats follow.
			for(int i = 0; i < 10000; i++) lib.Beat(rabbit);
			Assert.Equal(9999, lib.GetEnemyLib(rabbit).beatNum);
			// IsLibraryOn is false for an ID that is not an enemy.
			Assert.False(lib.IsLibraryOn(ZenbeZoManager.GetMaterialID(eMaterial.Carrot)));

			// Map pages, one per area: new until read.
			int page = Library.GetLibIdx(ZenbeZoManager.GetStageID(eStage.PrairieB_2));
			Assert.Equal(2, page);
			Assert.Equal(-1, Library.GetLibIdx(rabbit));
			Assert.True(lib.IsMapNew(page));
			lib.ReadMap(page);
			Assert.False(lib.IsMapNew(page));
			Assert.True(lib.IsMapExistNewPage());
		}
	}
}
