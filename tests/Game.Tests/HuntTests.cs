using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using Hunting;
using UnityEngine;
using Unit;
using Xunit;

namespace Game.Tests {
	public class HuntTests : GameTest {
		static HuntingScene Hunt { get { return Engine.FindObject("Hunting").GetComponent<HuntingScene>(); } }
		static Tutorial.TutorialManager Tut { get { return Tutorial.TutorialManager.GetClass(); } }
		static List<UnitBase> Units { get { return DataCenter.GetInstance().unitSetList; } }
		static IEnumerable<T> All<T>() where T : UnitBase { return Units.OfType<T>().Where(u => u != null); }

		static HunterUnit HunterA() { return Hunter(ZenbeZo.eHunter.TutorialA); }
		static HunterUnit Hunter(ZenbeZo.eHunter hunter) { return All<HunterUnit>().First(h => h.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID(hunter)); }

		static string Phase { get { return typeof(HuntingScene).GetField("m_Phase", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hunt).ToString(); } }

		/// <summary>Taps the unit's square (as the player does) until it shows the act wanted.</summary>
		static void SetAct(HunterUnit h, HunterUnit.eAct act) {
			for(int i = 0; i < 3 && h.act != act; i++) {
				Vector3 p = h.GetCollider().transform.position;
				Engine.Tap(p.x, p.y);
				Engine.Frames(2);
			}
		}

		static void Swipe(Define.eDir dir) {
			float dx = dir == Define.eDir.Right ? 20 : dir == Define.eDir.Left ? -20 : 0;
			float dy = dir == Define.eDir.Up ? 20 : dir == Define.eDir.Down ? -20 : 0;
			Engine.Drag(30, 50, 30 + dx, 50 + dy);
		}

		/// <summary>One turn as the tutorial's guide asks: the two hunters' acts (None: left as they are), then the swipe.</summary>
		static void Order(HunterUnit.eAct actA, HunterUnit.eAct actB, Define.eDir dir) {
			if(actA != HunterUnit.eAct.None) SetAct(Hunter(ZenbeZo.eHunter.TutorialA), actA);
			if(actB != HunterUnit.eAct.None) SetAct(Hunter(ZenbeZo.eHunter.TutorialB), actB);
			Swipe(dir);
			Engine.Frames(10);
			WaitSelect();
		}

		/// <summary>The result of a cleared floor, once it has opened: Next, to the next floor's first turn.</summary>
		static void NextFloor() {
			for(int i = 0; i < 600 && Engine.FindObject("Result(Clone)/PopUp/Next Button") == null; i++) Engine.Frame();
			Engine.Frames(200);
			Press("Result(Clone)/PopUp/Next Button", 0, 200);
			WaitSelect();
		}

		/// <summary>Runs frames until the player's turn (or the end), tapping through the tutorial's talk.</summary>
		static void WaitSelect(int max = 3000) {
			for(int i = 0; i < max && Phase != "Select" && Phase != "End"; i++) Engine.Frame();
			for(int i = 0; i < 100 && Tut.IsTalk(); i++) { Engine.Tap(30, 50); Engine.Frames(30); }
		}

		[Fact]
		public void TutorialStageGuidesTheSwipeAndANormalStageRunsToItsResultAndHome() {
			// Title's Start on a new game -> the opening story -> Skip -> the first tutorial stage.
			Load("Title");
			Press("Start", 0, 60);
			Assert.Equal("Demo", Scene);
			Press("Skip", 1);
			Press("YesNo PopUp/Yes Button", 0, 120);
			Assert.Equal("Hunting", Scene);
			WaitSelect();
			Assert.Equal(Tutorial.eTutorialStep.Step1_1, Tut.step);
			HunterUnit a = HunterA();
			Assert.Equal(2, All<HunterUnit>().Count());
			Assert.Single(All<EnemyUnit>());
			Assert.Equal(0, a.squareX); Assert.Equal(5, a.squareY);

			// The guidance asks for a move to the right: a swipe up is refused (the lesson is told again).
			SetAct(a, HunterUnit.eAct.Move);
			Assert.Equal(HunterUnit.eAct.Move, a.act);
			Swipe(Define.eDir.Up);
			for(int i = 0; i < 3000 && !Tut.IsTalk(); i++) Engine.Frame();
			Engine.Frames(200);
			Assert.Equal("こちらの猟師様を", Find<UI.Label>("Tutorial(Clone)/Window/Line0").text);	// the hint for this step
			WaitSelect();
			Assert.Equal(Tutorial.eTutorialStep.Step1_1, Tut.step);
			Assert.Equal(0, a.squareX);
			SetAct(a, HunterUnit.eAct.Move);
			Swipe(Define.eDir.Right);
			Engine.Frames(10);
			WaitSelect();
			Assert.Equal(Tutorial.eTutorialStep.Step1_2, Tut.step);
			a = HunterA();
			Assert.Equal(2, a.squareX);
			// Attack up: the lesson ends (the rabbit falls or flees) and the area is cleared.
			SetAct(a, HunterUnit.eAct.Attack);
			Assert.Equal(HunterUnit.eAct.Attack, a.act);
			Swipe(Define.eDir.Up);
			Engine.Frames(10);
			WaitSelect();
			Assert.Equal(Tutorial.eTutorialStep.Clear1, Tut.step);
			Assert.Equal("End", Phase);
			ushort rabbit = ZenbeZo.ZenbeZoManager.GetEnemyID(ZenbeZo.eEnemy.RiceRabbit);
			Assert.Equal(0, Storage.Library.GetInstance().GetEnemyLib(rabbit).beatNum);	// it fled, as the talk tells

			// 2F as the guide asks: the left hunter up (it holds the rabbit), the right one up, its shot: a kill, meat to the food store.
			NextFloor();
			Assert.Equal(Tutorial.eTutorialStep.Step2_1, Tut.step);
			Order(HunterUnit.eAct.Move, HunterUnit.eAct.None, Define.eDir.Up);
			Order(HunterUnit.eAct.Wait, HunterUnit.eAct.Move, Define.eDir.Up);
			int food = DataCenter.GetInstance().restFood;
			Order(HunterUnit.eAct.Wait, HunterUnit.eAct.Attack, Define.eDir.Left);
			Assert.Equal(Tutorial.eTutorialStep.Clear2, Tut.step);
			Assert.Equal(1, Storage.Library.GetInstance().GetEnemyLib(rabbit).beatNum);
			Assert.True(DataCenter.GetInstance().restFood > food);

			// 3F: the pickaxe's marker over the rock takes the tap (not the rock's own square), and the rock breaks.
			NextFloor();
			Press("Item01", (int)ZenbeZo.eItem.Pecker);
			Vector3 rock = All<TrapUnit>().Single().GetCollider().transform.position;
			Engine.Tap(rock.x, rock.y);
			Engine.Frames(10);
			WaitSelect();
			Assert.Equal(Tutorial.eTutorialStep.Step3_2, Tut.step);
			Assert.Empty(All<TrapUnit>());
			Assert.Empty(Engine.Errors);

			// A normal stage: the world map's door, the first area, with the party the tutorial leaves.
			Engine.Reset();
			ResetSingletons();
			Storage.ProcessManager pm = Storage.ProcessManager.GetInstance();
			pm.Check();
			pm.UpdateStageRecord(ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_Boss));
			pm.Check();
			Load("WorldMap");
			Press("Door/Prairie", 101);
			Press("Area0/Button", 2, 60);
			Assert.Equal("Hunting", Scene);
			UI.Label title = null;
			for(int i = 0; i < 300 && title == null; i++) {
				Engine.Frame();
				GameObject go = Engine.FindObject("SubStage(Clone)/PopUp/Title");
				if(go != null) title = go.GetComponent<UI.Label>();
			}
			Assert.Equal(ZenbeZo.ZenbeZoManager.GetStageData(DataCenter.GetInstance().stageID).name, title.text);
			WaitSelect();
			Assert.Equal(2, All<HunterUnit>().Count());
			Assert.NotEmpty(All<EnemyUnit>());
			Assert.All(All<EnemyUnit>(), e => Assert.True(Storage.Library.GetInstance().IsLibraryOn(e.zenbeZo)));	// met: in the library

			// Turns: attack where a hunter has a target, otherwise move toward the first enemy.
			for(int turn = 0; turn < 60 && Phase == "Select"; turn++) {
				Define.eDir dir = Define.eDir.None;
				foreach(Define.eDir d in new[] { Define.eDir.Up, Define.eDir.Down, Define.eDir.Left, Define.eDir.Right }) {
					if(All<HunterUnit>().Any(h => RouteSearcher.SearchAtkTarget_Hunter(Hunt.fieldMngr, h, d, true).x >= 0)) { dir = d; break; }
				}
				HunterUnit.eAct act = HunterUnit.eAct.Attack;
				if(dir == Define.eDir.None) {
					act = HunterUnit.eAct.Move;
					HunterUnit h = All<HunterUnit>().First();
					EnemyUnit e = All<EnemyUnit>().First();
					int dx = e.squareX - h.squareX, dy = e.squareY - h.squareY;
					dir = (dx != 0 && (turn % 2 == 0 || dy == 0)) ? (dx > 0 ? Define.eDir.Right : Define.eDir.Left) : (dy > 0 ? Define.eDir.Down : Define.eDir.Up);
				}
				foreach(HunterUnit h in All<HunterUnit>().ToList()) SetAct(h, act);
				Swipe(dir);
				Engine.Frames(10);
				WaitSelect();
			}
			Assert.Equal("End", Phase);
			// The end: the result (its loot goes to storage on the way home) or the game over, then the world map.
			for(int i = 0; i < 600 && Engine.FindObject("Result(Clone)/PopUp/Back Button") == null && Engine.FindObject("GameOver(Clone)") == null; i++) {
				Engine.Frame();
				if(Engine.FindObject("TutorialBoard(Clone)/PopUp/Next Button") != null) Press("TutorialBoard(Clone)/PopUp/Next Button", 1);	// the first clear's board, page by page
			}
			Engine.Frames(200);
			if(Engine.FindObject("Result(Clone)") != null) {
				Storage.ItemStorage items = Storage.ItemStorage.GetInstance();
				ushort prize = items.GetPrize(0);	// 0 when the enemy gave meat, eaten on the spot
				int money = items.GetMoney();
				Press("Result(Clone)/PopUp/Back Button", 1, 120);
				if(prize != 0) Assert.True(items.GetStackItemNum(prize) > 0 || items.GetMoney() > money);	// kept, or sold if liquid
			}
			else {
				Engine.Tap(30, 50);
				Engine.Frames(120);
			}
			Assert.Equal("WorldMap", Scene);
			Assert.Empty(Engine.Errors);
		}
	}
}
