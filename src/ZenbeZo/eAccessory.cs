/*
 * Enumerates the accessories, with None at -1 for no accessory and each real accessory numbered
 * upward from 0 in declaration order, ending in a Num sentinel.
 */
using ZenbeZo;


namespace ZenbeZo
{
	public enum eAccessory
	{
		/// <summary>
		/// Because None is -1, OldMantle is 0, and inserting an entry anywhere before Num shifts
		/// the number of every later member wherever values are kept as integers.
		/// </summary>
		None = -1,
		OldMantle,
		AmateurHat,
		AmateurMantle,

		IronBracelet,
		SilverBracelet,
		PlatinumBracelet,
		GodBracelet,

		LeatherGauntlet,
		BearGauntlet,
		DragonGauntlet,
		KingGauntlet,
		Glass,
		HawkEye,
		DevilEye,
		JyubeiEyeMask,

		HempenCloth,
		SilkCloth,
		KyotoCloth,
		GoddessCloth,
		Barrier,
		MagicBarrier,
		GodBarrier,

		DragonRing,
		SnakeRing,
		CockRing,
		CatRing,
		WisdomRing,

		DragonSoul,
		PunishBrand,

		DumplingBag,
		MarmeidTear,
		DragonScale,
		HandyHawk,

		MaskM,
		MaskS,
		PassionFlower,
		ChristCross,

		Master_Life,
		Master_Slave,
		Master_Beggar,
		Master_Heaven,
		Master_Battle,
		Master_Hell,

		HuntersStar,

		///追加アクセサリ
		ObsidanBracelet,
		SpiritBracelet,
		MoonBracelet,

		AsuraGauntlet,
		DragonScaleGauntlet,
		MoonGauntlet,

		HeartEye,
		Clairvoyant,
		MoonEye,
		BeastLeatherCloth,
		SanzoCloth,
		MoonCloth,

		OnmyoTreasure,
		MercuryProtect,
		MarsProtect,
		JupiterProtect,

		NightRing,
		FlowerRing,
		OctopusRing,
		RatRing,

		EchigoQuiver,
		KaiQuiver,
		MikawaQuiver,

		VSDragonCharm,
		VSLadyCharm,
		VSDevilCharm,
		VSAngelCharm,

		Alarm,
		Inhaler,
		WhiteRobe,
		PoweredSuits,
		MercuryTreasure,
		MarsTreasure,
		JupiterTreasure,
		ExMaster_Life,
		ExMaster_Slave,
		ExMaster_Beggar,
		ExMaster_Heaven,
		ExMaster_Battle,
		ExMaster_Hell,

		ExHuntersStar,
		Keepsake,
		Top10ItemAndroid,
		Top10ItemIOS,

		AriviaItem,
		NekopanItem,


		ClearCertificate,

		/// <summary>
		/// Num is one past the last accessory, so it equals the count of real accessories and works
		/// as an array size or loop bound.
		/// </summary>
		Num
	}
}
