/*
 * Numbers food kinds from 0 after None = -1, with categories of four numbered tiers and several
 * foods in plain, SP and EX variants.
 */
namespace ZenbeZo
{
	public enum eFood : int
	{
		None = -1,		//	ここから

		PetFood = 0,	//	ペットフード
		ExPetFood,		//	高級ペットフード

		/// <summary>
		/// Four-tier groups step by four: Vegetable0 is 2, Fish0 6, Meat0 10, Fruits0 14, Cereal0
		/// 18.
		/// </summary>
		Vegetable0,
		Vegetable1,
		Vegetable2,
		Vegetable3,

		Fish0,
		Fish1,
		Fish2,
		Fish3,

		Meat0,
		Meat1,
		Meat2,
		Meat3,

		Fruits0,
		Fruits1,
		Fruits2,
		Fruits3,

		Cereal0,
		Cereal1,
		Cereal2,
		Cereal3,

		Water,
		SPWater,
		EXWater,

		CatFood,		//	ネコのエサ
		SPCatFood,

		FriedSushi,		//	揚げすし
		Sushi,			//	寿司
		SPSushi,
		EXSushi,

		Garbage,		//	生ゴミ
		SPGarbage,
		EXGarbage,

		MisoSoup,		//	みそ汁
		MisoChicken,	//	豆腐もつミートリバース
		MisoPork,		//	豆腐ぼっち鍋

		GrillEgg,
		SPGrillEgg,
		EXGrillEgg,

		MaleSacrifice,
		FemaleSacrifice,

		MoonDumpling,
		CherryDumpling,
		DevilDumpling,

		Bait,
		DevilBean,
		BoxLunch,
		TofuHamburg,
		ChocolateStick,
		RyuguTreat,
		BioFood,
		Cake,
		MeatBall,
		CountrySoup,
		Noodle,
		MisoNoodle,
		Barbecue,
		Tenpura,
		MataginoNabe,

		/// <summary>
		/// Num works out to 60.
		/// </summary>
		Num,		//	ここまで
	}
}
