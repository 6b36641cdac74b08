using UnityEngine;

namespace ZenbeZo
{
	// スキル種類
	public enum eSkill
	{
		/// <summary>
		/// Sentinel outside the 0..Num-1 range, so an unset skill can never be mistaken for
		/// AtkPlus.
		/// </summary>
		None = -1,

		/// <summary>
		/// Values are implicit from 0, so inserting or reordering shifts every later skill; Num
		/// ends up as 62.
		/// </summary>
		AtkPlus = 0,	// 攻撃力増
		HitPlus,		// 命中力増
		EvaPlus,		// 回避力増
		SkyAttack,		// 上空からの攻撃
		KnockBack,		// 吹き飛ばし性能
		Fire,			// 燃える
		VSLady,		// 対女に強い
		VSDevil,		// 対魔に強い
		VSDragon,		// 対龍に強い
		VSAngel,		// 対天使に強い
		MoreCritical,	// 致命確率UP
		HeavyCritical,	// 致命ダメージUP
		Sadist,		// サディスト
		Masochist,		// マゾヒスト
		GreatExtacy,
		Concentration,	// 集中
		AutoAim,		// 自動照準
		Silencer,		// サイレンサー
		Protect1,
		Protect2,
		Protect3,
		Protect4,
		Protect5,
		Berserker,		// 狂戦士
		AntiCrime,
		AntiPanic,		// 混乱に強い
		AntiSleep,		// 睡眠に強い
		AntiVenom,		// 毒に強い
		AntiDeath,		// 死亡に強い
		AntiFire,		// 炎に強い
		SilentStep,	// 足音なし
		Hide,
		Regeneration,	// 体力回復アップ
		Greed,
		FoodChain,		// 食物連鎖
		GodFesta,
		Lucky,			// 幸運
		Geass,
		TurtleStep,
		Poor,			// 貧困
		FoodFighter,
		AntiFood,		// 飢餓に強い
		AntiMedicine,
		Unlucky,		// 不幸
		AntiBlind,		// 盲目に強い
		AntiSmell,		// 悪臭に強い
		AntiDontMove,	// 動けなくなるのに強い
		AntiIll,		// 病気に強い
		EnchantVenom,	// 毒属性エンチャント
		EnchantNet,	// 網属性エンチャント
		EnchantBlind,	// 盲目属性エンチャント
		EnchantSeal,	// 封印エンチャント
		EnchantMoonLight,// 月光属性エンチャント
		MoonAttack,
		WAttack,
		TAttack,
		ChargeStart,
		Rape,

		/// <summary>
		/// Appended after the older skills, so their values stay unchanged.
		/// </summary>
		AntiRain,

		// 呪い
		Curse2,		// 呪い2
		Curse3,		// 呪い3

		// 設定
		AllClear,		// 全情報強制開示

		/// <summary>
		/// Count of real skills, usable as an array size; None is not counted.
		/// </summary>
		Num,
	}
}
