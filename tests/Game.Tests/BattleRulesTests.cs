using System.Linq;
using System.Reflection;
using Common;
using Hunting;
using Unit;
using UnityEngine;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class BattleRulesTests : GameTest {
		static HuntingScene Hunt { get { return Engine.FindObject("Hunting").GetComponent<HuntingScene>(); } }
		static FieldManager Field { get { return Hunt.fieldMngr; } }
		static T[] All<T>() where T : UnitBase { return DataCenter.GetInstance().unitSetList.OfType<T>().ToArray(); }
		static string Phase { get { return typeof(HuntingScene).GetField("m_Phase", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Hunt).ToString(); } }

		/// <summary>Starts STAGE as the door or the title does, with the party a new game gets (the two tutorial
		/// hunters), grown up past the tutorial or not, and runs to the player's turn with the talk read.</summary>
		static void StartHunt(eStage stage, bool grownUp) {
			Storage.ProcessManager pm = Storage.ProcessManager.GetInstance();
			pm.Check();
			if(grownUp) {
				pm.UpdateStageRecord(ZenbeZoManager.GetStageID(eStage.TutorialA_Boss));
				pm.Check();
			}
			HuntingScene.SetStartStage(ZenbeZoManager.GetStageID(stage));
			Load("Hunting");
			for(int i = 0; i < 3000 && Phase != "Select"; i++) {
				Engine.Frame();
				if(i % 60 == 0 && Engine.FindObject("Telop(Clone)") != null) Engine.Tap(30, 50);	// the boss telop waits for a tap
			}
			for(int i = 0; i < 100 && Tutorial.TutorialManager.GetClass().IsTalk(); i++) { Engine.Tap(30, 50); Engine.Frames(30); }
			Assert.Equal("Select", Phase);
		}

		static HunterUnit Hunter(eHunter h) { return All<HunterUnit>().Single(u => u.zenbeZo == ZenbeZoManager.GetHunterID(h)); }

		[Fact]
		public void AttackRollsHitsCriticalsAndDamageAndRecoveryIsBoundedByMaxHP() {
			StartHunt(eStage.PrairieA_1, true);	// out of the tutorial, whose shots are not rolled
			HunterUnit a = Hunter(eHunter.TutorialA);
			EnemyUnit rabbit = All<EnemyUnit>().First();
			int def = rabbit.GetDefencePoint(Field, a.weaponType);

			// A sleeping defender cannot dodge: every blow lands, a hit does atk - def, a critical atk x 2.
			rabbit.SetAbnormal(eAbnormal.Sleep);
			bool sawHit = false;
			for(int i = 0; i < 200; i++) {
				BattleCalc.stAtkResult r = BattleCalc.CalcAttack(Field, a, rabbit, eExAttack.None);
				Assert.Equal(1, r.attackNum);
				Assert.Equal(1, r.GetHitNum());
				if(r.result[0] == BattleCalc.eAtkResult.Critical) Assert.Equal(a.param.atk * 2, r.damage[0]);
				else { sawHit = true; Assert.Equal(System.Math.Max(0, a.param.atk - def), r.damage[0]); }
				Assert.Equal(BattleCalc.eAtkResult.None, r.result[1]);
				Assert.Equal(r.damage[0], r.GetTotalDamage());
			}
			Assert.True(sawHit);

			// Applying it takes the damage off and wakes the defender.
			BattleCalc.stAtkResult res = BattleCalc.CalcAttack(Field, a, rabbit, eExAttack.None);
			int hp = rabbit.param.hp;
			BattleCalc.ExeAttack(Field, ref res);
			Assert.Equal(System.Math.Max(0, hp - res.GetTotalDamage()), rabbit.param.hp);
			Assert.Equal(rabbit.isAlive, res.isAwaken);
			if(rabbit.isAlive) Assert.False(rabbit.IsAbnormal(eAbnormal.Sleep));

			// Recovery: damage lowers HP, healing stops at the maximum and reports what was gained, and cures.
			int max = a.param.maxHP;
			Assert.Equal(-3, BattleCalc.CalcRecovery(a, -3, BattleCalc.eSource.Else).recovery);
			Assert.Equal(max - 3, a.param.hp);
			a.SetAbnormal(eAbnormal.Venom);
			Assert.Equal(3, BattleCalc.CalcRecovery(a, 100, BattleCalc.eSource.Meat).recovery);
			Assert.Equal(max, a.param.hp);
			Assert.False(a.IsAbnormal(eAbnormal.Venom));
			Assert.Equal(0, BattleCalc.CalcRecovery(a, 5, BattleCalc.eSource.Medicine).recovery);
			// The last damage (weather and the like) always takes at least 1.
			Assert.Equal(1, BattleCalc.CalcLastDamage(a, 1).damage);
			Assert.Equal(max - 1, a.param.hp);

			// A counterattack with no special attack is told by the attacker's act.
			rabbit.actExAttack = eExAttack.None;
			Msg.MsgSender.GetInstance().ClearMsg();
			Msg.MsgSender.GetInstance().SendRevengeStartMsg(rabbit);
			object told = ((System.Collections.IList)typeof(Msg.MsgWindow).GetField("m_MsgList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Msg.MsgSender.GetInstance().window))[0];
			string name = ZenbeZoManager.GetName(rabbit.zenbeZo);
			Assert.Equal(rabbit.act == EnemyUnit.eAct.Prey ? name + "の　恐怖の襲撃！\n" : name + "は　必死に抵抗！\n", told.GetType().GetField("msg").GetValue(told));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MoneyAndFoodChangesShowTheirAmountBesideTheirFieldThenGo() {
			StartHunt(eStage.PrairieA_1, true);
			Storage.ItemStorage.GetInstance().SetMoney(100);
			Hunt.statusWindow.ChangeMoney(-10);
			Assert.Equal(90, Storage.ItemStorage.GetInstance().GetMoney());
			Engine.Frames(90);
			Assert.Equal("-10", Find<UI.Label>("AddMoneyEffect/Value/Text").text);
			Hunt.statusWindow.ChangeRestFood(0);
			Assert.Null(Engine.FindObject("AddFoodEffect"));	// no change, nothing shown
			Engine.Frames(300);
			Assert.Null(Engine.FindObject("AddMoneyEffect"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TrapsNetsPrizesAndBoxesFollowTheEnemyData() {
			StartHunt(eStage.PrairieA_1, true);
			EnemyUnit rabbit = All<EnemyUnit>().First();
			stEnemyData data = ZenbeZoManager.GetEnemyData(rabbit.zenbeZo);

			// A sleeper is always caught; moonlight holds only the moon's children.
			rabbit.SetAbnormal(eAbnormal.Sleep);
			BattleCalc.stTrappedResult t = BattleCalc.CalcTrapped(rabbit, ZenbeZoManager.GetTrapID(eTrap.BearTrap));
			Assert.True(t.isSuccess);
			Assert.Equal(ZenbeZoManager.GetTrapID(eTrap.BearTrap), t.trapID);
			Assert.False(BattleCalc.CalcTrapped(rabbit, ZenbeZoManager.GetTrapID(eTrap.MoonLight)).isSuccess);
			// Each trap's ID finds its own data.
			Assert.Equal(TrapData.Content[(int)eTrap.Invisible].name, ZenbeZoManager.GetTrapData(ZenbeZoManager.GetTrapID(eTrap.Invisible)).name);

			// Prizes: the capture material when netted, else the normal or rare material or meat.
			Assert.Equal(ZenbeZoManager.GetMaterialID(data.capture), BattleCalc.CalcGetPrize(null, rabbit.zenbeZo, true));
			ushort[] allowed = { ZenbeZoManager.GetMaterialID(data.normal), ZenbeZoManager.GetMaterialID(data.rare), ZenbeZoManager.GetMaterialID(eMaterial.Meat) };
			for(int i = 0; i < 50; i++) Assert.Contains(BattleCalc.CalcGetPrize(null, rabbit.zenbeZo, false), allowed);

			// Boxes: a copper enemy's box is copper or one grade up; its content comes from that box of the stage.
			ushort stageID = ZenbeZoManager.GetStageID(eStage.PrairieA_1);
			for(int i = 0; i < 50; i++) {
				eRarity color = BattleCalc.CalcTreasureBoxColor(null, rabbit.zenbeZo);
				Assert.True(color == eRarity.Copper || color == eRarity.Silver, color.ToString());
				stBoxData box = ZenbeZoManager.GetBoxDataFromIdx((int)ZenbeZoManager.GetStageData(stageID).boxType[(int)color]);
				Assert.Contains(BattleCalc.CalcTreasureBoxContent(stageID, color), box.itemID);
			}

			// Nets never take a boss.
			StartHuntAgain(eStage.PrairieA_Boss);
			EnemyUnit boss = All<EnemyUnit>().First(e => ZenbeZoManager.GetEnemyData(e.zenbeZo).rarity == eRarity.Boss);
			for(int i = 0; i < 20; i++) Assert.False(BattleCalc.CalcNetted(boss));
			Assert.Empty(Engine.Errors);
		}

		static void StartHuntAgain(eStage stage) {
			Engine.Reset();
			ResetSingletons();
			StartHunt(stage, true);
		}

		[Fact]
		public void StageCreationPlacesThePartyAndEnemiesByTheStageDataAndRoutesStopAtObstacles() {
			// A normal area set "Front": the party on the bottom row, enemies in the top half, all on distinct squares.
			StartHunt(eStage.PrairieA_1, true);
			stStageData data = ZenbeZoManager.GetStageData(DataCenter.GetInstance().stageID);
			Assert.Equal(eUnitSetType.Front, data.unitSetType);
			HunterUnit[] hunters = All<HunterUnit>();
			EnemyUnit[] enemies = All<EnemyUnit>();
			Assert.Equal(Storage.PartyStorage.GetInstance().GetMemberNum(), hunters.Length);
			Assert.All(hunters, h => Assert.Equal(FieldManager.GetSquareNumY() - 1, h.squareY));
			Assert.InRange(enemies.Length, data.enemyMinNum, data.enemyMaxNum);
			Assert.All(enemies, e => Assert.True(e.squareY < FieldManager.GetSquareNumY() / 2));
			Assert.All(enemies, e => Assert.Equal(ZenbeZoManager.GetEnemyID(eEnemy.RiceRabbit), e.zenbeZo));
			UnitBase[] units = DataCenter.GetInstance().unitSetList.ToArray();
			Assert.Equal(units.Length, units.Select(u => u.squareID).Distinct().Count());

			// The tutorial's fixed layout: A at 0,5 with a rock above it and one at 3,5; B at 4,5; the rabbit at 2,0.
			StartHuntAgainTutorial();
			HunterUnit a = Hunter(eHunter.TutorialA), b = Hunter(eHunter.TutorialB);
			FieldManager.stSquarePos p = RouteSearcher.SearchMovPos_Hunter(Field, a, Define.eDir.Right);
			Assert.Equal(2, p.x); Assert.Equal(5, p.y);		// slides until the rock
			p = RouteSearcher.SearchMovPos_Hunter(Field, a, Define.eDir.Up);
			Assert.Equal(0, p.x); Assert.Equal(5, p.y);		// blocked at once
			Assert.Equal(-1, RouteSearcher.SearchAtkTarget_Hunter(Field, a, Define.eDir.Up, true).x);	// the rock is in the way
			Assert.Equal(-1, RouteSearcher.SearchAtkTarget_Hunter(Field, b, Define.eDir.Up, true).x);	// nothing in B's column
			a.MoveTo(2, 5);
			p = RouteSearcher.SearchAtkTarget_Hunter(Field, a, Define.eDir.Up, true);
			Assert.Equal(2, p.x); Assert.Equal(0, p.y);		// the rabbit, straight up
			// A creature that preys on the weakest hunter, already beside the weaker one, stays where it is.
			EnemyUnit namahage = All<EnemyUnit>().First();
			namahage.Init(ZenbeZoManager.GetEnemyID(eEnemy.Namahage), b.squareX, b.squareY - 1);
			BattleCalc.CalcRecovery(b, -3, BattleCalc.eSource.Else);
			p = RouteSearcher.SearchMovPos_Enemy(Field, namahage, RouteSearcher.eEnMoveReason.Prey);
			Assert.Equal(b.squareX, p.x); Assert.Equal(b.squareY - 1, p.y);
			Assert.Empty(Engine.Errors);
		}

		static void StartHuntAgainTutorial() {
			Engine.Reset();
			ResetSingletons();
			StartHunt(eStage.TutorialA_1, false);
		}

		[Fact]
		public void TutorialChecksAcceptOnlyTheExpectedActionOfTheStep() {
			StartHunt(eStage.TutorialA_1, false);
			Tutorial.TutorialManager tut = Tutorial.TutorialManager.GetClass();
			Assert.Equal(Tutorial.eTutorialStep.Step1_1, tut.step);
			HunterUnit a = Hunter(eHunter.TutorialA);
			a.ChangeAct(Field, HunterUnit.eAct.Move);
			Assert.False(tut.CheckAction(Hunt, Define.eDir.Up));		// the step wants Right
			Assert.False(tut.CheckAction(ZenbeZoManager.GetItemID(eItem.Rock), 0));	// and no item
			Assert.True(tut.CheckAction(Hunt, Define.eDir.Right));
			// A mistake keeps the step; the right action moves on to the next.
			StartHuntAgainTutorial();
			tut = Tutorial.TutorialManager.GetClass();
			Hunter(eHunter.TutorialA).ChangeAct(Field, HunterUnit.eAct.Attack);
			Assert.False(tut.CheckAction(Hunt, Define.eDir.Right));
			tut.GoNextStep();
			Assert.Equal(Tutorial.eTutorialStep.Step1_1, tut.step);
			StartHuntAgainTutorial();
			tut = Tutorial.TutorialManager.GetClass();
			Hunter(eHunter.TutorialA).ChangeAct(Field, HunterUnit.eAct.Move);
			Assert.True(tut.CheckAction(Hunt, Define.eDir.Right));
			tut.GoNextStep();
			Assert.Equal(Tutorial.eTutorialStep.Step1_2, tut.step);
			Assert.Empty(Engine.Errors);
		}
	}
}
