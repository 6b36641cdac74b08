namespace ZenbeZo
{
	/// <summary>
	/// The names and order match ePet one to one, so a value here equals the ePet value of the same
	/// name. eMaterial holds the same names one higher, because Meat takes 0 there. Reordering or
	/// inserting here without doing the same in ePet and eMaterial breaks that correspondence.
	/// </summary>
	public enum eEnemy : int
	{
		None = -1,		//	ここから

		/// <summary>
		/// eMaterial.RiceRabbit is 1, so enemy value + 1 gives the matching capture material.
		/// </summary>
		RiceRabbit = 0,		//	ライスラビット
		HeatRabbit,			//	ヒートラビット
		ClearRabbit,		//	クリアラビット
		SnowRabbit,			//	スノーラビット
		CherryRabbit,		//	チェリーラビット
		DeathRabbit,		//	デスラビット
		
		Crane,				//	クレーン
		Flamingo,			//	フラミンゴ
		GoddessFriend,		//	女神の友
		RainbowBird,		//	レインボーバード
		LetterEagle,		//	レターイーグル
		RockBird,			//	岩合鳥
		GoldenEagle,		//	ゴールデンイーグル
		Wisdom,				//	ウイズダム
		Hawk,				//	ホークス
		
		ChildElephant,		//	子象
		Mammoth,			//	マンモス
		Ganeza,				//	ガネーシャ
		ChildBear,			//	子熊
		MoonBear,			//	月の熊
		HoneyBear,			//	はちみつ熊
		GlacierKing,		//	氷河の王
		Hyena,				//	ハイエナ
		Rush,				//	ラッシュ
		Wolf,				//	狼
		Cerberus,			//	ケルベロス

		LovelyCat,			//	ラブリーキャット
		TropicalCat,		//	トロピカルキャット
		GhostCat,			//	ゴーストキャット
		BlackCat,			//	黒猫
		LuckyCat,			//	幸福猫
		ForestBug,			//	森の虫
		VenomBug,			//	毒虫
		KingBug,			//	カブトムシ
		Malaria,			//	マラリア蚊
		CandyBug,			//	キャンディー虫
		GoldenBug,			//	金の虫

		Salmon,				//	サケ
		PondSmelt,			//	シシャモ
		BlowFish,			//	フグ
		OasisFish,			//	オアシスフィッシュ
		MarmeidSlave,		//	人魚の下僕
		WhiteWhale,			//	白クジラ

		SnowMaiden,			//	雪の乙女
		Goddess,			//	女神
		Succubus,			//	サキュバス
		PetitFairy,			//	ぷち妖精
		DragonWitch,		//	ドラゴンウィッチー
		AngelSoldier,		//	天使の兵卒
		PrettyFairy,		//	妖精
		AngelLeader,		//	天使の隊長

		GreatLizard,		//	ガーラ
		GodDragon,			//	神
		FireDragon,			//	火の竜
		CryDevil,			//	ぷち悪魔
		WonderDevil,		//	デビル
		GiantDevil,			//	大魔王

		Fox,				//	子狐
		StoryFox,			//	物語の狐
		GodServant,			//	狛犬
		NineTails,			//	九尾
		SpiritTree,			//	御神木
		Cactus,				//	サボテン
		WorldTree,			//	世界樹
		NightmareTree,		//	悪夢の木

		RivalBear,			//	相撲世界王者
		BossRabbit,			//	レアラビット
		MotherElephant,		//	将軍
		ChildDragon,		//	子龍
		QueenBug,			//	虫の女王
		Jikokuten,			//	邪鬼
		MoonRabbit,			//	月の兎
		HellScout,			//	地獄の手先
		Tamonten,			//	クロ
		Fenix,				//	不死鳥
		UrashimaFighter,	//	戦士

		Zouchouten,			//	増長天
		Marmeid,			//	人魚
		Ghost,				//	おばけ
		Koumokuten,			//	広目天
		Unicorn,			//	一角獣
		Taisyakuten,		//	帝釈天

		YomogiRabbit,		//	よもぎラビット
		MirrorRabbit,		//	ラビット

		Alice,				//	アリス
		SunGlassesRabbit,	//	サングラスラビット
		CrimsonPeacock,		//	深紅の孔雀
		Suzaku,				//	四神

		HungryPenguin,		//	空腹な企業
		MistElephant,		//	霧の巨象
		Mjolnir,			//	ミョルニル
		NaughtyPanda,		//	腐れ熊猫
		BloodyRacoon,		//	血だらけのラスカル
		PoliceSpy,			//	密偵
		RacoonDog,			//	警邏
		ManpukuCat,			//	満腹猫

		Parasite,			//	寄生虫
		GaeBolg,			//	ゲイ・ボルグ
		BlackBass,			//	黒いバス
		BigBlackBass,		//	巨大な黒いバス
		Suzuki,				//	スズキ
		Itou,				//	イトウ
		BloodyPiranha,		//	ブラッディ ピラルク

		CatGirl,			//	化け猫
		Andromeda,			//	アンドロメダ
		Harem,				//	ハーレム
		Homunculus,			//	ホムンクルス
		DragonKnight,		//	竜騎士

		Chamaeleo,			//	カメレオン
		Seiryu,				//	王者
		SyutenDouji,		//	酒呑童子
		Namahage,			//	なまはげ
		WindEdge,			//	風の刃
		Gremlin,			//	牙の小鬼

		Bamboo,				//	茎太郎
		ChildBoar,			//	うり坊
		BoarKing,			//	猪の王
		Hakkai,				//	八戒
		PigBazooka,			//	猪バズーカ

		Hideyoshi,			//	秀吉
		MonkeyMan,			//	小猿
		Goku,				//	悟空
		UMA,				//	UMA
		FakeTiger,			//	イミテーションタイガー

		Chimaira,			//	キメラ
		Byakko,				//	白虎
		KoshienTiger,

		Davidianus,			//	ダビデアヌス
		Minotauros,			//	ミノタウロス
		Excalibur,			//	エクスカリバー
		Gyumaoh,			//	牛魔王

		Snake,				//	蛇
		Eel,				//	沼うなぎ
		WhiteSnake,			//	白蛇
		Tsuchinoko,			//	ツチノコ
		Hydra,				//	ヒュドラ

		Fri,				//	フリー

		HermitCrab,			//	ケチなカニ
		CrayFish,			//	ザリガニ
		ScissorMan,			//	はさみ男
		Kappa,				//	河童
		Gojyo,				//	悟浄
		Charon,				//	カロン
		MadSprite,			//	狂った水精霊
		Genbu,				//	玄武

		GiantSpider,		//	巨大な蜘蛛
		LadySpider,			//	黒い歌い手
		Tarantula,			//	タランチュラ
		PondSkater,			//	巨大な水面移動昆虫

		Rat,				//	貧相なネズミ
		Mutant,				//	変異
		ThunderRat,			//	ネズミさん

		Bat,				//	コウモリ
		Wyvern,				//	ワイバーン
		GoldenBat,			//	黄金蝙蝠

		Ninja,				//	忍
		June,				//	六月のあじさい
		October,			//	十月のコスモス
		MoonLight,			//	月の光
		Zombie,				//	散策する死霊
		Murasame,			//	村雨
		Muramasa,			//	村正
		MoonShadow,			//	月の影

		Lycanthrope,		//	狼男
		Vampire,			//	吸血鬼
		TwoFaceBuddha,		//	二面仏
		ChineseIdol,		//	中国の仁王像
		OldLeader,			//	長老
		FusangTree,			//	扶桑木
		BoxingPanda,		//	ボクシングなパンダ
		PondMaster,			//	水院長

		FireRat,			//	火の大鼠
		MotherDragon,		//	竜の母
		ChineseFenix,		//	朱雀
		MoonDriver,			//	月の駕篭者
		May,				//	五月のもみじ
		MoonAdam,			//	人であった残留思念
		MoonEve,			//	人でない残留思念
		Mercury,			//	守り人
		Mars,				//	黒く塗りつぶされた何か
		Jupiter,			//	決して消えない熾火

		/// <summary>
		/// Num is one past Jupiter. Jupiter matches eMaterial.CaptureEnd.
		/// </summary>
		Num,		//	ここまで
		MAX = Num,
	}
}
