namespace ZenbeZo
{
	/// <summary>
	/// Start and Chige both equal 0, so Start aliases the first dish. Each base dish is immediately
	/// followed by its SP version.
	/// </summary>
	public enum eCook : int
	{
		None = -1,		//	ここから
		Start = 0,
	
		Chige = 0,		//	ちげ
		ChigeSP,		//	ちげスペシャル

		Tofu,			//	とうふ
		TofuSP,			//	とうふスペシャル

		DuckPot,		//	かもなべ
		DuckPotSP,		//	かもなべスペシャル

		Mizutaki,		//	みずたき
		MizutakiSP,		//	みずたきスペシャル

		SumoPot,		//	寄せ鍋
		SumoPotSP,		//	寄せ鍋スペシャル

		Sukiyaki,		//	すき焼き
		SukiyakiSP,		//	すき焼きスペシャル

		Cheese,			//	チーズ鍋
		Oden,			//	おでん
		Syabusyabu,		//	しゃぶしゃぶ

		/// <summary>
		/// Chaos_None takes 15 implicitly. Chaos_SilverBox = 16 matches the implicit value, so
		/// inserting a dish above it causes a duplicate value rather than a shift.
		/// </summary>
		Chaos_None,					//	ランダム用
		Chaos_SilverBox = 16,		//	ランダム用
		Chaos_GoldBox,				//	ランダム用
		Chaos_BoxFever,				//	ランダム用
		Chaos_HeavyCritical,		//	ランダム用
		Chaos_CriticalStrike,		//	ランダム用
		Chaos_Recovery,				//	ランダム用
		Chaos_Protect,				//	ランダム用
		Chaos_SlowStep,				//	ランダム用
		Chaos_Venom,				//	ランダム用
		Chaos_EnemyFear,			//	ランダム用
		Chaos_SurpriseAttack,		//	ランダム用
		Chaos_KnockBack,			//	ランダム用
		Chaos_Blind,				//	ランダム用
		Chaos_Pain,					//	ランダム用
		/// <summary>
		/// Num is 30.
		/// </summary>
		Num,			//	ここまで
		/// <summary>
		/// End is 29, equal to Chaos_Pain, so it is the last valid id (inclusive), while Num is
		/// exclusive.
		/// </summary>
		End = 29,

	}
}
