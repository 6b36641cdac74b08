using UnityEngine;
using Lib;
using ZenbeZo;

namespace Effect
{
// @require SpriteRend, Trans
public class TreasureEffect : EffectBase {
	private enum eStep{
		None = -1,
		Raise,
	};

	private const float	GET_TIME			= 0.5f;
	private const float	GET_LENGTH			= 9f;
	private const float SRC_SCALE			= 0.1f;
	private const float DST_SCALE			= 0.15f;

	/// <summary>
	/// Same rise as PrizeEffect: 9 units in half a second while the scale grows from 0.1 to 0.15.
	/// </summary>
	private float		GET_SPEED		= GET_LENGTH / (FPS.Base() * GET_TIME);
	private float		SCALE_SPEED		= (DST_SCALE - SRC_SCALE) / (FPS.Base() * GET_TIME);


	eStep	m_Step = eStep.None;

	//---------------------------------------------------
	// ファイル名取得
	//---------------------------------------------------
	public static string GetTreasureEffectFileName( eRarity rarity ) {
		return ( "Hunting/Effect/Textures/BattleEffectList" ); 
	}
	//---------------------------------------------------
	// スプライト名取得（宝箱の色）
	//---------------------------------------------------
	public static string GetTreasureEffectSpriteName( eRarity rarity ) {
		if ( rarity == eRarity.Gold ) { return ( "BattleEffectList_GetGold" ); }
		if ( rarity == eRarity.Silver ) { return ( "BattleEffectList_GetSilver" ); }
		// その他は銅扱い
		return ( "BattleEffectList_GetCopper" ); 
	}

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.Treasure;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.Raise:
			{
				Trans rend = m_DrawObj.transform.FindChild("Get").GetComponent<Trans>();
				if ( !rend.isAnimated )
				{
					m_Step = eStep.None;
				}
			}
			break;
		}
		
		base.Update();
	}

	//---------------------------------------------------
	// 準備
	//---------------------------------------------------
	public bool Ready( Unit.EnemyUnit enemy, eRarity rarity ){
		if ( enemy == null ) { return false; }

		// 宝箱作成
        m_DrawObj = Instantiate(Resources.Load("Hunting/Effect/Prefabs/TreasureEffect")) as GameObject;
		m_DrawObj.name = "TreasureEffect";
        m_DrawObj.transform.parent = transform;
        
		// アニメーション
		SpriteRend rend = m_DrawObj.transform.FindChild("Get").GetComponent<SpriteRend>();
		rend.LoadMultiple(GetTreasureEffectFileName(rarity), GetTreasureEffectSpriteName(rarity), -1);

		// 位置調整（敵はこの後消えるので、位置はここで写す）
		Trans	trans = m_DrawObj.transform.FindChild("Get").GetComponent<Trans>();
		trans.posX = enemy.posX;
		trans.posY = enemy.posY;
		trans.dstPosY = trans.posY + GET_LENGTH;
		trans.speedPosY = Speed(GET_SPEED);
		trans.scaleF = SRC_SCALE;
		trans.dstScaleF = DST_SCALE;
		trans.speedScaleF = Speed(SCALE_SPEED);
		
		// ステップ開始
		Audio.GetClass().PlaySE("PrizeSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
		m_Step = eStep.Raise;
				
		return true;
	}

	//---------------------------------------------------
	// アニメーション中か？
	//---------------------------------------------------
	public bool IsAnimating(){ return ( m_Step != eStep.None ) ? true : false; }
};

} // namespace Effect
