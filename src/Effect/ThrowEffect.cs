using UnityEngine;
using Lib;

namespace Effect
{
// @require SpriteRend, Trans
public class ThrowEffect : EffectBase {
	/// <summary>
	/// The trap's face falls from above onto its square while fading in, then the landing sound
	/// plays.
	/// </summary>
	private enum eStep{
		None = -1,
		FallWait,
	};

	private GameObject	m_BodyObj;

	private const float	FALL_TIME			= 0.3f;
	private const float	FALL_LENGTH			= 12f;

	/// <summary>
	/// 12 units in 0.3 seconds at base speed.
	/// </summary>
	private float		FALL_SPEED		= FALL_LENGTH / (FPS.Base() * FALL_TIME);
	private float		ALPHA_SPEED		= 1f / (FPS.Base() * FALL_TIME);

	private ZenbeZo.eTrap	m_Trap = ZenbeZo.eTrap.None;

	eStep	m_Step = eStep.None;

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.Throw;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.FallWait:
			// The trap may be removed while falling; the effect then just ends.
			if ( m_BodyObj == null )
			{
				m_Step = eStep.None;
				break;
			}
			{
				Trans trans = m_BodyObj.transform.FindChild("Face").GetComponent<Trans>();
				if ( !trans.isAnimated )
				{	// 着地
					if ( m_Trap == ZenbeZo.eTrap.Rock )
					{
						Audio.GetClass().PlaySE("RockSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
					}
					else
					if ( m_Trap == ZenbeZo.eTrap.SulfurEarth )
					{
						Audio.GetClass().PlaySE("SulfurBallSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
					}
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
	public bool Ready( Unit.TrapUnit trap, GameObject drawObj ){
		if ( trap == null ) { return false; }
		if ( drawObj == null ) { return false; }

		m_BodyObj = drawObj;
		m_Trap = (ZenbeZo.eTrap)ZenbeZo.ZenbeZoManager.GetTrapIdx( trap.zenbeZo );

		// 上から落とす
		Trans trans = drawObj.transform.FindChild("Face").GetComponent<Trans>();
		float dstPosY = trans.posY;
		trans.posY = dstPosY + FALL_LENGTH;
		trans.dstPosY = dstPosY;
		trans.speedPosY = Speed(FALL_SPEED * -1f);

		// フェードイン
		SpriteRend rend = drawObj.transform.FindChild("Face").GetComponent<SpriteRend>();
		rend.alpha = 0f;
		rend.dstAlpha = 1f;
		rend.speedAlpha = Speed(ALPHA_SPEED);

		// ステップ開始
		m_Step = eStep.FallWait;
		
		return true;
	}

	//---------------------------------------------------
	// アニメーション中か？
	//---------------------------------------------------
	public bool IsAnimating(){ return ( m_Step != eStep.None ) ? true : false; }
};

} // namespace Effect
