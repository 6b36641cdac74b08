/*
 * Shows a number with an icon that rises for ePWType.Extacy or falls for ExtacyDown. Ready spawns
 * the prefab at the unit and picks the direction, sprite, colour and sound by type. It then starts
 * the position and alpha animations. Update waits in Move until the Effect sprite's fade ends. The
 * icon and the number fade out over the same time the prefab travels POWER_UP_LENGTH, so all three
 * finish together. pwType lets callers read which variant was set up.
 */
using UnityEngine;
using Lib;
using UI;

namespace Effect
{
// @require SpriteRend, Label, Trans
public class PowerUpEffect : EffectBase {
	public enum ePWType{
		None = -1,
		Extacy,
		ExtacyDown,
	};

	private enum eStep{
		None = -1,
		Move,
	};

	private const float	POWER_UP_TIME		= 1f;
	private const float	POWER_UP_LENGTH		= 6f;	// エクスタシーが上がる時の演出長さ
	
	/// <summary>
	/// Vertical step per frame covering POWER_UP_LENGTH in POWER_UP_TIME. If FPS.Base() returns 60,
	/// it is 6/60 = 0.1 per frame.
	/// </summary>
	private float	POWER_UP_SPEED		= POWER_UP_LENGTH / (FPS.Base() * POWER_UP_TIME);
	private float	POWER_UP_ALPHA_SPEED= 1f / (FPS.Base() * POWER_UP_TIME);

	eStep	m_Step = eStep.None;
	
	ePWType	m_PWType = ePWType.None;

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.PowerUp;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.Move:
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
	public bool Ready( Unit.BattleUnit unit, ePWType type, int value ){
		if ( unit == null ) { return false; }

		m_DrawObj = Instantiate(Resources.Load("Hunting/Effect/Prefabs/PowerUpEffect")) as GameObject;
		m_DrawObj.name = "PowerUpEffect";
        m_DrawObj.transform.parent = transform;

		m_PWType = type;

		// 位置調整
		Trans	trans = m_DrawObj.transform.GetComponent<Trans>();
		trans.posX = unit.posX;
		trans.posY = unit.posY;
		
		if ( m_PWType == ePWType.Extacy ) {
			// Rises from the unit's position to 6 units above it.
			trans.dstPosY = trans.posY + POWER_UP_LENGTH;
			trans.speedPosY  = Speed(POWER_UP_SPEED);
			
			// アニメーション
			SpriteRend rend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
			rend.LoadMultiple("Hunting/Effect/Textures/BattleEffectList", "BattleEffectList_Extacy", -1);
			rend.dstAlpha = 0f;
			rend.speedAlpha = Speed(POWER_UP_ALPHA_SPEED * -1f);
			
			// 数字
			Label label = m_DrawObj.transform.FindChild("Value").GetComponent<Label>();
			label.text = value.ToString();
			label.color = Color.red;
			label.rend.dstAlpha = 0f;
			label.rend.speedAlpha = Speed(POWER_UP_ALPHA_SPEED * -1f);

			// UP音
			Audio.GetClass().PlaySE("PowerUpSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
		}
		else
		if ( m_PWType == ePWType.ExtacyDown ) {
			// Runs the rise in reverse: the target is the unit's position, and the start is moved
			// up by POWER_UP_LENGTH, so it falls 6 units with a negated speed.
			trans.dstPosY = trans.posY;
			trans.posY += POWER_UP_LENGTH;
			trans.speedPosY  = Speed(POWER_UP_SPEED*-1f);

			// アニメーション
			SpriteRend rend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
			rend.LoadMultiple("Hunting/Effect/Textures/BattleEffectList", "BattleEffectList_ExtacyDown", -1);
			rend.dstAlpha = 0f;
			rend.speedAlpha = Speed(POWER_UP_ALPHA_SPEED * -1f);
			
			// 数字
			Label label = m_DrawObj.transform.FindChild("Value").GetComponent<Label>();
			// The blue colour already marks a decrease, so the label shows only the size: -5 is
			// shown as 5.
			if ( value < 0 )	// もしマイナスなら反転させる
			{
				value *= -1;
			}
			label.text = value.ToString();
			label.color = Color.blue;
			label.rend.dstAlpha = 0f;
			label.rend.speedAlpha = Speed(POWER_UP_ALPHA_SPEED * -1f);
			
			// DOWN音
			Audio.GetClass().PlaySE("PowerDownSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
		}
		
		// ステップ開始
		m_Step = eStep.Move;
		
		// For any other type neither branch runs, yet the step was still set to Move. True is
		// returned with only the position placed.
		return true;
	}

	//---------------------------------------------------
	// アニメーション中か？
	//---------------------------------------------------
	public bool IsAnimating(){ return ( m_Step != eStep.None ) ? true : false; }

	//---------------------------------------------------
	// パワータイプ取得
	//---------------------------------------------------
	public ePWType pwType{ get { return m_PWType; } }
};

} // namespace Effect
