namespace ZenbeZo
{
	/// <summary>
	/// ItemStart to ItemEnd and ConsumeItemStart to ConsumeItemEnd are inclusive ranges over the
	/// same ids.
	/// </summary>
	public enum eItem : int
	{
		None = -1,		//	ここから
		Rock = 0,		//	石
		Pecker,			//	ピッケル
		Potion,			//	ポーション
		Doping,			//	ドーピング
		Loupe,			//	ルーペ
		SmokeBall,		//	煙玉
		BearTrap,		//	熊の罠
		ThrowNet,		//	投網
		TrumpetShell,	//	ホラ貝
		SulfurBall,		//	硫黄玉

		/// <summary>
		/// The range covers all ten items, Rock (0) through SulfurBall (9).
		/// </summary>
		ItemStart = 0,		//	アイテムスタート
		ItemEnd = 10 - 1,	//	アイテムエンド

		/// <summary>
		/// Starting at 2 leaves Rock and Pecker outside the consumable range.
		/// </summary>
		ConsumeItemStart = 2,	//	消費アイテムスタート
		/// <summary>
		/// Written as 10 - 1 rather than from Num, so this end and ItemEnd must be updated by hand
		/// when items are added.
		/// </summary>
		ConsumeItemEnd = 10 - 1,	//	消費アイテムエンド

		Num = 10,	//	ここまで
	}
}
