/*
 * Floats an icon for a dropped material up from an enemy. Ready checks the prize ID, looks up its
 * material type and maps that type to a texture and sprite name. It hands these to _Raise, which
 * spawns the prefab, lifts and grows its Get child and plays the prize sound. Update waits in
 * Raise until the Get child's transform stops animating. _Raise takes the prefab name as a
 * parameter rather than fixing it.
 */
using UnityEngine;
using Lib;
using ZenbeZo;

namespace Effect
{
// @require SpriteRend, Trans
public class PrizeEffect : EffectBase {
	private enum eStep{
		None = -1,
		Raise,
	};

	private const float	GET_TIME			= 0.5f;
	private const float	GET_LENGTH			= 9f;
	private const float SRC_SCALE			= 0.1f;
	private const float DST_SCALE			= 0.15f;

	/// <summary>
	/// Rise per frame for GET_LENGTH over GET_TIME. If FPS.Base() returns 60, it is 9/30 = 0.3 per
	/// frame.
	/// </summary>
	private float		GET_SPEED		= GET_LENGTH / (FPS.Base() * GET_TIME);
	/// <summary>
	/// Scale grows from 0.1 to 0.15 in the same time, so with 60 the step is 0.05/30 per frame.
	/// </summary>
	private float		SCALE_SPEED		= (DST_SCALE - SRC_SCALE) / (FPS.Base() * GET_TIME);


	eStep	m_Step = eStep.None;

	//---------------------------------------------------
	// ファイル名取得
	//---------------------------------------------------
	public static string GetPrizeEffectFileName( eMaterialType type ) {
		// Every material type uses the same texture atlas; only the sprite name varies.
		return ( "Hunting/Effect/Textures/BattleEffectList" ); 
	}
	//---------------------------------------------------
	// スプライト名取得
	//---------------------------------------------------
	public static string GetPrizeEffectSpriteName( eMaterialType type ) {
		// None yields a null sprite name. Any other type's integer value is the table index: a
		// type whose value is 2 selects GetNMat. The trailing entry repeats the meat sprite.
		if ( type == ZenbeZo.eMaterialType.None ) { return ( null ); }
		string[] table = { "BattleEffectList_GetMeat",
							"BattleEffectList_GetCapture",
							"BattleEffectList_GetNMat",
							"BattleEffectList_GetRMat",
							// その他は肉扱い
							"BattleEffectList_GetMeat"};
		return ( table[(int)type] ); 
	}

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Awake(){
		m_Type = eEffectType.Prize;
		
		base.Awake();
	}

	//---------------------------------------------------
	// 更新
	//---------------------------------------------------
	public override void Update(){
		switch( m_Step ){
		case eStep.Raise:
			{
				Trans rend = m_DrawObj.transform.FindChild("Get").GetComponent<Trans>();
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
	public bool Ready( Unit.EnemyUnit enemy, ushort prizeID ){
		if ( enemy == null ) { return false; }

		// An ID that is not a valid material returns false before anything is spawned.
		if ( ZenbeZo.ZenbeZoManager.IsCorrectID(prizeID, eType.Material) == false ) { return false; }

		ZenbeZo.stMaterialData md = ZenbeZo.ZenbeZoManager.GetMaterialData(prizeID);
		string	filename = GetPrizeEffectFileName(md.type);
		string	spritename = GetPrizeEffectSpriteName(md.type);
		_Raise(enemy, "PrizeEffect", filename, spritename);
				
		return true;
	}

	//---------------------------------------------------
	// 敵の位置から絵を浮かび上がらせる（宝箱も同じ動き）
	//---------------------------------------------------
	protected void _Raise( Unit.EnemyUnit enemy, string prefabName, string filename, string spritename ){
		// パーティクル作成
        m_DrawObj = Instantiate(Resources.Load("Hunting/Effect/Prefabs/" + prefabName)) as GameObject;
		m_DrawObj.name = prefabName;
        m_DrawObj.transform.parent = transform;
        
		// アニメーション
		SpriteRend rend = m_DrawObj.transform.FindChild("Get").GetComponent<SpriteRend>();
		rend.LoadMultiple(filename, spritename, -1);

		// 位置調整
		Trans	trans = m_DrawObj.transform.FindChild("Get").GetComponent<Trans>();
		trans.posX = enemy.posX;
		trans.posY = enemy.posY;
		// The target is GET_LENGTH above the enemy while the scale grows alongside. Both go
		// through Speed, so they still finish together at any battle speed.
		trans.dstPosY = trans.posY + GET_LENGTH;
		trans.speedPosY = Speed(GET_SPEED);
		trans.scaleF = SRC_SCALE;
		trans.dstScaleF = DST_SCALE;
		trans.speedScaleF = Speed(SCALE_SPEED);
		
		// ステップ開始
		Audio.GetClass().PlaySE("PrizeSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
		m_Step = eStep.Raise;
	}

	//---------------------------------------------------
	// アニメーション中か？
	//---------------------------------------------------
	public bool IsAnimating(){ return ( m_Step != eStep.None ) ? true : false; }
};

} // namespace Effect
