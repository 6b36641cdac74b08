/*
 * Tile kinds; Black is 0 since None takes -1, and Num is 3.
 */
using UnityEngine;

namespace ZenbeZo
{
	// マスのタイプ
	public enum eTileType
	{
		None = -1,
		Black,
		Red,
		Gray,
		Num,
	}
}
