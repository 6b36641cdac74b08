/*
 * Declares field area types, with None as -1 and a Num count sentinel.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using ZenbeZo;



namespace ZenbeZo
{
	// フィールド上エリアタイプ
	public enum eAreaType
	{
		None = -1,
		Normal,	// 通常
		MonsterZone,	// モンスターゾーン
		BossZone,	// ボス部屋

		Num
	}
	
}
