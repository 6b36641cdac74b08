namespace ZenbeZo
{
	/// <summary>
	/// CherryDance takes 0 implicitly after None = -1.
	/// </summary>
	public enum eExAttack : int
	{
		None = -1,
		CherryDance,		//	チェリーの舞い
		SPCherryDance,		//	チェリーの舞い
		WAttack,			//	W.Attack
		TAttack,			//	T.Attack
		RoarAttack,			//	咆哮
		Suicide,			//	自爆　使わない
		Free,				//	くらえファンネル

		FakeAttack,			//	カモフラージュ
		MoonLightAttack,	//	ムーンライト
		MoonShadowAttack,	//	月影
		Fire,				//	炎
		BlueFire,			//	蒼炎
		Thunder,			//	落雷
		Freeze,				//	凍結
		Spirit,				//	精霊

		Drain,				//	吸血
		Extacy,				//	恍惚
		DontMove,			//	足枷
		Panic,				//	混乱
		Sleep,				//	睡眠
		Venom,				//	猛毒
		VenomDeath,			//	猛毒で死ぬ
		Smell,				//	臭い
		Ill,				//	体調不良
		NeckHunt,			//	首狩り
		OrangeBlind,		//	オレンジ目潰し
		Hide,				//	隠蔽
		CarrotDeath,		//	にんじんで殺される

		SpiderNet,			//	蜘蛛の巣
		Seal,				//	封印
		/// <summary>
		/// Each Rob entry is directly followed by its Robbed counterpart.
		/// </summary>
		RobFood,			//	食料を奪う
		RobbedFood,			//	食料を奪われた

		RobMoney,			//	お金を奪う
		RobbedMoney,		//	お金を奪われた

		Num,
	}
}
