/*
 * Weapon kinds 0 to 2; Num is 3, the count of real kinds.
 */
using UnityEngine;

namespace ZenbeZo
{
	// 武器種類
	public enum eWeaponType
	{
		None = -1,

		SlingShot = 0,

		Bow,

		Gun,

		Num,
	}
}
