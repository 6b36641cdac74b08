using UnityEngine;
using Lib;

namespace Effect
{
// @require SpriteRend
public class WarpEffect : EffectBase {
	/// <summary>
	/// The enemy has already been placed on its new square (WarpTo); its face fades in there from
	/// nothing.
	/// </summary>
	private enum eStep{
		None = -1,
		FadeInWait,
	};

	private GameObject	m_BodyObj;

	private const float	APPEAR_TIME			= 0.5f;

	/// <summary>
	/// 1/(FPS.Base()*0.5) per frame fades the face from zero to full in half a second at base
	/// speed.
	/// </summary>
	private float		APPEAR_SPEED	= 1f / (FPS.Base() * APPEAR_TIME);


	eStep	m_Step = eStep.None;

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.Warp;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.FadeInWait:
			// The body may be erased during the fade; the effect then just ends.
			if ( m_BodyObj == null )
			{
				m_Step = eStep.None;
				break;
			}
			{
				SpriteRend rend = m_BodyObj.transform.FindChild("Face").GetComponent<SpriteRend>();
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
	public bool Ready( Unit.EnemyUnit enemy, GameObject drawObj ){
		if ( enemy == null ) { return false; }
		if ( drawObj == null ) { return false; }

		m_BodyObj = drawObj;

		// 転移先でフェードイン
		SpriteRend rend = drawObj.transform.FindChild("Face").GetComponent<SpriteRend>();
		rend.alpha = 0f;
		rend.dstAlpha = 1f;
		rend.speedAlpha = Speed(APPEAR_SPEED);
		
		// ステップ開始
		m_Step = eStep.FadeInWait;
		
		return true;
	}

	//---------------------------------------------------
	// アニメーション中か？
	//---------------------------------------------------
	public bool IsAnimating(){ return ( m_Step != eStep.None ) ? true : false; }
};

} // namespace Effect
