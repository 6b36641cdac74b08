/*
 * Shows an enemy resisting. Ready shakes the caller's Face transform, with a strength chosen by
 * the eExAttack value, and plays the resist sound. For three kinds it also preloads a hidden Add
 * sprite. Update waits for the shake to end. Only when m_ExAttack was kept does it then reveal the
 * Add sprite rising and fading, play a second sound, and wait for that motion before reaching
 * None.
 */
using UnityEngine;
using Lib;

namespace Effect
{
// @require SpriteRend, Trans
public class ResistEffect : EffectBase {
	private enum eStep{
		None = -1,
		Shake,
		ExAttack,
		ExAttackWait,
	};

	/// <summary>
	/// Shake strengths: Free uses 2, Suicide uses 4, and every other value uses 1.
	/// </summary>
	private const float	SHAKE_POWER			= 1f;
	private const float	SHAKE_POWER_FREE	= 2f;
	private const float	SHAKE_POWER_SUICIDE	= 4f;
	private const float	SHAKE_TIME			= 0.5f;

	private const float OPT_LENGTH			= 10f;

	/// <summary>
	/// Rise per frame for OPT_LENGTH over SHAKE_TIME. If FPS.Base() returns 60, it is 10/30 per
	/// frame.
	/// </summary>
	private float		OPT_SPEED		= OPT_LENGTH / (FPS.Base() * SHAKE_TIME);
	private float		OPT_ALPHA_SPEED		= 1f / (FPS.Base() * SHAKE_TIME);

	GameObject	m_BodyObj;

	eStep	m_Step = eStep.None;
	
	/// <summary>
	/// Ready sets this to the passed kind only for RoarAttack, RobbedMoney and RobbedFood, and to
	/// None otherwise. Update uses it to choose the follow-up.
	/// </summary>
	ZenbeZo.eExAttack	m_ExAttack = ZenbeZo.eExAttack.None;
	
	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.Resist;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.Shake:
			{
				Trans rend = m_BodyObj.transform.FindChild("Face").GetComponent<Trans>();
				if ( !rend.isAnimated )
				{	// シェイク終了
					// Only a kept kind continues, so the Add overlay runs after the face stops
					// shaking, not during the shake.
					if ( m_ExAttack != ZenbeZo.eExAttack.None ){
						m_Step = eStep.ExAttack;
					} else {
						m_Step = eStep.None;
					}
				}
			}
			break;
			
		case eStep.ExAttack:
			{
				Trans	trans = m_DrawObj.transform.FindChild("Add").GetComponent<Trans>();
				// The target is measured from the current Add position, which Ready placed at the
				// enemy.
				trans.dstPosY = trans.posY + OPT_LENGTH;
				trans.speedPosY = OPT_SPEED;

				SpriteRend rend = m_DrawObj.transform.FindChild("Add").GetComponent<SpriteRend>();
				// Ready hid the sprite, so it appears only after the shake.
				rend.visible = true;
				rend.dstAlpha = 0f;
				rend.speedAlpha = OPT_ALPHA_SPEED * -1f;

				// UP音
				Audio.GetClass().PlaySE("PowerUpSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));

				m_Step = eStep.ExAttackWait;
			}
			break;
			
		case eStep.ExAttackWait:
			{
				Trans	trans = m_DrawObj.transform.FindChild("Add").GetComponent<Trans>();
				if ( !trans.isAnimated )
				{	// 終了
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
	public bool Ready( Unit.EnemyUnit enemy, GameObject drawObj, ZenbeZo.eExAttack exAtk ){
		if ( enemy == null ) { return false; }
		if ( drawObj == null ) { return false; }

		m_DrawObj = Instantiate(Resources.Load("Hunting/Effect/Prefabs/ResistEffect")) as GameObject;
		m_DrawObj.name = "ResistEffect";
        m_DrawObj.transform.parent = transform;
		
		m_BodyObj = drawObj;

		// 揺れる
		Trans rend = drawObj.transform.FindChild("Face").GetComponent<Trans>();
		if ( exAtk == ZenbeZo.eExAttack.Free )
		{
			// The duration goes through Time, so a faster battle speed shortens the shake.
			rend.Shake(SHAKE_POWER_FREE, Time(SHAKE_TIME));
		}
		else
		if ( exAtk == ZenbeZo.eExAttack.Suicide )
		{
			rend.Shake(SHAKE_POWER_SUICIDE, Time(SHAKE_TIME));
		}
		else
		{
			rend.Shake(SHAKE_POWER, Time(SHAKE_TIME));
		}

		// エクスタシー系の技は表示
		if( exAtk == ZenbeZo.eExAttack.RoarAttack
		||	exAtk == ZenbeZo.eExAttack.RobbedMoney
		||	exAtk == ZenbeZo.eExAttack.RobbedFood)
		{
			
			Trans	trans = m_DrawObj.transform.FindChild("Add").GetComponent<Trans>();
			trans.posX = enemy.posX;
			trans.posY = enemy.posY;
			SpriteRend srend = m_DrawObj.transform.FindChild("Add").GetComponent<SpriteRend>();
			// The outer test ensures one of the three cases matches, so tex is set before loading.
			string tex = null;
			switch(exAtk) {
			case ZenbeZo.eExAttack.RoarAttack: // 大声指絡み技
				tex = "ExAttackEffectList_Charge";
				break;
			case ZenbeZo.eExAttack.RobbedMoney: // お金が入るエフェクト
				tex = "ExAttackEffectList_Money";
				break;
			case ZenbeZo.eExAttack.RobbedFood: // 食べ物が入るエフェクト
				tex = "ExAttackEffectList_Food";
				break;
			}
			srend.LoadMultiple("Hunting/Effect/Textures/ExAttackEffectList", tex, -1);
			srend.visible = false;
			m_ExAttack = exAtk;
		}
		else
		{
			// Kinds without an overlay keep Add hidden and clear m_ExAttack, so the Shake step
			// ends straight at None.
			SpriteRend	srend = m_DrawObj.transform.FindChild("Add").GetComponent<SpriteRend>();
			srend.visible = false;
			m_ExAttack = ZenbeZo.eExAttack.None;
		}
		
		// レジストＳＥ
		Audio.GetClass().PlaySE("ResistSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
		
		// ステップ開始
		m_Step = eStep.Shake;
		
		return true;
	}

	//---------------------------------------------------
	// アニメーション中か？
	//---------------------------------------------------
	public bool IsAnimating(){ return ( m_Step != eStep.None ) ? true : false; }
};

} // namespace Effect
