/*
 * Makes a body's face turn see-through briefly. Ready dims the Face sprite toward FADE_DST_ALPHA.
 * Update waits for the dim to finish, holds it for WAIT_TIME via a named alarm, fades back to full
 * alpha and returns to None. Only the passed drawObj's Face sprite is animated; the spawned prefab
 * just stays parented under this object until it is destroyed.
 */
using UnityEngine;
using Lib;

namespace Effect
{
// @require SpriteRend
public class IllusionEffect : EffectBase {
	private enum eStep{
		None = -1,
		FadeOutWait,
		Display,
		FadeInWait,
	};

	private GameObject	m_BodyObj;

	private const float	FADE_TIME			= 0.5f;
	private const float FADE_DST_ALPHA		= 0.2f;

	/// <summary>
	/// The rate covers only the 0.8 alpha gap between full and the dim target. If FPS.Base()
	/// returns 60, it is 0.8/30 per frame.
	/// </summary>
	private float		FADE_SPEED		= (1f - FADE_DST_ALPHA) / (FPS.Base() * FADE_TIME);

	private const float WAIT_TIME		= 0.2f;
	

	private const string WAIT_ALARM	= "ILLUSION";
	
	eStep	m_Step = eStep.None;

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.Illusion;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.FadeOutWait:
			{
				SpriteRend rend = m_BodyObj.transform.FindChild("Face").GetComponent<SpriteRend>();
				if ( !rend.isAnimated )
				{
					// The hold time is divided by battle speed, just as the fade rates are
					// multiplied, so the timing stays in step.
					Alarm.GetClass().Set(WAIT_ALARM, Time(WAIT_TIME));
					
					m_Step = eStep.Display;
				}
			}
			break;
			
		case eStep.Display:
			if( !Alarm.GetClass().IsRest(WAIT_ALARM) ){
			SpriteRend rend = m_BodyObj.transform.FindChild("Face").GetComponent<SpriteRend>();
				// Fades back up to full alpha at the same rate used to dim.
				rend.dstAlpha = 1f;
				rend.speedAlpha = Speed(FADE_SPEED);
				
				m_Step = eStep.FadeInWait;
			}
			break;
			
		case eStep.FadeInWait:
			{
				SpriteRend rend = m_BodyObj.transform.FindChild("Face").GetComponent<SpriteRend>();
				if ( !rend.isAnimated )
				{	// フェードイン終了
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
	public bool Ready( GameObject drawObj ){
		// A null body returns false and spawns nothing.
		if ( drawObj == null ) { return false; }

		m_DrawObj = Instantiate(Resources.Load("Hunting/Effect/Prefabs/IllusionEffect")) as GameObject;
		m_DrawObj.name = "EscapeEffect";
        m_DrawObj.transform.parent = transform;
		
		m_BodyObj = drawObj;

		// フェードアウト
		SpriteRend rend = drawObj.transform.FindChild("Face").GetComponent<SpriteRend>();
		rend.dstAlpha = FADE_DST_ALPHA;
		rend.speedAlpha = Speed(FADE_SPEED * -1f);
		
		// ステップ開始
		m_Step = eStep.FadeOutWait;
		
		return true;
	}

	//---------------------------------------------------
	// アニメーション中か？
	//---------------------------------------------------
	public bool IsAnimating(){ return ( m_Step != eStep.None ) ? true : false; }
};

} // namespace Effect
