/*
 * Shared state and helpers for the battle effects. Each subclass spawns its drawing object into
 * m_DrawObj, sets m_Type in Awake, and scales its rates and durations through Speed and Time using
 * the battle speed option.
 */
using UnityEngine;

namespace Effect
{
public class EffectBase : MonoBehaviour
{
	protected GameObject	m_DrawObj;	// 描画オブジェクト
	protected bool			m_bAutoRelease;		// 自動で削除
	
	protected eEffectType m_Type = eEffectType.None;

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public virtual void Awake(){
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public virtual void Update(){
	}

	/// <summary>
	/// When this component is destroyed, the spawned drawing object is destroyed with it and the
	/// reference is cleared.
	/// </summary>
	public virtual void OnDestroy(){
		if( m_DrawObj ){
			Destroy(m_DrawObj);
			m_DrawObj = null;
		}
	}

	public float Speed(float src){ return ( src * Storage.Option.GetInstance().battleSpeedRate ); }
	public Vector3 Speed(Vector3 src){
		src.x *= Storage.Option.GetInstance().battleSpeedRate;
		src.y *= Storage.Option.GetInstance().battleSpeedRate;
		src.z *= Storage.Option.GetInstance().battleSpeedRate;
		return ( src );
	}
	/// <summary>
	/// Divides a duration by the same rate that Speed multiplies by, so a rate of 2 halves every
	/// wait.
	/// </summary>
	public float Time(float src){ return ( src / Storage.Option.GetInstance().battleSpeedRate ); }


	//---------------------------------------------------
	// エフェクトタイプ取得
	//---------------------------------------------------
	public eEffectType effectType { get { return m_Type; } }
};


} // namespace Effect
