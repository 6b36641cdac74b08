using UnityEngine;

namespace ZenbeZo
{
	// ステージタイプ
	public enum eStageType
	{
		/// <summary>
		/// Sentinel outside 0..Num-1.
		/// </summary>
		None = -1,
		Tutorial = 0,
		Prairie,           // 平原
		Forest,            // 森
		Desert,            // 砂漠
		Beach,             // ビーチ
		SnowMountain,      // 雪山
		YokaiTemple,       // 妖怪寺
		MysteriousValley,  // 神秘の谷
		SilkRoad,          // シルクロード
		MoonCity,          // 月の都市
		/// <summary>
		/// Nine area types plus Tutorial give 10.
		/// </summary>
		Num,
		/// <summary>
		/// Declared after Num, so it is not counted there; a fixed bound of 16 that Num must stay
		/// within.
		/// </summary>
		LimitNum = 16
	}
}
