/*
 * Tests the title scene's buttons and what Start does with and without a save. MakeSave writes a
 * save from a stage record and the mute option through SaveLoad, then calls Restart, which resets
 * the engine and the singletons so that the next Load("Title") reads the file as a new start of
 * the program would. Tests that need a second save or a second load call Restart in between.
 */
using Storage;
using UnityEngine;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class TitleTests : GameTest {
		/// <summary>Writes a save as the game does after the first tutorial hunt (record TutorialA_1), or
		/// after the tutorial boss (grown up), then forgets everything as a new start of the program would.</summary>
		internal static void MakeSave(bool grownUp, bool mute = false) {
			ProcessManager pm = ProcessManager.GetInstance();
			pm.Check();
			pm.UpdateStageRecord(ZenbeZoManager.GetStageID(eStage.TutorialA_1));
			if(grownUp) {
				pm.UpdateStageRecord(ZenbeZoManager.GetStageID(eStage.TutorialA_Boss));
				pm.Check();
			}
			Option.GetInstance().mute = mute;
			SaveLoad.GetInstance().Save();
			Restart();
		}

		internal static void Restart() {
			Engine.Reset();
			ResetSingletons();
		}

		[Fact]
		public void StartWithoutSaveBeginsTheGameAndPlaysTheOpening() {
			Load("Title");
			Assert.False(SaveLoad.GetInstance().IsExist());
			// With no save, IsExist is false and Start leads to the Demo scene, with the two
			// starting members already in the party.
			Press("Start", 0);
			Assert.Equal("Demo", Scene);
			Assert.Equal(ProcessManager.eProcess.Tutorial, ProcessManager.GetInstance().process);
			Assert.Equal(2, PartyStorage.GetInstance().GetMemberNum());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void StartWithSaveGoesToTheNextTutorialStageOrToTheWorldMapOnceGrownUp() {
			MakeSave(false);
			Load("Title");
			Assert.True(SaveLoad.GetInstance().IsLoaded());
			Press("Start", 0);
			Assert.Equal("Hunting", Scene);
			// The save's TutorialA_1 record makes Start begin at TutorialA_2.
			Assert.Equal(ZenbeZoManager.GetStageID(eStage.TutorialA_2), Hunting.HuntingScene.GetStartStage());
			Assert.True(Hunting.HuntingScene.Is1stStage());

			// Restart before the second MakeSave so the grown-up save is built from fresh
			// singletons and not from the first run's state.
			Restart();
			MakeSave(true);
			Load("Title");
			Press("Start", 0);
			Assert.Equal("WorldMap", Scene);
			// the map of the story reached: the first world, whose Prairie door is open
			Assert.True(Find<UI.Button>("WorldMap/Door/Prairie").visible);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void CopyRightOpensTheCreditsAndReturnComesBackToTitle() {
			Load("Title");
			Press("CopyRight", 1, 60);
			Assert.Equal("CopyRight", Scene);
			Press("Return Button", 0);
			Assert.Equal("Title", Scene);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ReviewSendsTheEventAndOpensTheStorePage() {
			Load("Title");
			// Clearing the log first means the event and OpenURL lines found below come from the
			// Review press.
			Engine.Lines.Clear();
			Press("Review", 2);
			Assert.Contains("GoogleAnalytics:イベント送信処理が呼ばれました", Engine.Lines);
			Assert.Contains("OpenURL " + Title.TitleScene.REVIEW_URL, Engine.Lines);
			Assert.Equal("Title", Scene);
		}

		[Fact]
		public void MuteTogglesTheOptionAndIsKeptByTheSave() {
			Load("Title");
			Press("Mute", 3);
			Assert.True(Option.GetInstance().mute);
			Assert.True(Lib.Audio.GetClass().mute);
			Press("Mute", 3);
			Assert.False(Lib.Audio.GetClass().mute);
			// The third press leaves mute on, so the save written next holds true.
			Press("Mute", 3);
			SaveLoad.GetInstance().Save();

			Restart();
			Load("Title");
			Assert.True(Option.GetInstance().mute);
			Assert.True(Lib.Audio.GetClass().mute);
			// Turning mute off and saving again shows that the save carries false as well as true.
			Press("Mute", 3);
			SaveLoad.GetInstance().Save();
			Restart();
			Load("Title");
			Assert.False(Option.GetInstance().mute);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void VersionLabelShowsTheApplicationVersion() {
			Load("Title");
			Assert.Equal("Version 2.0.5", Find<UI.Label>("Title/Version").text);
			// The label must match the version string the application manager reports.
			Assert.Equal(Common.ApplicationManager.GetInstance().appVerStr, Find<UI.Label>("Title/Version").text);
		}
	}
}
