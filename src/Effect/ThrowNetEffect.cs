/*
 * Drops a thrown net onto an enemy, then shows the caught enemy struggling. Ready builds the net
 * from a prefab, gives it the ThrowNet item's sprite, and places it above the enemy with a
 * downward speed. Update waits for the net's Trans to stop moving. It then starts the same shake
 * on the net and on the enemy's face, and waits for the net's shake to end. IsAnimating is true
 * from Ready until that point.
 */
using UnityEngine;
using Lib;

namespace Effect
{
// @require SpriteRend, Trans
public class ThrowNetEffect : EffectBase {
	/// <summary>
	/// The net falls onto the enemy, then the caught enemy struggles (its face shakes).
	/// </summary>
	private enum eStep{
		None = -1,
		FallWait,
		Shake,
	};

	/// <summary>
	/// The enemy's drawing, kept only to shake its "Face" child.
	/// </summary>
	private GameObject	m_BodyObj;

	private const float	FALL_TIME			= 0.3f;
	private const float	FALL_LENGTH			= 12f;
	private const float	SHAKE_POWER			= 1f;
	private const float	SHAKE_TIME			= 0.5f;

	/// <summary>
	/// 12 units in 0.3 seconds at base speed.
	/// </summary>
	private float		FALL_SPEED		= FALL_LENGTH / (FPS.Base() * FALL_TIME);


	eStep	m_Step = eStep.None;

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.ThrowNet;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.FallWait:
			{
				// Landing is detected when the net's Trans stops animating after reaching dstPosY.
				Trans trans = m_DrawObj.transform.FindChild("Net").GetComponent<Trans>();
				if ( !trans.isAnimated )
				{	// 捕縛：もがく
					// The enemy's drawing may be gone by the time the net lands. The net still
					// shakes, so the Shake step can always end.
					if ( m_BodyObj != null )
					{
						Trans face = m_BodyObj.transform.FindChild("Face").GetComponent<Trans>();
						face.Shake(SHAKE_POWER, Time(SHAKE_TIME));
					}
					Trans net = m_DrawObj.transform.FindChild("Net").GetComponent<Trans>();
					net.Shake(SHAKE_POWER, Time(SHAKE_TIME));

					m_Step = eStep.Shake;
				}
			}
			break;

		case eStep.Shake:
			{
				// Only the net is polled; the face shake was started with the same power and time.
				Trans net = m_DrawObj.transform.FindChild("Net").GetComponent<Trans>();
				if ( !net.isAnimated )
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
		// On null input nothing is created and the step stays None, so IsAnimating stays false.
		if ( enemy == null ) { return false; }
		if ( drawObj == null ) { return false; }

		// A new net instance is made on each Ready and parented under this effect.
		m_DrawObj = Instantiate(Resources.Load("Hunting/Effect/Prefabs/ThrowNetEffect")) as GameObject;
		m_DrawObj.name = "ThrowNetEffect";
        m_DrawObj.transform.parent = transform;

		m_BodyObj = drawObj;

		// 投網の絵
		ushort itemID = ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.ThrowNet);
		SpriteRend rend = m_DrawObj.transform.FindChild("Net").GetComponent<SpriteRend>();
		// The net uses the ThrowNet item's own file and sprite names, so it matches that item.
		rend.LoadMultiple(Storage.ItemStorage.GetItemFileName(itemID), Storage.ItemStorage.GetItemSpriteName(itemID), -1);

		// 上から獲物に被せる
		Trans trans = m_DrawObj.transform.FindChild("Net").GetComponent<Trans>();
		trans.posX = enemy.posX;
		// The net starts FALL_LENGTH (12) units above the enemy and stops at the enemy's Y. The
		// speed is negated because it moves downward.
		trans.posY = enemy.posY + FALL_LENGTH;
		trans.dstPosY = enemy.posY;
		trans.speedPosY = Speed(FALL_SPEED * -1f);
		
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
