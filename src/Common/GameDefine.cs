/*
 * Board size constants: a 6 by 6 grid of squares, each 10 units wide and 10 tall.
 */
using UnityEngine;

namespace Common
{
	/// <summary>
	/// ゲーム_定数定義
	/// </summary>
	public class GameDefine
	{
		public const int	SQUARE_MAX_POS_X	= 6;
		public const int	SQUARE_MAX_POS_Y	= 6;
		public const int	SQUARE_WIDTH		= 10;
		public const int	SQUARE_HEIGHT		= 10;
	}
}
