/*
 * Fades out a marker at a battle unit's position. Ready spawns the prefab, places it, starts the
 * Effect sprite fading to zero and plays the transform sound. Update returns to None once the fade
 * stops. IsAnimating stays true between those two points.
 */
using UnityEngine;
using Lib;

namespace Effect
{
// @require SpriteRend, Trans
public class StateEffect : EffectBase {
	private enum eStep{
		None = -1,
		Disappear,
	};

	private const float	DISAPPEAR_TIME			= 1f;

	/// <summary>
	/// Alpha drop per frame for a full fade over DISAPPEAR_TIME. If FPS.Base() returns 60, it is
	/// 1/60.
	/// </summary>
	private float		DISAPPEAR_ALPHA_SPEED	= 1f / (FPS.Base() * DISAPPEAR_TIME);

	eStep	m_Step = eStep.None;
	
	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.State;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.Disappear:
			{
				SpriteRend rend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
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
	public bool Ready( Unit.BattleUnit unit ){
		// A null unit returns false before anything is spawned, leaving the step at None.
		if ( unit == null ) { return false; }

		// パーティクル作成
        m_DrawObj = Instantiate(Resources.Load("Hunting/Effect/Prefabs/StateEffect")) as GameObject;
		m_DrawObj.name = "StateEffect";
        m_DrawObj.transform.parent = transform;
		
		// 位置調整
		Trans	trans = m_DrawObj.transform.GetComponent<Trans>();
		trans.posX = unit.posX;
		trans.posY = unit.posY;
		
		SpriteRend rend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
		// No start alpha is set, so the fade begins from whatever alpha the prefab's Effect sprite
		// already holds.
		rend.dstAlpha = 0f;
		rend.speedAlpha = Speed(DISAPPEAR_ALPHA_SPEED * -1f);
		
		// 状態回復ＳＥ
		Audio.GetClass().PlaySE("TransformSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
		
		// ステップ開始
		m_Step = eStep.Disappear;
		
		return true;
	}

	//---------------------------------------------------
	// アニメーション中か？
	//---------------------------------------------------
	public bool IsAnimating(){ return ( m_Step != eStep.None ) ? true : false; }
};

} // namespace Effect
