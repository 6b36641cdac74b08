/*
 * Checks the game's lower layers, each fact starting from the fresh engine and singletons that
 * GameTest sets up: when buttons fire, how a scene's fades gate taps and scene changes, the bounds
 * of the random helpers and the lottery, the turning of message tags into colours, line wrapping
 * and typed-out windows, and the packing of version strings. The scene tests drive input through
 * Engine taps, drags and frames and read the loaded scene or label texts, while the others call
 * the static helpers directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class LowerLayerTests : GameTest {
		[Fact]
		public void ButtonFiresOnReleaseOverItOnlyAndNotWhenUnabled() {
			Load("Title");
			GameObject copyRight = Engine.FindObject("Title/CopyRight");
			copyRight.AddComponent<BoxCollider2D>();
			copyRight.GetComponent<UI.Button>().m_ID = 1;
			// pressed, then released away from the button: nothing
			Engine.Drag(0, 0, 3, 0);
			Engine.Frames(30);
			Assert.Equal("Title", Scene);
			// DebugTop is made untouchable by the title
			Assert.False(Find<UI.Button>("Title/DebugTop").touchable);
			// Press still finds the object, so the tap is delivered and the scene stays only
			// because touchable is false.
			Press("DebugTop", 100);
			Assert.Equal("Title", Scene);
			// pressed and released over it: fires with its id
			Engine.Tap(0, 0);
			Engine.Frames(30);
			Assert.Equal("CopyRight", Scene);
		}

		[Fact]
		public void SceneWaitsForTheFadeInBeforeButtonsActAndChangesSceneOnlyWhenTheFadeOutHasEnded() {
			// One frame leaves the fade-in's curtain opaque, so the press made without waiting
			// lands during the fade-in.
			Load("CopyRight", 1);
			SpriteRenderer curtain = Find<SpriteRenderer>("CopyRight/Intermission");
			Assert.Equal(1.0f, curtain.color.a, 2);
			Press("Next", 2, 0);
			// This is the page text the later press, made once the curtain is clear, moves past.
			Assert.Equal("権利表記", Find<UI.Label>("CopyRight/Page/Text").text);
			Engine.Frames(20);
			Assert.Equal(0.0f, curtain.color.a);
			Press("Next", 2, 0);
			Assert.Equal("クレジット1", Find<UI.Label>("CopyRight/Page/Text").text);

			// Five frames into the fade-out the curtain is partly drawn and the scene has not
			// changed; fifteen more complete it.
			Press("Return Button", 0, 5);
			Assert.Equal("CopyRight", Scene);
			Assert.InRange(curtain.color.a, 0.01f, 0.99f);
			Engine.Frames(15);
			Assert.Equal("Title", Scene);
		}

		[Fact]
		public void RandomNumbersStayInTheirBoundsAndTheLotteryNeverDrawsARemovedNumber() {
			for(int i = 0; i < 2000; i++) {
				// GetRand(n) excludes n, while GetRandInc includes both ends.
				Assert.InRange(Lib.Calc.GetRand(7), 0, 6);
				Assert.InRange(Lib.Calc.GetRand100(), 0, 99);
				Assert.InRange(Lib.Calc.GetRand1000(), 0, 999);
				Assert.InRange(Lib.Calc.GetRandInc(3, 5), 3, 5);
				Assert.InRange(Lib.Calc.GetRand(1.5f, 2.5f), 1.5f, 2.5f);
			}
			Assert.Equal(0, Lib.Calc.GetRand(0));
			Assert.Equal(4, Lib.Calc.GetRandInc(4, 4));
			Assert.False(Lib.Calc.IsRandSucceed(0, 100));
			Assert.True(Lib.Calc.IsRandSucceed(100, 100));

			Lib.Calc calc = Lib.Calc.GetInstance();
			HashSet<int> drawn = new HashSet<int>();
			for(int i = 0; i < 500; i++) {
				// A lottery of 5 holds 0 to 4; removing 0 and 3 leaves 1, 2 and 4, and removing 9,
				// out of range, must change nothing.
				calc.StartLottery(5);
				calc.RemoveLottery(0);
				calc.RemoveLottery(3);
				calc.RemoveLottery(9);
				drawn.Add(calc.GetLottery());
				calc.EndLottery();
			}
			Assert.Subset(new HashSet<int> { 1, 2, 4 }, drawn);
			// With its only number removed, and again after EndLottery, the draw gives -1.
			calc.StartLottery(1);
			calc.RemoveLottery(0);
			Assert.Equal(-1, calc.GetLottery());
			calc.EndLottery();
			Assert.Equal(-1, calc.GetLottery());
		}

		[Fact]
		public void MessageTagsBecomeColoursAndPartialTextKeepsThemClosed() {
			const string msg = "ab<red>cd</red>ef";
			Assert.Equal("ab<color=red>cd</color>ef", Msg.MsgTag.ReplaceTag(msg));
			Assert.Equal("<color=lime>x</color><color=cyan>y</color><color=orange>z</color>",
				Msg.MsgTag.ReplaceTag("<green>x</green><blue>y</blue><yellow>z</yellow>"));
			Assert.Equal("abcdef", Msg.MsgTag.GetNoTagString(msg));
			// An unknown tag such as <b> is left in as text.
			Assert.Equal("a<b>", Msg.MsgTag.GetNoTagString("a<b>"));
			Assert.Equal("ab", Msg.MsgTag.GetTargetMsg(msg, 2));
			// The count is of visible letters: 3 takes the c inside red and closes the tag after
			// it.
			Assert.Equal("ab<red>c</red>", Msg.MsgTag.GetTargetMsg(msg, 3));
			Assert.Equal("ab<red>cd</red>", Msg.MsgTag.GetTargetMsg(msg, 4));
			Assert.Equal(msg, Msg.MsgTag.GetTargetMsg(msg, 99));
			Assert.True(Msg.MsgTag.IsStartTag("<red>"));
			Assert.True(Msg.MsgTag.IsEndTag("</red>"));
			Assert.False(Msg.MsgTag.IsStartTag(null));
			Assert.False(Msg.MsgTag.IsEndTag("<"));
		}

		[Fact]
		public void MessageLinesWrapAtTheWidthAndNewlinesAndTagsTakeNoWidth() {
			// font 20: 10 for an ASCII letter, 20 for a wide one; the Box style adds 8
			Msg.MsgUnit unit = new Msg.MsgUnit();
			// Width 38 less the Box style's 8 leaves 30, three ASCII letters a line.
			unit.SetMsg("abcdefg", 3, 38, 20);
			Assert.Equal(3, unit.msgLine);
			Assert.Equal(new[] { "abc", "def", "g" }, new[] { unit[0], unit[1], unit[2] });
			// Width 48 leaves 40: a, b, c and d fill the line because the tags take no width, and
			// the newline forces f onto its own line.
			unit.SetMsg("ab<red>cd</red>e\nf", 3, 48, 20);
			Assert.Equal(new[] { "ab<color=red>cd</color>", "e", "f" }, new[] { unit[0], unit[1], unit[2] });
			// Wide letters take 20, so two fit on each of the two lines asked for.
			unit.SetMsg("あいうえお", 2, 48, 20);
			Assert.Equal(2, unit.msgLine);
			Assert.Equal("あい", unit[0]);
			Assert.Equal("うえ", unit[1]);

			// a message window types the text out over the frames into its labels
			GameObject go = new GameObject("Window");
			Msg.MsgWindow window = go.AddComponent<Msg.MsgWindow>();
			UI.Label l0 = new GameObject("L0").AddComponent<UI.Label>();
			UI.Label l1 = new GameObject("L1").AddComponent<UI.Label>();
			window.AddDrawLabel(l0);
			window.AddDrawLabel(l1);
			window.msgWidth = 38;
			window.fontSize = 20;
			// Width 38 holds three letters, so the text splits into ab plus the red c, then def.
			window.AddMsg("ab<red>c</red>def", true);
			Engine.Frames(4);
			Assert.Equal("ab", l0.text);
			Assert.Equal("", l1.text);
			Engine.Frames(20);
			Assert.Equal("ab<color=red>c</color>", l0.text);
			Assert.Equal("def", l1.text);
			Assert.False(window.isDraw);
		}

		[Fact]
		public void VersionStringsPackAsMajorMinorPatch() {
			// The value is major times 10000 plus minor times 100 plus patch: 10.20.30 gives
			// 100000 + 2000 + 30.
			Assert.Equal(20005, Common.ApplicationManager.ConvertVersionStr("2.0.5"));
			Assert.Equal(102030, Common.ApplicationManager.ConvertVersionStr("10.20.30"));
			Assert.Equal(0, Common.ApplicationManager.ConvertVersionStr(null));
			Assert.Equal(0, Common.ApplicationManager.ConvertVersionStr(""));
			Common.ApplicationManager app = Common.ApplicationManager.GetInstance();
			Assert.Equal(20005, app.appVer);
			Assert.Equal("Version 2.0.5", app.appVerStr);
		}
	}
}
