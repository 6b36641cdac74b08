/*
 * Checks the credits pager: Back on the first page wraps to the last page, shown by its credit's
 * scale; Next wraps forward; Return loads Title.
 */
using Xunit;

namespace Game.Tests {
	public class CopyRightTests : GameTest {
		[Fact]
		public void NextAndBackTurnThePageWrappingAtBothEndsAndReturnGoesToTitle() {
			Load("CopyRight");
			UI.Label text = Find<UI.Label>("CopyRight/Page/Text");
			Assert.Equal("権利表記", text.text);
			Press("Back", 1);
			Assert.Equal("クレジット3", text.text);
			Assert.Equal(1.0f, Find<Lib.Trans>("CopyRight/Credit3").scale.x);
			Assert.Equal(0.0f, Find<Lib.Trans>("CopyRight/Credit0").scale.x);
			Press("Next", 2);
			Press("Next", 2);
			Assert.Equal("クレジット1", text.text);
			Press("Return Button", 0);
			Assert.Equal("Title", Scene);
		}
	}
}
