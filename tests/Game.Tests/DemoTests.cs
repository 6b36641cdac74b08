/*
 * Drives the story demo scene, whose type is set statically before each load. The tests turn pages
 * with Next and check the Skip confirmation. They also follow each demo's exit to Hunting, Title
 * or the second world map. The ending tests hurt a member first, then check the ending restored HP
 * and that the restored HP survives a restart and reload. The restart and reload use TitleTests'
 * helpers.
 */
using System.Collections.Generic;
using System.Reflection;
using Demo;
using Storage;
using UnityEngine;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class DemoTests : GameTest {
		static void LoadDemo(eDemoType type) {
			DemoScene.SetDemoType(type);
			Load("Demo", 150);
		}

		/// <summary>Presses Next until the scene changes (at most max times).</summary>
		static void NextToTheEnd(int max = 40) {
			// The loop stops as soon as the scene changes; max only bounds a demo that never ends.
			for(int i = 0; i < max && Scene == "Demo"; i++) Press("Next", 0, 60);
		}

		/// <summary>Takes HP from the first member, as a hunt would.</summary>
		static void HurtFirstMember() {
			// The member list is private, so reflection reaches it. Writing p back into list[0] is
			// what puts the lowered HP into the storage's list.
			FieldInfo f = typeof(PartyStorage).GetField("m_HunterList", BindingFlags.NonPublic | BindingFlags.Instance);
			List<Unit.BattleParam.stAllParam> list = (List<Unit.BattleParam.stAllParam>)f.GetValue(PartyStorage.GetInstance());
			Unit.BattleParam.stAllParam p = list[0];
			p.hp = 1;
			list[0] = p;
		}

		[Fact]
		public void NextTurnsTheOpeningPagesAndItsEndStartsTheFirstTutorialHunt() {
			// Starting from stage 0, not a first stage, shows that the opening's end is what sets
			// the tutorial stage and the first-stage flag.
			Hunting.HuntingScene.SetStartStage(0, false);
			LoadDemo(eDemoType.Opening1);
			UI.Label line0 = Find<UI.Label>("Demo/White Telop/Line0");
			Assert.Equal(Msg.StoryTextData.TextData_OP1[0][0], line0.text);
			Assert.Equal(1.0f, line0.rend.alpha);
			Press("Next", 0, 100);
			Assert.Equal(Msg.StoryTextData.TextData_OP1[1][0], line0.text);
			NextToTheEnd();
			Assert.Equal("Hunting", Scene);
			Assert.Equal(ZenbeZoManager.GetStageID(eStage.TutorialA_1), Hunting.HuntingScene.GetStartStage());
			Assert.True(Hunting.HuntingScene.Is1stStage());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void SkipAsksFirstAndOnlyYesEndsTheDemo() {
			LoadDemo(eDemoType.Opening1);
			// The demo's alert popup is a component on the Demo object.
			Alert.AlertPopUp alert = Find<Alert.AlertPopUp>("Demo");
			Press("Skip", 1);
			Assert.True(alert.isOpen);
			Assert.Equal("デモをスキップしますか？", Find<UI.Label>("YesNo PopUp/Line2").text);
			// No closes the alert and leaves the demo running on its current page.
			Press("YesNo PopUp/No Button", 1);
			Assert.False(alert.isOpen);
			Engine.Frames(60);
			Assert.Equal("Demo", Scene);
			Press("Next", 0, 100);
			Assert.Equal(Msg.StoryTextData.TextData_OP1[1][0], Find<UI.Label>("Demo/White Telop/Line0").text);

			Press("Skip", 1);
			Press("YesNo PopUp/Yes Button", 0);
			Assert.Equal("Hunting", Scene);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EndingsCannotBeSkippedRecoverThePartySaveAndReturnToTitle() {
			foreach(eDemoType type in new[] { eDemoType.Ending1, eDemoType.Ending2 }) {
				// Ending1 runs from a fresh check and Ending2 from a loaded save, so both paths
				// are covered.
				if(type == eDemoType.Ending1) ProcessManager.GetInstance().Check();
				else TitleTests.MakeSave(true);		// Ending2 over an existing save
				if(type == eDemoType.Ending2) SaveLoad.GetInstance().Load();
				HurtFirstMember();
				LoadDemo(type);
				// Endings ignore Skip: no confirmation opens.
				Press("Skip", 1);
				Assert.False(Find<Alert.AlertPopUp>("Demo").isOpen);
				NextToTheEnd();
				Assert.Equal("Title", Scene);
				Unit.BattleParam.stAllParam member = PartyStorage.GetInstance().GetMemberFromIdx(0);
				Assert.True(member.hp > 1);
				Assert.Equal(member.GetTotalHP(), member.hp);

				// Restarting and reloading proves the healed HP was saved, not only held in
				// memory. The second Restart clears state before the next type.
				TitleTests.Restart();
				SaveLoad.GetInstance().Load();
				Assert.Equal(member.hp, PartyStorage.GetInstance().GetMemberFromIdx(0).hp);
				Assert.Empty(Engine.Errors);
				TitleTests.Restart();
			}
		}

		[Fact]
		public void TurningPoint2EndsOnTheSecondWorldMap() {
			// Starting from the main world shows that the demo's end is what switches to the
			// second world.
			WorldMap.WorldMapScene.SetNowWorld(WorldMap.WorldMapScene.eWorld.Main);
			LoadDemo(eDemoType.TurningPoint2);
			Press("Skip", 1);
			Press("YesNo PopUp/Yes Button", 0, 60);
			Assert.Equal("WorldMap", Scene);
			// the first world's Prairie door is not on the second world's map
			Assert.False(Find<UI.Button>("WorldMap/Door/Prairie").visible);
			Assert.Empty(Engine.Errors);
		}
	}
}
