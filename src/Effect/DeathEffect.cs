/*
 * Shows a marker at a battle unit's position that fades in, holds, then fades out. Ready spawns
 * the prefab, places it and starts the fade-in. Update then moves a step machine from Appear to
 * Wait to Disappear and back to None, once per frame. Appear waits for the sprite's alpha
 * animation to finish, Wait polls a named alarm, and Disappear waits for the fade-out. IsAnimating
 * stays true from Ready until the machine is back at None, so callers poll it after Ready.
 */
using UnityEngine;
using Lib;

namespace Effect
{
// @require SpriteRend
// @require Trans
public class DeathEffect : EffectBase {
	private enum eStep{
		None = -1,
		Appear,
		Wait,
		Disappear,
	};

	private const float	DEATH_TIME			= 0.5f;

	private const string DEATH_ALARM		= "DEATH_EFFECT_WAIT";


	/// <summary>
	/// Alpha change per frame for a full 0-to-1 fade in DEATH_TIME seconds. If FPS.Base() returns
	/// 60, this is 1/(60*0.5) = 1/30, which Speed then scales.
	/// </summary>
	private float		DEATH_SPEED		= 1f / (FPS.Base() * DEATH_TIME);
	private float		DEATH_WAIT_TIME	= (0.5f);


	eStep	m_Step = eStep.None;

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.Appear;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.Appear:
			{
				SpriteRend rend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
				if ( !rend.isAnimated )
				{	// フェードイン終了
					// Time shortens the wait when battle speed is raised: at a rate of 2, the 0.5
					// s hold becomes 0.25 s.
					Alarm.GetClass().Set(DEATH_ALARM, Time(DEATH_WAIT_TIME));
					
					// 消滅ＳＥ
					Audio.GetClass().PlaySE("PowerDownSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
					
					m_Step = eStep.Wait;
				}
			}
			break;
			
		case eStep.Wait:
			if( !Alarm.GetClass().IsRest(DEATH_ALARM) ){
				SpriteRend rend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
				rend.dstAlpha = 0f;
				// The negated speed fades the sprite from full alpha down to the zero target.
				rend.speedAlpha = Speed(DEATH_SPEED*-1f);
				
				m_Step = eStep.Disappear;
			}
			break;
			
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
		// A null unit returns false before anything is spawned, so the step stays at None.
		if ( unit == null ) { return false; }

		// パーティクル作成
        m_DrawObj = Instantiate(Resources.Load("Hunting/Effect/Prefabs/DeathEffect")) as GameObject;
		m_DrawObj.name = "DeathEffect";
        m_DrawObj.transform.parent = transform;
        
		// 位置調整
		Trans	trans = m_DrawObj.transform.GetComponent<Trans>();
		trans.posX = unit.posX;
		trans.posY = unit.posY;

		// ステップ開始
		SpriteRend rend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
		rend.alpha = 0f;
		rend.dstAlpha = 1f;
		rend.speedAlpha = Speed(DEATH_SPEED);
		m_Step = eStep.Appear;

		return true;
	}

	//---------------------------------------------------
	// アニメーション中か？
	//---------------------------------------------------
	public bool IsAnimating(){ return ( m_Step != eStep.None ) ? true : false; }
};

} // namespace Effect
