/*
 * Object categories from Nothing = 0, so default(eType) is Nothing, through Food at 15.
 */
using UnityEngine;

namespace ZenbeZo
{
	/// <summary>
	/// ユニット以下種類
	/// </summary>
	public enum eType
	{
		Nothing = 0,

		Hunter,
		Enemy,
		Trap,

		Item,
		Material,
		Weapon,
		Accessory,
		Skill,
		Stage,
		
		Box,

		ExAttack,
		Cart,
		Cook,
		Pet,
		Food
	}
}
