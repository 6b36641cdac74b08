using UnityEngine;

namespace ZenbeZo
{
	/// <summary>
	/// Trap kinds; TrapStart and TrapEnd bound the iterable range.
	/// </summary>
	public enum eTrap
	{
		None = -1,

		Rock,
		BearTrap,                        // 足止め
		Hole, // 穴
		Tree, // 木
		Mad,

		VenomMad,
		IceFloor,             		// 凍りついた床
		Oasis, // オアシス

		Illusion, // 幻

		HotSpring, // 温泉

		SummonTerritory, // 召喚領域
		SulfurEarth, // 硫黄の土

		SpiderNet,               // 蜘蛛の巣
		WaterPool,               // 水たまり

		MoonLight,          // 月光
		RedTree,          // 赤い木
		Butterfly,          // 蝶

		AcidPool,          // 酸の池

		/// <summary>
		/// Implicitly 18, which keeps the explicit Cherry0 = 19 contiguous with it.
		/// </summary>
		PictureH,
		/// <summary>
		/// Pinned to 19; if an entry is added above, the implicit values would collide with or skip
		/// this.
		/// </summary>
		Cherry0 = 19,
		Cherry1,
		Cherry2,
		Cherry3,

		ThunderReceiver, // 落雷
		Explosion, // 爆発

		Invisible,          // 不可視

		/// <summary>
		/// Aliases declared after Invisible, so they add no new values; Num still follows Invisible
		/// at 26.
		/// </summary>
		TrapStart = Rock,
		/// <summary>
		/// A trap added after Invisible falls outside this range unless TrapEnd is moved.
		/// </summary>
		TrapEnd = Invisible,

		Num
	}
}
