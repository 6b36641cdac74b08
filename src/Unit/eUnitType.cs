using UnityEngine;

namespace Unit
{
	public enum eUnitType
	{
		/// <summary>
		/// Sentinel outside 0..Num-1.
		/// </summary>
		None = -1,

		/// <summary>
		/// ハンター
		/// </summary>
		Hunter = 0,
		Player = Hunter,

		/// <summary>
		/// 敵
		/// </summary>
		Enemy,

		/// <summary>
		/// 罠
		/// </summary>
		Trap,

		/// <summary>
		/// Count of unit types, 3.
		/// </summary>
		Num
	}
}
