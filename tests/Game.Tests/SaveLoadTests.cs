/*
 * Drives a fresh game through the title into the first tutorial hunt, fills the five storage
 * singletons with known values, and checks that pressing Next on the hunt's result pop-up writes
 * Data.bin in a form that is not readable text. After the engine and singletons are reset, the
 * title scene must load that file so that a reflection dump of the five singletons matches the one
 * taken right after saving. State and Dump build that dump, leaving out the fields named in
 * Transient.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class SaveLoadTests : GameTest {
		// Loot in hand and the pocket: not part of the save (Load empties them).
		static readonly string[] Transient = { "m_TmpItemList", "m_TmpEquipList", "m_TmpPetList", "m_PrizeList", "m_TreasureList", "m_UseItemNum" };

		[Fact]
		public void TheTutorialResultSavesEncryptedAndAFreshStartLoadsTheSameStorage() {
			// A new game, as the player reaches the first tutorial hunt.
			Load("Title");
			Press("Start", 0, 60);
			Press("Skip", 1);
			Press("Alert(Clone)/YesNo PopUp/Yes Button", 0, 300);
			Assert.Equal("Hunting", Scene);
			// What play leaves in storage by the end of a hunt.
			Storage.ItemStorage items = Storage.ItemStorage.GetInstance();
			items.EarnMoney(1234);
			items.AddStackItem(ZenbeZoManager.GetMaterialID(eMaterial.RiceRabbit), 5);
			items.AddStackItem(ZenbeZoManager.GetItemID(eItem.Potion), 3);
			items.AddEquipItem(ZenbeZoManager.GetWeaponID(eWeapon.StoneCloth));
			items.AddRecycleItem(ZenbeZoManager.GetWeaponID(eWeapon.AmateurStone1));
			items.AddAjinotomo(2);
			items.AddMatTicket(4);
			items.SetAjiBoost(true);
			items.ExpandPetList();
			items.AddPet(ZenbeZoManager.GetPetID(ePet.HeatRabbit));
			items.AddEgg(ZenbeZoManager.GetMaterialID(eMaterial.GoodEgg), 2);
			Storage.PartyStorage party = Storage.PartyStorage.GetInstance();
			party.AddFoodExp(530);
			party.GrowTamerLv();
			party.GrowFoodSkillLv(eFoodSkill.Boil);
			party.LearnRecipe(eFood.ExPetFood);
			party.ExpandPetPlace(3);
			party.AddStudent(ZenbeZoManager.GetPetID(ePet.RiceRabbit), 1);
			party.AddStudentFood(ZenbeZoManager.GetFoodID(eFood.PetFood), 2, 1);
			party.AddBattlePastTime(3);
			Storage.ProcessManager.GetInstance().SetEventFlag(Storage.ProcessManager.EVENT_REVIEW_OK);
			Storage.ProcessManager.GetInstance().SetCodeFlag(Storage.ProcessManager.CODE_CLEAR);
			Storage.ProcessManager.GetInstance().newsReadedID = 5;
			Storage.Library.GetInstance().Beat(ZenbeZoManager.GetEnemyID(eEnemy.RiceRabbit));
			Storage.Library.GetInstance().Inspect(ZenbeZoManager.GetEnemyID(eEnemy.HeatRabbit));
			Storage.Library.GetInstance().ReadLibrary(ZenbeZoManager.GetEnemyID(eEnemy.RiceRabbit));
			Storage.Library.GetInstance().ReadMap(3);
			Storage.Option.GetInstance().battleSpeed = Storage.Option.eBattleSpeed.Fast;
			Storage.Option.GetInstance().mute = true;

			// The stage's end: the result pop-up, and Next as the player taps it.
			GameObject hunting = Engine.FindObject("Hunting");
			// Generate builds the result pop-up from the scene's HuntingScene without a battle
			// being fought; after 300 frames the file must still be absent, so the write is tied
			// to the Next press and not to the pop-up opening.
			hunting.GetComponent<Hunting.ResultPopUp>().Generate(hunting.GetComponent<Hunting.HuntingScene>());
			Engine.Frames(300);
			Assert.False(File.Exists(Path.Combine(FilesDir, "Data.bin")));
			Press("Result(Clone)/PopUp/Next Button", 0, 120);
			Assert.Empty(Engine.Errors);

			string file = Path.Combine(FilesDir, "Data.bin");
			Assert.True(File.Exists(file));
			// The file is read as text only to show that neither the ItemStorage name nor a '<'
			// occurs in it; a save written as type-named or tag-based plain text would fail here.
			string text = File.ReadAllText(file);
			Assert.DoesNotContain("ItemStorage", text);
			Assert.DoesNotContain("<", text);
			// The snapshot is taken after saving, and the "1234" check confirms that the money
			// earned above reached it before it serves as the reference.
			string saved = State();
			Assert.Contains("1234", saved);
			Assert.Equal((int)Storage.ProcessManager.eProcess.Tutorial, (int)Storage.ProcessManager.GetInstance().process);

			// A new start of the program: fresh singletons; the title loads the file, and Start goes on where it leads.
			Engine.Reset();
			// Engine.Reset alone would leave the singletons holding the played values; resetting
			// them too means everything checked below can only have come from Data.bin.
			ResetSingletons();
			Load("Title");
			Assert.True(Storage.SaveLoad.GetInstance().IsLoaded());
			Assert.Equal(saved, State());
			Assert.Equal(1234, Storage.ItemStorage.GetInstance().GetMoney());
			Assert.Equal(2, Storage.PartyStorage.GetInstance().GetMemberNum());
			Assert.True(Storage.Option.GetInstance().mute);
			Assert.Equal(2, Storage.PartyStorage.GetInstance().GetTamerLv());
			Assert.Equal(ZenbeZoManager.GetPetID(ePet.RiceRabbit), Storage.PartyStorage.GetInstance().GetStudentFromIdx(1).petID);
			Assert.Equal(2, Storage.ItemStorage.GetInstance().GetEgg(0).num);
			Assert.True(Storage.Library.GetInstance().IsLibraryOpen(ZenbeZoManager.GetEnemyID(eEnemy.HeatRabbit)));
			Press("Start", 0, 60);
			Assert.Equal("Hunting", Scene);
			// Start leads on to TutorialA_2 instead of the opening that a start without a save
			// plays.
			Assert.Equal(ZenbeZoManager.GetStageID(eStage.TutorialA_2), Hunting.DataCenter.GetInstance().stageID);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>Every field of the five saved parts, except the loot in hand.</summary>
		static string State() {
			StringBuilder sb = new StringBuilder();
			// The five singletons are read in a fixed order and each field becomes one name=value
			// line, so two calls give equal strings only when every compared field dumps the same.
			foreach(object o in new object[] { Storage.ProcessManager.GetInstance(), Storage.Option.GetInstance(), Storage.PartyStorage.GetInstance(), Storage.ItemStorage.GetInstance(), Storage.Library.GetInstance() }) {
				foreach(FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)) {
					if(System.Array.IndexOf(Transient, f.Name) < 0) sb.Append(f.Name).Append('=').Append(Dump(f.GetValue(o))).Append('\n');
				}
			}
			return sb.ToString();
		}

		static string Dump(object v) {
			// Null, strings, primitives and enums print as text, null as an empty string; strings
			// are caught here before the IEnumerable branch could split them into characters.
			// Collections print each element followed by a comma and other objects print
			// name:value pairs, so a list of 1 and 2 gives {1,2,} and a struct whose field a is 3
			// gives {a:3,}.
			if(v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return "" + v;
			StringBuilder sb = new StringBuilder("{");
			if(v is IEnumerable) foreach(object e in (IEnumerable)v) sb.Append(Dump(e)).Append(',');
			else foreach(FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)) sb.Append(f.Name).Append(':').Append(Dump(f.GetValue(v))).Append(',');
			return sb.Append('}').ToString();
		}
	}
}
