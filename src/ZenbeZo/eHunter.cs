namespace ZenbeZo
{
	/// <summary>
	/// Num is pinned at 128 regardless of how many hunters are named.
	/// </summary>
	public enum eHunter : int
	{
		None = -1,		//	ここから

		TutorialA = 0,	//	チュートリアルA
		TutorialB,		//	チュートリアルB

		Num = 128,	//	ここまで

		/// <summary>
		/// TestA and TestB alias the tutorial values, so TestC continues from TestB as 2 and TestD
		/// as 3. Neither continues from Num.
		/// </summary>
		TestA = eHunter.TutorialA,		//	テストA
		TestB = eHunter.TutorialB,		//	テストB
		TestC,							//	テストC
		TestD,							//	テストD

	}
}
