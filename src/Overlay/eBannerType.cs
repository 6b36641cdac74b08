/*
 * Banner kinds; None is -1 and Num counts four kinds.
 */
using UnityEngine;
using Overlay;

namespace Overlay
{
	// バナーの種類
	public enum eBannerType
	{
		None = -1,
		TreasureChance = 0,
		SurpriseAttack,
		MonsterZone,
		BossZone,

		Num
	}
}
