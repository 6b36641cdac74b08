/*
 * Shows a healed or damage amount at a unit. Ready spawns the prefab and writes the absolute value
 * into the Value label, with colour and background chosen by sign. It then starts the number
 * rising and fading. Update spins the Effect child from 0 to 180 degrees REC_EFF_ROT_NUM times.
 * Each spin restarts through RotateStart, which resets angle and alpha, and RotateEnd counts
 * finished spins in m_RotCount. IsAnimating tracks only the spins, not the rising number.
 */
using UnityEngine;
using Lib;
using UI;

namespace Effect
{
// @require SpriteRend, Label, Trans
public class RecoveryEffect : EffectBase {
	private enum eStep{
		None = -1,
		RotateStart,
		RotateEnd,
	};

	private const int REC_EFF_ROT_NUM	= 2;

	private const float	REC_EFF_TIME		= 0.5f;
	private const float	REC_EFF_SRC_ROT		= 0f;
	private const float	REC_EFF_DST_ROT		= 180f;
	private const float REC_EFF_SRC_ALPHA	= 0.5f;
	private const float REC_EFF_DST_ALPHA	= 1f;

	private const float	VALUE_TIME			= 1f;
	private const float	VALUE_LENGTH		= 6f;
	private const float VALUE_DST_ALPHA		= 0.3f;
	
	/// <summary>
	/// Degrees per frame for a half turn in REC_EFF_TIME. If FPS.Base() returns 60, it is 180/30 =
	/// 6.
	/// </summary>
	private float		REC_EFF_ROT_SPEED		= (REC_EFF_DST_ROT - REC_EFF_SRC_ROT) / (FPS.Base() * REC_EFF_TIME);
	/// <summary>
	/// Alpha climbs from 0.5 to 1 during each spin, so with 60 the step is 0.5/30.
	/// </summary>
	private float		REC_EFF_ALPHA_SPEED		= (REC_EFF_DST_ALPHA - REC_EFF_SRC_ALPHA) / (FPS.Base() * REC_EFF_TIME);
	private float		VALUE_SPEED				= VALUE_LENGTH / (FPS.Base() * VALUE_TIME);
	/// <summary>
	/// The number fades from full alpha to 0.3, not to zero, over VALUE_TIME.
	/// </summary>
	private float		VALUE_ALPHA_SPEED		= (1f - VALUE_DST_ALPHA) / (FPS.Base() * VALUE_TIME);

	eStep	m_Step = eStep.None;

	int		m_RotCount;			// 何回回したか？

	//---------------------------------------------------
	// 背景ファイル取得
	//---------------------------------------------------
	public static string GetValueBGFileName( int value ) { return ( "Hunting/Effect/Textures/BattleEffectList" ); }
	//---------------------------------------------------
	// 背景スプライト取得
	//---------------------------------------------------
	public static string GetValueBGSpriteName( int value ) { return ( value >= 0 ) ? "BattleEffectList_RecoveryBG" : "BattleEffectList_DamageBG"; }

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.Recovery;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.RotateStart:
			{
				Trans	eftrans = m_DrawObj.transform.FindChild("Effect").GetComponent<Trans>();
				// The angle is reset to 0 on every pass, so each spin is a fresh 0 to 180 turn
				// instead of continuing on from 180.
				eftrans.eulerRotZ = REC_EFF_SRC_ROT;
				eftrans.dstEulerRotZ = REC_EFF_DST_ROT;
				eftrans.speedEulerRotZ = Speed(REC_EFF_ROT_SPEED);
				
				SpriteRend eftrend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
				eftrend.alpha = REC_EFF_SRC_ALPHA;
				eftrend.dstAlpha = REC_EFF_DST_ALPHA;
				eftrend.speedAlpha = Speed(REC_EFF_ALPHA_SPEED);
				
				m_Step = eStep.RotateEnd;
			}
			break;
			
		case eStep.RotateEnd:
			{
				Trans rend = m_DrawObj.transform.FindChild("Effect").GetComponent<Trans>();
				if ( !rend.isAnimated )
				{
					// With REC_EFF_ROT_NUM at 2, the first finish goes back to RotateStart, and
					// the second resets the count and ends.
					m_RotCount++;
					if ( m_RotCount >= REC_EFF_ROT_NUM ) {
						m_RotCount = 0;
						m_Step = eStep.None;
					} else {
						m_Step = eStep.RotateStart;
					}
				}
			}
			break;
		}
		
		base.Update();
	}

	//---------------------------------------------------
	// 準備
	//---------------------------------------------------
	public bool Ready( Unit.BattleUnit unit, int value ){
		if ( unit == null ) { return false; }
		// A zero amount returns false and spawns nothing.
		if ( value == 0 ) { return false; }

		// パーティクル作成
        m_DrawObj = Instantiate(Resources.Load("Hunting/Effect/Prefabs/RecoveryEffect")) as GameObject;
		m_DrawObj.name = "Effect";
        m_DrawObj.transform.parent = transform;

		// Cleared here so a reused component starts counting spins from zero.
		m_RotCount = 0;

		// 位置調整
		Trans	trans = m_DrawObj.transform.GetComponent<Trans>();
		trans.posX = unit.posX;
		trans.posY = unit.posY;
		
		// 数字
		int value_abs = ( value >= 0 ) ? value : (value*-1);
		Label label = m_DrawObj.transform.FindChild("Value").FindChild("Text").GetComponent<Label>();
		label.text = value_abs.ToString();
		if ( value >= 0 ) {
			label.color = Color.green;
		} else {
			label.color = Color.white;
		}

		// 上に上がる
		Trans valueTrans = m_DrawObj.transform.FindChild("Value").GetComponent<Trans>();
		SpriteRend sprt = m_DrawObj.transform.FindChild("Value").FindChild("BG").GetComponent<SpriteRend>();

		valueTrans.speedPosY = Speed(VALUE_SPEED);
		valueTrans.dstPosY = valueTrans.posY + VALUE_LENGTH;
		sprt.dstAlpha = VALUE_DST_ALPHA;
		sprt.speedAlpha = Speed(VALUE_ALPHA_SPEED * -1f);
		label.rend.dstAlpha = VALUE_DST_ALPHA;
		label.rend.speedAlpha = Speed(VALUE_ALPHA_SPEED * -1f);
		
		string filename = GetValueBGFileName(value);
		string spritename = GetValueBGSpriteName(value);

		sprt.LoadMultiple(filename, spritename, -1);
		
		// 回復ＳＥ
		Audio.GetClass().PlaySE("RecoverySE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
		
		// ステップ開始
		m_Step = eStep.RotateStart;
		
		return true;
	}

	//---------------------------------------------------
	// アニメーション中か？
	//---------------------------------------------------
	public bool IsAnimating(){ return ( m_Step != eStep.None ) ? true : false; }
};

} // namespace Effect
