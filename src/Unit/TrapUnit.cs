/*
 * Shows one trap on the field grid and runs its short-lived effects. Init creates the trap prefab
 * under this unit and picks the face sprite by converting the zenbeZo ID to a trap index. Change
 * re-runs the base init on the same square and swaps only the sprite. Damage, throw and illusion
 * effects share the inherited m_EffectObj slot, so only one exists at a time. Its GameObject name
 * records both the kind and whether it frees itself once it stops animating ("AR") or waits for
 * its Erase call ("MN"). Each Set method first runs CheckAutoRelease, so a finished auto-release
 * effect does not block a new one.
 */
using UnityEngine;

namespace Unit
{
	//--------------------------------------------------------------
	//! @brief トラップユニットクラス
	//--------------------------------------------------------------
	public class TrapUnit : Unit.UnitBase
	{
		//-------------------------------------------------
		/*! @brief トラップの画像ファイル名の取得
		 *  
		 *	テクスチャ名も兼ねている
		 */
		//-------------------------------------------------
		static public string GetTrapFileName( ZenbeZo.eTrap trap )
		{
			// Every trap shares this one texture file; the trap only affects the sprite name.
			string	fileName = "Hunting/Unit/Textures/TrapList";

			return fileName;
		}

		//-------------------------------------------------
		/*! @brief トラップの画像ファイル内のスプライト名の取得
		 *  
		 */
		//-------------------------------------------------
		static public string GetTrapSpriteName( ZenbeZo.eTrap trap )
		{
			// Illusion reuses the Oasis sprite, and Explosion shares the Invisible sprite.
			if     ( trap == ZenbeZo.eTrap.Rock )						return "TrapList_Rock";
			else if( trap == ZenbeZo.eTrap.BearTrap )					return "TrapList_BearTrap";
			else if( trap == ZenbeZo.eTrap.Hole )						return "TrapList_Hole";
			else if( trap == ZenbeZo.eTrap.Tree )						return "TrapList_Tree";
			else if( trap == ZenbeZo.eTrap.Mad )						return "TrapList_Mad";
			else if( trap == ZenbeZo.eTrap.VenomMad )					return "TrapList_VenomMad";
			else if( trap == ZenbeZo.eTrap.IceFloor )					return "TrapList_IceFloor";
			else if( trap == ZenbeZo.eTrap.Oasis )						return "TrapList_Oasis";
			else if( trap == ZenbeZo.eTrap.Illusion ) 					return "TrapList_Oasis";			// オアシスの絵を使いまわす
			else if( trap == ZenbeZo.eTrap.HotSpring )					return "TrapList_HotSpring";
			else if( trap == ZenbeZo.eTrap.SummonTerritory )			return "TrapList_SummonTerritory";
			else if( trap == ZenbeZo.eTrap.SulfurEarth )				return "TrapList_SulfurEarth";
			else if( trap == ZenbeZo.eTrap.SpiderNet )					return "TrapList_SpiderNet";
			else if( trap == ZenbeZo.eTrap.WaterPool )					return "TrapList_WaterPool";
			else if( trap == ZenbeZo.eTrap.MoonLight )					return "TrapList_MoonLight";
			else if( trap == ZenbeZo.eTrap.RedTree )					return "TrapList_RedTree";
			else if( trap == ZenbeZo.eTrap.Butterfly )					return "TrapList_Butterfly";
			else if( trap == ZenbeZo.eTrap.AcidPool )					return "TrapList_AcidPool";
			else if( trap == ZenbeZo.eTrap.PictureH )					return "TrapList_PictureH";
			else if( trap == ZenbeZo.eTrap.Cherry0 )					return "TrapList_Cherry0";
			else if( trap == ZenbeZo.eTrap.Cherry1 )					return "TrapList_Cherry1";
			else if( trap == ZenbeZo.eTrap.Cherry2 )					return "TrapList_Cherry2";
			else if( trap == ZenbeZo.eTrap.Cherry3 )					return "TrapList_Cherry3";
			else if( trap == ZenbeZo.eTrap.ThunderReceiver ) 			return "TrapList_ThunderReceiver";
			else if( trap == ZenbeZo.eTrap.Explosion ) 					return "TrapList_Invisible";
			else if( trap == ZenbeZo.eTrap.Invisible ) 					return "TrapList_Invisible";

			// Any trap not listed, including an index that casts to no listed value, gets null.
			return null;
		}

		//-------------------------------------------------
		/*! @brief 毎フレームの処理
		 */
		//-------------------------------------------------
		public override void Update()
		{
			// The auto-release check runs before base.Update, as in the hunter unit.
			this.CheckAutoRelease();

			base.Update();
		}

		//-------------------------------------------------
		/*! @brief エフェクトオブジェクトの自動解放
		 *
		 *	エフェクトは自動解放するものと、一応要求が出るまで残し続けるものがある。(一応というのは回想への移動で放置され、いずれ解放される)
		 *	これは一定時間で自動解放する処理で、ユニットのUpdate中にコールするのが定番(ユニットごとに別のエフェクトを出演させている)。
		 */
		//-------------------------------------------------
		public override void CheckAutoRelease()
		{
			// Each check returns early unless the slot holds its own auto-release kind. Once one
			// erases the effect, the slot is empty, so the checks after it do nothing.
			this.CheckAutoReleaseDamageEffect();
			this.CheckAutoReleaseThrowEffect();
			this.CheckAutoReleaseIllusionEffect();

			base.CheckAutoRelease();
		}

		//-------------------------------------------------
		/*! @brief 初期化
		 *  
		 */
		//-------------------------------------------------
		public override void Init( ushort zenbeZo, int squareX, int squareY )
		{
			// base.Init runs first, because the position below is read from correctPosX/Y.
			base.Init( zenbeZo, squareX, squareY );

			// The prefab must have a child named "Face", which both Init and Change look up.
			m_DrawObj							= (GameObject)Object.Instantiate( Resources.Load( "Hunting/Unit/Prefabs/TrapUnit" ) );
			m_DrawObj.name						= "Trap";
			m_DrawObj.transform.parent			= this.transform;
			Lib.Trans						trans = m_DrawObj.transform.GetComponent<Lib.Trans>();
			trans.posX							= this.correctPosX;
			trans.posY							= this.correctPosY;

			// 顔セット
			Lib.SpriteRend					renderer = m_DrawObj.transform.FindChild( "Face" ).GetComponent<Lib.SpriteRend>();
			// The zenbeZo is converted to a trap index and cast to eTrap, so the index order must
			// match the eTrap values.
			int		trapIdx						= ZenbeZo.ZenbeZoManager.GetTrapIdx( zenbeZo );
			renderer.LoadMultiple( GetTrapFileName( (ZenbeZo.eTrap)trapIdx ), GetTrapSpriteName( (ZenbeZo.eTrap)trapIdx ) );
		}

		//-------------------------------------------------
		/*! @brief 変化
		 *  
		 */
		//-------------------------------------------------
		public void Change( ushort zenbeZo )
		{
			// The trap is reinitialised on its current square and keeps its existing draw object
			// and any effect in the slot. Only the face sprite is reloaded.
			base.Init( zenbeZo, this.squareX, this.squareY );

			// 顔セット
			Lib.SpriteRend					renderer = m_DrawObj.transform.FindChild( "Face" ).GetComponent<Lib.SpriteRend>();
			// The same zenbeZo-to-trap-index conversion as Init, so both paths pick sprites the
			// same way.
			int		trapIdx						= ZenbeZo.ZenbeZoManager.GetTrapIdx( zenbeZo );
			renderer.LoadMultiple( GetTrapFileName( (ZenbeZo.eTrap)trapIdx ), GetTrapSpriteName( (ZenbeZo.eTrap)trapIdx ) );
		}

		//-------------------------------------------------
		/*! @brief ダメージエフェクト
		 *
		 *	ユニットオブジェクトの処理上は問題無いので、直接は呼べなくない。
		 =	ただ、エフェクトの処理上は状態が色々整った上でコールしないと、変なエフェクトが一瞬出演したりするので、
		 *	(例：ユニットの位置がズレていると、スクリーンのスワイプと位置補正がずれて変なところに一瞬出演する)
		 *	常に各ユニットで自前開放する定番(CheckAutoRelease)を確実に実行する
		 */
		//-------------------------------------------------
		public void SetDamageEffect( ushort trapID, bool isAutoRelease = true )
		{
			// Releasing first lets a finished auto-release effect make room. A manual effect, or
			// one still playing, makes this call do nothing.
			this.CheckAutoRelease();

			// 生成済みなら再発行しない
			if( m_EffectObj != null )
			{
				return;
			}

			if( isAutoRelease )
			{
				// "AR Damage" is freed by CheckAutoReleaseDamageEffect after it stops animating,
				// while "MN Damage" stays until EraseDamageEffect.
				m_EffectObj						= new GameObject( "AR Damage" );
			}
			else
			{
				m_EffectObj						= new GameObject( "MN Damage" );
			}

			Effect.DamageEffect					effect = m_EffectObj.AddComponent<Effect.DamageEffect>();
			// The trap ID is passed in separately from this unit's own zenbeZo.
			effect.ReadyTrap( this, m_DrawObj, trapID );
		}

		//-------------------------------------------------
		/*! @brief ダメージエフェクトを出しているか
		 *
		 *	出現待機中も再生中も含む
		 */
		//-------------------------------------------------
		public bool IsAnimatingDamageEffect()
		{
			if( m_EffectObj == null )return false;
			// Any other effect kind in the slot reports false, so the component lookup only runs
			// on damage objects.
			if( m_EffectObj.name != "AR Damage" && m_EffectObj.name != "MN Damage" )return false;

			Effect.DamageEffect		effect = m_EffectObj.GetComponent<Effect.DamageEffect>();

			return effect.IsAnimating();
		}

		//-------------------------------------------------
		/*! @brief ダメージエフェクトを削除
		 */
		//-------------------------------------------------
		public void EraseDamageEffect()
		{
			if( m_EffectObj == null )return;
			// Only damage effects are removed. The field is cleared at once so a new effect can be
			// set in the same frame.
			if( m_EffectObj.name != "AR Damage" && m_EffectObj.name != "MN Damage" )return;

			Object.Destroy( m_EffectObj );
			m_EffectObj = null;
		}

		//-------------------------------------------------
		/*! @brief ダメージエフェクトオブジェクトの自動解放
		 */
		//-------------------------------------------------
		public void CheckAutoReleaseDamageEffect()
		{
			if( m_EffectObj == null )
			{
				return;
			}
			// Manual damage effects are skipped here.
			if( m_EffectObj.name != "AR Damage" )
			{
				return;
			}

			// エフェクトが再生中か
			if( !this.IsAnimatingDamageEffect() )
			{
				// 再生中でなければ
				// エフェクトを削除
				this.EraseDamageEffect();
			}
		}

		//-------------------------------------------------
		/*! @brief 投擲エフェクト
		 */
		//-------------------------------------------------
		public void SetThrowEffect( bool isAutoRelease = true )
		{
			this.CheckAutoRelease();

			// 生成済みなら再発行しない
			if( m_EffectObj != null )
			{
				return;
			}

			// Defaults to auto-release when the caller passes nothing.
			if( isAutoRelease )
			{
				m_EffectObj						= new GameObject( "AR Throw" );
			}
			else
			{
				m_EffectObj						= new GameObject( "MN Throw" );
			}

			Effect.ThrowEffect					effect = m_EffectObj.AddComponent<Effect.ThrowEffect>();
			effect.Ready( this, m_DrawObj );
		}

		//-------------------------------------------------
		/*! @brief 投擲エフェクトを出しているか
		 *
		 *	出現待機中も再生中も含む
		 */
		//-------------------------------------------------
		public bool IsAnimatingThrowEffect()
		{
			if( m_EffectObj == null )return false;
			// Returns false for other effect kinds, keeping the ThrowEffect lookup on matching
			// objects only.
			if( m_EffectObj.name != "AR Throw" && m_EffectObj.name != "MN Throw" )return false;

			Effect.ThrowEffect		effect = m_EffectObj.GetComponent<Effect.ThrowEffect>();

			return effect.IsAnimating();
		}

		//-------------------------------------------------
		/*! @brief 投擲エフェクトを削除
		 */
		//-------------------------------------------------
		public void EraseThrowEffect()
		{
			if( m_EffectObj == null )return;
			// Only throw effects are removed; other kinds stay in the slot.
			if( m_EffectObj.name != "AR Throw" && m_EffectObj.name != "MN Throw" )return;

			Object.Destroy( m_EffectObj );
			m_EffectObj = null;
		}

		//-------------------------------------------------
		/*! @brief 投擲エフェクトオブジェクトの自動解放
		 */
		//-------------------------------------------------
		public void CheckAutoReleaseThrowEffect()
		{
			if( m_EffectObj == null )
			{
				return;
			}
			// Manual throw effects stay until EraseThrowEffect.
			if( m_EffectObj.name != "AR Throw" )
			{
				return;
			}

			// エフェクトが再生中か
			if( !this.IsAnimatingThrowEffect() )
			{
				// 再生中でなければ
				// エフェクトを削除
				this.EraseThrowEffect();
			}
		}

		//-------------------------------------------------
		/*! @brief 幻影エフェクト
		 */
		//-------------------------------------------------
		public void SetIllusionEffect( bool isAutoRelease )
		{
			this.CheckAutoRelease();

			// 生成済みなら再発行しない
			if( m_EffectObj != null )
			{
				return;
			}

			// Unlike the other Set methods, this one has no default, so callers must choose the
			// release mode.
			if( isAutoRelease )
			{
				m_EffectObj						= new GameObject( "AR Illusion" );
			}
			else
			{
				m_EffectObj						= new GameObject( "MN Illusion" );
			}

			Effect.IllusionEffect						effect = m_EffectObj.AddComponent<Effect.IllusionEffect>();
			// The illusion effect gets only the draw object, not this unit.
			effect.Ready( m_DrawObj );
		}

		//-------------------------------------------------
		/*! @brief 幻影エフェクトを出しているか
		 *
		 *	出現待機中も再生中も含む
		 */
		//-------------------------------------------------
		public bool IsAnimatingIllusionEffect()
		{
			if( m_EffectObj == null )return false;
			// Returns false unless the slot holds an illusion effect of either mode.
			if( m_EffectObj.name != "AR Illusion" && m_EffectObj.name != "MN Illusion" )return false;

			Effect.IllusionEffect		effect = m_EffectObj.GetComponent<Effect.IllusionEffect>();

			return effect.IsAnimating();
		}

		//-------------------------------------------------
		/*! @brief 幻影エフェクトを削除
		 */
		//-------------------------------------------------
		public void EraseIllusionEffect()
		{
			if( m_EffectObj == null )return;
			// Only illusion effects are removed; the field is cleared so the slot is free again.
			if( m_EffectObj.name != "AR Illusion" && m_EffectObj.name != "MN Illusion" )return;

			Object.Destroy( m_EffectObj );
			m_EffectObj = null;
		}

		//-------------------------------------------------
		/*! @brief 幻影エフェクトオブジェクトの自動解放
		 */
		//-------------------------------------------------
		public void CheckAutoReleaseIllusionEffect()
		{
			if( m_EffectObj == null )
			{
				return;
			}
			// Manual illusion effects stay until EraseIllusionEffect.
			if( m_EffectObj.name != "AR Illusion" )
			{
				return;
			}

			// エフェクトが再生中か
			if( !this.IsAnimatingIllusionEffect() )
			{
				// 再生中でなければ
				// エフェクトを削除
				this.EraseIllusionEffect();
			}
		}

		//-------------------------------------------------
		/*! @brief 貫通トラップかどうか
		 */
		//-------------------------------------------------
		public bool isPenetrate { get { return ZenbeZo.ZenbeZoManager.GetTrapData( this.zenbeZo ).isPenetrate; } }

	}
}
