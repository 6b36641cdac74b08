/*
 * Shows a treasure box dropped by an enemy. It picks the box sprite from the rarity and passes the
 * enemy, an object name, the file and the sprite to the inherited _Raise.
 */
using UnityEngine;
using Lib;
using ZenbeZo;

namespace Effect
{
// @require SpriteRend, Trans
/// <summary>
/// 宝箱を落としたときの表示。素材と同じく敵の位置から浮かび上がる。
/// </summary>
public class TreasureEffect : PrizeEffect {
	//---------------------------------------------------
	// ファイル名取得
	//---------------------------------------------------
	public static string GetTreasureEffectFileName( eRarity rarity ) {
		// Every rarity shares one texture list, so the rarity argument does not change the file.
		return ( "Hunting/Effect/Textures/BattleEffectList" ); 
	}
	//---------------------------------------------------
	// スプライト名取得（宝箱の色）
	//---------------------------------------------------
	public static string GetTreasureEffectSpriteName( eRarity rarity ) {
		// Only Gold and Silver have their own sprites; any other rarity falls through to the
		// copper sprite.
		if ( rarity == eRarity.Gold ) { return ( "BattleEffectList_GetGold" ); }
		if ( rarity == eRarity.Silver ) { return ( "BattleEffectList_GetSilver" ); }
		// その他は銅扱い
		return ( "BattleEffectList_GetCopper" ); 
	}

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		base.Awake();

		m_Type = eEffectType.Treasure;
	}

	//---------------------------------------------------
	// 準備
	//---------------------------------------------------
	public bool Ready( Unit.EnemyUnit enemy, eRarity rarity ){
		// A null enemy returns false and raises no effect.
		if ( enemy == null ) { return false; }

		// 敵はこの後消えるので、位置はここで写す
		_Raise(enemy, "TreasureEffect", GetTreasureEffectFileName(rarity), GetTreasureEffectSpriteName(rarity));

		return true;
	}
};

} // namespace Effect
