/*
 * Fades out an enemy's Face sprite. Ready spawns the escape prefab, starts the fade on the
 * caller's drawObj and plays the escape sound. Update leaves the FadeOutWait step once that fade
 * stops. IsAnimating is true from Ready until then.
 */
using UnityEngine;
using Lib;

namespace Effect
{
// @require SpriteRend
public class EscapeEffect : EffectBase {
	private enum eStep{
		None = -1,
		FadeOutWait,
	};

	/// <summary>
	/// The caller's body object, kept so Update can poll the same Face sprite that Ready started
	/// fading.
	/// </summary>
	private GameObject	m_BodyObj;

	private const float	ERASE_TIME			= 0.5f;

	/// <summary>
	/// Alpha step per frame for a full fade over ERASE_TIME. If FPS.Base() returns 60, it is 1/30.
	/// </summary>
	private float		ERASE_SPEED		= 1f / (FPS.Base() * ERASE_TIME);


	eStep	m_Step = eStep.None;

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.Escape;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.FadeOutWait:
			SpriteRend rend = m_BodyObj.transform.FindChild("Face").GetComponent<SpriteRend>();
			if ( !rend.isAnimated )
			{
				m_Step = eStep.None;
			}
			break;
		}
		
		base.Update();
	}

	//---------------------------------------------------
	// 準備
	//---------------------------------------------------
	public bool Ready( Unit.EnemyUnit enemy, GameObject drawObj ){
		// If either argument is missing, false is returned before anything is spawned and the
		// effect stays idle.
		if ( enemy == null ) { return false; }
		if ( drawObj == null ) { return false; }

		m_DrawObj = Instantiate(Resources.Load("Hunting/Effect/Prefabs/EscapeEffect")) as GameObject;
		m_DrawObj.name = "EscapeEffect";
        m_DrawObj.transform.parent = transform;
		
		m_BodyObj = drawObj;

		// フェードアウト
		SpriteRend rend = drawObj.transform.FindChild("Face").GetComponent<SpriteRend>();
		rend.dstAlpha = 0f;
		rend.speedAlpha = Speed(ERASE_SPEED*-1f);

		// 逃亡ＳＥ
		Audio.GetClass().PlaySE("EscapeSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
		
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
