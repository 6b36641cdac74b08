/*
 * Shows the feedback for one damage event on a unit: floating damage or MISS numbers, a critical
 * squash of the body, a hit blink, a guard or barrier shield, and status icons with their sound
 * effects. A Ready overload or ReadyTrap must run first. It instantiates the prefab under the body
 * object, sets target values and speeds on the child sprites and transforms, plays the sound and
 * picks the first step. Update then advances m_Step each frame, waiting on those child animations
 * and on named Lib.Alarm timers, through the optional guard fade and the optional after-hit icon,
 * until the step returns to None. Callers poll IsAnimating to learn when the sequence has ended.
 */
using UnityEngine;

/*==========================================================================*/
/*!
 @brief ダメージ
*/
/*==========================================================================*/
namespace Effect
{
  public class DamageEffect : EffectBase
  {
    /// <summary>
    /// Element of a scripted damage with no attacker. The first Ready overload maps Brizzard to
    /// Freeze, Fire to Fire, Thunder to Thunder, and Normal to no extra attack.
    /// </summary>
    public enum eExtraDamageType
    {
      Normal = 0,
      Brizzard,
      Fire,
      Thunder,
    };


    /// <summary>
    /// Stages that Update polls. None means finished, and IsAnimating reports true for every other
    /// value.
    /// </summary>
    private enum eStep
    {
      None = -1,

      Damage = 0,
      GuardEnd,
      GuardEndWait,
      ExAttack,
      ExAttackWait,
    };
    /// <summary>
    /// Starts at None, so IsAnimating is false until a Ready call picks the first stage.
    /// </summary>
    private eStep m_Step = eStep.None;


    /// <summary>
    /// Feeds the face blink in Ready: 1.0 over an interval of 1/20 = 0.05 gives 20 intervals per
    /// blink run.
    /// </summary>
    private const float DAMAGE_TIME = 1.0f;
    private const float DAMAGE_INTERVAL = 1.0f / 20.0f;

    /// <summary>
    /// Unit body the effect is parented to. Its Face child blinks, and its own Trans pulses on a
    /// critical.
    /// </summary>
    private GameObject m_BodyObj;

    /// <summary>
    /// Critical pulse: the scale starts at (1,1,1) and moves toward (0,2,1) by (-0.05,0.05,0) per
    /// step, so x reaches 0 and y reaches 2 after 1/0.05 = 20 steps. The pulse repeats CRITICAL_NUM
    /// times.
    /// </summary>
    private int CRITICAL_NUM = 1;
    private Vector3 CRITICAL_SCALE_SPEED = new Vector3(-0.05f, 0.05f, 0.0f);
    private Vector3 CRITICAL_SRC_SCALE = new Vector3(1.0f, 1.0f, 1.0f);
    private Vector3 CRITICAL_DST_SCALE = new Vector3(0.0f, 2.0f, 1.0f);

    /// <summary>
    /// Each number popup rises by VALUE_LENGTH. VALUE_SPEED divides that 6-unit rise by
    /// Lib.FPS.Base() times EFFECT_TIME. EFFECT_TIME is a const, so using it above its declaration
    /// is legal.
    /// </summary>
    private const float VALUE_LENGTH = 6.0f;
    private float VALUE_SPEED = (VALUE_LENGTH / (Lib.FPS.Base() * EFFECT_TIME));

    private const float VALUE_SRC_ALPHA = 1.0f;
    private const float VALUE_DST_ALPHA = 0.4f;
    /// <summary>
    /// Later popups start dimmer. For index i the alpha runs from 1.0 - 0.2*i to 0.4 - 0.2*i, so
    /// Value0 fades from 1.0 to 0.4, Value1 from 0.8 to 0.2, and Value2 from 0.6 to 0.0.
    /// </summary>
    private const float VALUE_ALPHA_DISTORT = 0.2f;
    /// <summary>
    /// The 0.6 alpha drop is divided by the same frame count as VALUE_SPEED, so the fade and the
    /// rise take the same span.
    /// </summary>
    private float VALUE_ALPHA_SPEED = ((VALUE_SRC_ALPHA - VALUE_DST_ALPHA) / (Lib.FPS.Base() * EFFECT_TIME));

    private const float EFFECT_TIME = 1.0f;
    private const float EFFECT_LENGTH = 6.0f;

    /// <summary>
    /// Number of popups from the last Ready. Update's Damage stage watches only the last one,
    /// Value(m_AttackNum-1), which is Value0 with the default of 1.
    /// </summary>
    private int m_AttackNum = 1;

    /// <summary>
    /// Base rates for the status icon: a 10-unit rise, a full alpha change and a 0.1 scale change,
    /// each divided by Lib.FPS.Base() times EFFECT_TIME. Call sites multiply them, for example by 2
    /// or 4, for faster motions.
    /// </summary>
    private const float EXATTACK_MOVE_LENGTH = 10.0f;
    private float EXATTACK_BASE_MOVE_SPEED = (EXATTACK_MOVE_LENGTH / (Lib.FPS.Base() * EFFECT_TIME));
    private float EXATTACK_BASE_ALPHA_SPEED = (1.0f / (Lib.FPS.Base() * EFFECT_TIME));
    private float EXATTACK_BASE_MAGNIFY_SPEED = (0.1f / (Lib.FPS.Base() * EFFECT_TIME));
    private float TRAP_EFFECT_BASE_ALPHA_SPEED = (1.0f / (Lib.FPS.Base() * EFFECT_TIME));
    /// <summary>
    /// Alarm key for how long an after-hit icon is held once its animation stops.
    /// </summary>
    private const string EXATTACK_ALARM = "EXATTACK_WAIT";
    /// <summary>
    /// Extra attack carried by the hit. It is set from result.exAtk only when at least one hit
    /// landed, so on a full miss it keeps its previous value, which is None on a new instance.
    /// </summary>
    private ZenbeZo.eExAttack m_ExAttack = ZenbeZo.eExAttack.None;

    /// <summary>
    /// The shield stays at full alpha for GUARD_WAIT_TIME and then fades over GUARD_TIME.
    /// GUARD_ALPHA_SPEED is 1.0 over half the frame count of the 1.0-second rates, so the shield
    /// fades twice as fast as those rates.
    /// </summary>
    private const string GUARD_ALARM = "GUARD_WAIT";
    private float GUARD_WAIT_TIME = 1.0f;
    private const float GUARD_TIME = 0.5f;
    private float GUARD_ALPHA_SPEED = (1.0f / (Lib.FPS.Base() * GUARD_TIME));
    /// <summary>
    /// Set by Ready when the shield is shown. For a plain hit it sends the sequence to GuardEnd
    /// instead of the blink.
    /// </summary>
    private bool m_IsGuard = false;


    /// <summary>
    /// Tags the instance as a Damage effect before running the base setup.
    /// </summary>
    public override void Awake()
    {
      m_Type = eEffectType.Damage;
      base.Awake();
    }


    /// <summary>
    /// Moves forward one stage per call when that stage's wait condition holds, and always calls
    /// base.Update afterwards. None has no case, so a finished effect does nothing here.
    /// </summary>
    public override void Update()
    {
      switch( m_Step ) {
      case eStep.Damage:
        {
          // The Damage stage ends when the face sprite, the face transform and the last popup's
          // rise have all stopped. The popup is then hidden by setting its scale to zero.
          Lib.SpriteRend BodyMesh = m_BodyObj.transform.FindChild( "Face" ).GetComponent<Lib.SpriteRend>();
          Lib.Trans BodyTrans = m_BodyObj.transform.FindChild( "Face" ).GetComponent<Lib.Trans>();

          string ValueName = "Value" + (m_AttackNum-1).ToString();
          Lib.Trans ValueTrans = m_DrawObj.transform.FindChild( ValueName ).GetComponent<Lib.Trans>();
          if( !BodyMesh.isAnimated && !BodyTrans.isAnimated && !ValueTrans.isAnimated ) {
            ValueTrans.scaleF = 0.0f;

            // When IsExistExAttackEffectAfter holds, the after-hit icon is started and the
            // ExAttack stage waits on it; otherwise the sequence ends here.
            if( IsExistExAttackEffectAfter() ) {
              _SetExAttackEffectAfter();

              m_Step = eStep.ExAttack;
            } else {
              m_Step = eStep.None;
            }
          }
        }
        break;
      case eStep.GuardEnd:
        {
          // The guard path checks Value0. It waits both for that popup's rise and for the
          // GUARD_WAIT_TIME alarm set in Ready to run out.
          Lib.Trans ValueTrans = m_DrawObj.transform.FindChild( "Value0" ).GetComponent<Lib.Trans>();
          if( !ValueTrans.isAnimated && !Lib.Alarm.GetClass().IsRest( GUARD_ALARM ) ) {
            ValueTrans.scaleF = 0.0f;

            Lib.SpriteRend GuardEffect = m_DrawObj.transform.FindChild( "ProtectEffect" ).GetComponent<Lib.SpriteRend>();
            // Fades the shield from the 1.0 alpha set in Ready down to 0.
            GuardEffect.dstAlpha = 0.0f;
            GuardEffect.speedAlpha = Speed( GUARD_ALPHA_SPEED * -1.0f );
            
            m_Step = eStep.GuardEndWait;
          }
        }
        break;
      case eStep.GuardEndWait:
        {
          Lib.SpriteRend GuardEffect = m_DrawObj.transform.FindChild( "ProtectEffect" ).GetComponent<Lib.SpriteRend>();
          // Once the shield has faded, the same after-hit check as in the Damage stage decides
          // between ExAttack and None.
          if( !GuardEffect.isAnimated ) {
            if( IsExistExAttackEffectAfter() ) {
              _SetExAttackEffectAfter();

              m_Step = eStep.ExAttack;
            } else {
              m_Step = eStep.None;
            }
          }
        }
        break;
      case eStep.ExAttack:
        {
          // After the icon's scale, movement and fade stop, the icon is held for its per-type
          // display time. RobFood, RobMoney and any type without an entry get 0.0 there.
          if( !IsAnimatingExAttackEffect() ) {
            float DispTime = GetExAttackEffectAfterDispTime( m_ExAttack );
            Lib.Alarm.GetClass().Set( EXATTACK_ALARM, Time( DispTime ) );

            m_Step = eStep.ExAttackWait;
          }
        }
        break;
      case eStep.ExAttackWait:
        {
          // Finishes as soon as the hold alarm has no time left.
          if( !Lib.Alarm.GetClass().IsRest( EXATTACK_ALARM ) ) {
            m_Step = eStep.None;
          }
        }
        break;
      }
      base.Update();
    }   
    /// <summary>
    /// Builds a one-hit attack result with no attacker and then delegates, passing drawObj as the
    /// body object. Slots 1 and 2 of the three-slot arrays stay None and 0. Because attacker is
    /// null, the shield condition in the main overload is never met on this path. Example: type
    /// Fire with damage 25 gives result[0] = Hit, damage[0] = 25 and exAtk = Fire, so the main
    /// overload shows "25", plays FireSE and starts the fire icon.
    /// </summary>
    public bool Ready( Hunting.FieldManager fieldMngr, Unit.BattleUnit target, GameObject drawObj, int damage, eExtraDamageType type )
    {
      Hunting.BattleCalc.stAtkResult result = new Hunting.BattleCalc.stAtkResult();
      result.attacker = null;
      result.defender = target;
      result.attackNum = 1;
      result.result = new Hunting.BattleCalc.eAtkResult[3];
      result.damage = new int[3];
      for( int i = 0; i < 3; i++ ) {
        result.result[i] = Hunting.BattleCalc.eAtkResult.None;
        result.damage[i] = 0;
      }
      result.result[0] = Hunting.BattleCalc.eAtkResult.Hit;
      result.damage[0] = damage;
      if( type == eExtraDamageType.Brizzard ) {
        result.exAtk = ZenbeZo.eExAttack.Freeze;
      } else if( type == eExtraDamageType.Fire ) {
        result.exAtk = ZenbeZo.eExAttack.Fire;
      } else if( type == eExtraDamageType.Thunder ) {
        result.exAtk = ZenbeZo.eExAttack.Thunder;
      } else {
        result.exAtk = ZenbeZo.eExAttack.None;
      }
      result.isAwaken = false;

      return Ready( fieldMngr, target, drawObj, result );
    }


    /// <summary>
    /// Returns false without changing any state when target or bodyObj is null. Otherwise it always
    /// returns true after configuring the children and choosing the first stage.
    /// </summary>
    public bool Ready( Hunting.FieldManager fieldMngr, Unit.BattleUnit target, GameObject bodyObj, Hunting.BattleCalc.stAtkResult result )
    {
      if( target == null ) {
        return false;
      }
      if( bodyObj == null ) {
        return false;
      }

      m_BodyObj = bodyObj;

      m_AttackNum = result.attackNum;
      // The prefab is picked by hit count: 3 uses DamageTEffect, 2 uses DamageWEffect, and any
      // other count uses the single DamageEffect. The loop below looks up children Value0 through
      // Value(attackNum-1) in it.
      if( result.attackNum == 3 ) {
        m_DrawObj = GameObject.Instantiate( Resources.Load( "Hunting/Effect/Prefabs/DamageTEffect" ) ) as GameObject;
      } else if( result.attackNum == 2 ) {
        m_DrawObj = GameObject.Instantiate( Resources.Load( "Hunting/Effect/Prefabs/DamageWEffect" ) )as GameObject;
      } else {
        m_DrawObj = GameObject.Instantiate( Resources.Load( "Hunting/Effect/Prefabs/DamageEffect" ) ) as GameObject;
      }
      m_DrawObj.name = "DamageEffect Value";
      // Parenting to the body makes the popup follow the unit. The popup's position is reset to
      // the body's origin below.
      m_DrawObj.transform.parent = m_BodyObj.transform;


      // Hunters can only show a shield. Enemies may also report a barrier, which only swaps the
      // shield texture. Other unit types get neither.
      bool IsGuard = false;
      bool IsBarrior = false;
      if (target.unitType == Unit.eUnitType.Hunter) {
        Unit.HunterUnit HunterUnit = ((Unit.HunterUnit)target);
        ZenbeZo.eWeaponType myWeaponType = ZenbeZo.eWeaponType.None;
        if (result.attacker != null) {
          myWeaponType = result.attacker.weaponType;
        }
        IsGuard = HunterUnit.IsAppearShieldEffect(fieldMngr, myWeaponType);
      } else if (target.unitType == Unit.eUnitType.Enemy) {
        Unit.EnemyUnit EnemyUnit = ((Unit.EnemyUnit)target);
        ZenbeZo.eWeaponType myWeaponType = ZenbeZo.eWeaponType.None;
        if (result.attacker != null) {
          myWeaponType = result.attacker.weaponType;
        }
        IsGuard = EnemyUnit.IsAppearShieldEffect(fieldMngr, myWeaponType);
        IsBarrior = EnemyUnit.IsAppearBarrierEffect(fieldMngr, myWeaponType);
      }
      // The shield shows only for a real attacker, at least one hit and no critical. A guarded
      // result is therefore never a miss or a critical, so the critical and miss branches at the
      // end never see m_IsGuard set.
      if ( IsGuard && result.GetHitNum() >= 1 && result.GetCriticalNum() == 0 && result.attacker != null )
      {
        Lib.SpriteRend ProtectEffect = m_DrawObj.transform.FindChild( "ProtectEffect" ).GetComponent<Lib.SpriteRend>();
        if (IsBarrior) {
          ProtectEffect.LoadMultiple("Hunting/Effect/Textures/ExAttackEffectList", "ExAttackEffectList_Barrier", Lib.Pooling.eManageDefType.None);
        } else {
          ProtectEffect.LoadMultiple("Hunting/Effect/Textures/ExAttackEffectList", "ExAttackEffectList_Protect", Lib.Pooling.eManageDefType.None);
        }
        ProtectEffect.alpha = 1.0f;
        // Starts the hold timer that the GuardEnd stage waits on.
        Lib.Alarm.GetClass().Set( GUARD_ALARM, Time( GUARD_WAIT_TIME ) );
        m_IsGuard = true;
      } else {
        Lib.SpriteRend ProtectEffectMesh = m_DrawObj.transform.FindChild( "ProtectEffect" ).GetComponent<Lib.SpriteRend>();
        ProtectEffectMesh.visible = false;
        m_IsGuard = false;
      }

      Lib.Trans EffectTrans = m_DrawObj.transform.GetComponent<Lib.Trans>();
      EffectTrans.posX = 0.0f;
      EffectTrans.posY = 0.0f;

      
      // One popup per hit: index i matches child Value{i} and result slot i. A slot whose result
      // is None keeps the prefab's label state, but its popup is still animated.
      for ( int i = 0; i < result.attackNum; i++ )
      {
        string ValueName = "Value"+i.ToString();
        UI.Label CriticalLabel = m_DrawObj.transform.FindChild( ValueName ).FindChild( "Critical" ).GetComponent<UI.Label>();
        UI.Label ValueLabel = m_DrawObj.transform.FindChild( ValueName ).FindChild( "Text" ).GetComponent<UI.Label>();
        Lib.SpriteRend BGMesh = m_DrawObj.transform.FindChild( ValueName ).FindChild( "BG" ).GetComponent<Lib.SpriteRend>();

        if( result.result[i] == Hunting.BattleCalc.eAtkResult.Miss ) {
          BGMesh.visible = false;
          CriticalLabel.visible = false;
          // A miss shows only the text, with no background and no critical mark.
          ValueLabel.text = "MISS";
        } else if( result.result[i] == Hunting.BattleCalc.eAtkResult.Hit ) {
          BGMesh.visible = true;
          CriticalLabel.visible = false;
          ValueLabel.text = result.damage[i].ToString();
        } else if( result.result[i] == Hunting.BattleCalc.eAtkResult.Critical ) {
          BGMesh.visible = true;
          CriticalLabel.visible = true;
          ValueLabel.text = result.damage[i].ToString();
        }

        Lib.Trans ValueTrans = m_DrawObj.transform.FindChild( ValueName ).GetComponent<Lib.Trans>();
        // The rise target is relative to the popup's current Y, so the prefab's starting offset is
        // kept.
        ValueTrans.dstPosY = ValueTrans.posY + VALUE_LENGTH;
        ValueTrans.speedPosY = Speed( VALUE_SPEED );
        BGMesh.alpha = VALUE_SRC_ALPHA - VALUE_ALPHA_DISTORT * i;
        BGMesh.dstAlpha = VALUE_DST_ALPHA - VALUE_ALPHA_DISTORT * i;
        BGMesh.speedAlpha = Speed( VALUE_ALPHA_SPEED * -1.0f );

        // The critical label's fade is set only when the label is shown.
        if( CriticalLabel.visible ) {
          CriticalLabel.rend.alpha = VALUE_SRC_ALPHA - VALUE_ALPHA_DISTORT * i;
          CriticalLabel.rend.dstAlpha = VALUE_DST_ALPHA - VALUE_ALPHA_DISTORT * i;
          CriticalLabel.rend.speedAlpha = Speed( VALUE_ALPHA_SPEED * -1.0f );
        }
        ValueLabel.rend.alpha = VALUE_SRC_ALPHA - VALUE_ALPHA_DISTORT * i;
        ValueLabel.rend.dstAlpha = VALUE_DST_ALPHA - VALUE_ALPHA_DISTORT * i;
        ValueLabel.rend.speedAlpha = Speed( VALUE_ALPHA_SPEED * -1.0f );
      }

      if( result.GetHitNum() >= 1 ) {
        m_ExAttack = result.exAtk;
      }

      // Types shown during the hit start their fading icon now, while the numbers rise. Every
      // other type hides the icon here and may show one later from Update.
      _SetExAttackEffectBefore();


      // SPCherryDance additionally asks the scene to show its last-attack effect.
      if( m_ExAttack == ZenbeZo.eExAttack.SPCherryDance ) {
        fieldMngr.scene.DisplayLastAttackEffect();
      }


      // Sound priority: an extra attack's sound wins over the critical sound, which wins over the
      // hit sound, and a full miss with no extra attack plays nothing. Types outside this chain
      // fall through to the critical or hit sound here. _SetExAttackEffectAfter later adds
      // PowerDownSE for the ones it shows.
      if( m_ExAttack == ZenbeZo.eExAttack.CherryDance || m_ExAttack == ZenbeZo.eExAttack.SPCherryDance ) {
        Lib.Audio.GetClass().PlaySE( "MoonShadowSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( m_ExAttack == ZenbeZo.eExAttack.Fire || m_ExAttack == ZenbeZo.eExAttack.BlueFire) {
        Lib.Audio.GetClass().PlaySE( "FireSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( m_ExAttack == ZenbeZo.eExAttack.Thunder ) {
        Lib.Audio.GetClass().PlaySE( "ThunderSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( m_ExAttack == ZenbeZo.eExAttack.Freeze ) {
        Lib.Audio.GetClass().PlaySE( "MoonShadowSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( m_ExAttack == ZenbeZo.eExAttack.Spirit ) {
        Lib.Audio.GetClass().PlaySE( "PowerDownSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( m_ExAttack == ZenbeZo.eExAttack.MoonLightAttack ) {
        Lib.Audio.GetClass().PlaySE( "MoonLightSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( m_ExAttack == ZenbeZo.eExAttack.MoonShadowAttack ) {
        Lib.Audio.GetClass().PlaySE( "MoonShadowSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( result.GetCriticalNum() >= 1 ) {
        Lib.Audio.GetClass().PlaySE( "CriticalSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( result.GetHitNum() >= 1 ) {
        Lib.Audio.GetClass().PlaySE( "HitSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      }

      // A miss means no hit at all. A result with one hit and two misses counts as not missed.
      bool IsMiss = ( result.GetHitNum() <= 0 );
      bool IsCritical = ( result.GetCriticalNum() >= 1 );

      // A critical pulses the whole body once, with no blink. A plain guarded hit goes to GuardEnd
      // without a blink, and an unguarded hit blinks the face for DAMAGE_TIME at DAMAGE_INTERVAL.
      // A full miss goes to Damage, which then mainly waits for the popup rise.
      if( IsCritical ) {
        Lib.Trans BodyTrans = m_BodyObj.transform.GetComponent<Lib.Trans>();
        BodyTrans.scale = CRITICAL_SRC_SCALE;
        BodyTrans.RepeatScaling( CRITICAL_DST_SCALE, CRITICAL_SCALE_SPEED, CRITICAL_NUM );
        m_Step = eStep.Damage;
      } else if( !IsMiss ) {
        if( m_IsGuard ) {
          m_Step = eStep.GuardEnd;
        } else {
          Lib.SpriteRend BodyMesh = m_BodyObj.transform.FindChild( "Face" ).GetComponent<Lib.SpriteRend>();
          BodyMesh.Blink( Time( DAMAGE_TIME ), Time( DAMAGE_INTERVAL ), true );
          m_Step = eStep.Damage;
        }
      } else {
        m_Step = eStep.Damage;
      }

      return true;
    }


    /// <summary>
    /// Sets up a trap hit with no number, using the single-popup prefab with every Value0 part
    /// hidden. Returns false on a null unit or body, and true otherwise. m_AttackNum is not
    /// changed, so Update watches the popup index left by any earlier Ready, Value0 by default.
    /// </summary>
    public bool ReadyTrap( Unit.UnitBase unit, GameObject bodyObj, ushort trapID )
    {
      if( unit == null ) {
        return false;
      }
      if( bodyObj == null ) {
        return false;
      }

      m_BodyObj = bodyObj;


      m_DrawObj = GameObject.Instantiate( Resources.Load( "Hunting/Effect/Prefabs/DamageEffect" ) ) as GameObject;
      m_DrawObj.name = "DamageEffect NonValue";
      m_DrawObj.transform.parent = m_BodyObj.transform;

      bool IsStyleStone = false;
      // RESIST_ACID is checked only for enemies, and it matters only for AcidPool below.
      if( unit.unitType == Unit.eUnitType.Enemy && ZenbeZo.ZenbeZoManager.IsHavingStyle( unit.zenbeZo, ZenbeZo.STYLE.RESIST_ACID ) ) {
        IsStyleStone = true;
      }

      // Some traps have no body flash; AcidPool skips it only for enemies with the RESIST_ACID style.
      bool IsDefaultEffect = true;
      if (trapID == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.Mad))
      {
        IsDefaultEffect = false;
      }
      if (trapID == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.SummonTerritory))
      {
        IsDefaultEffect = false;
      }
      if (trapID == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.WaterPool))
      {
        IsDefaultEffect = false;
      }
      if (trapID == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.MoonLight))
      {
        IsDefaultEffect = false;
      }
      if (trapID == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.AcidPool) && IsStyleStone)
      {
        IsDefaultEffect = false;
      }
      if (trapID == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.PictureH))
      {
        IsDefaultEffect = false;
      }

      if( IsDefaultEffect ) {
        Lib.SpriteRend BodyMesh = m_BodyObj.transform.FindChild( "Face" ).GetComponent<Lib.SpriteRend>();
        BodyMesh.Blink( 1.0f, DAMAGE_INTERVAL, true );
      }


      Lib.SpriteRend BGMesh = m_DrawObj.transform.FindChild( "Value0" ).FindChild( "BG" ).GetComponent<Lib.SpriteRend>();
      UI.Label CriticalLabel = m_DrawObj.transform.FindChild( "Value0" ).FindChild( "Critical" ).GetComponent<UI.Label>();
      UI.Label ValueLabel = m_DrawObj.transform.FindChild( "Value0" ).FindChild( "Text" ).GetComponent<UI.Label>();
      BGMesh.visible = false;
      CriticalLabel.visible = false;
      ValueLabel.visible = false;


      // Resets the effect to the body's origin, as Ready does.
      Lib.Trans effTrans = m_DrawObj.transform.GetComponent<Lib.Trans>();
      effTrans.posX = 0.0f;
      effTrans.posY = 0.0f;

      // Only Explosion shows an icon, which fades from 1.0 to 0 at TRAP_EFFECT_BASE_ALPHA_SPEED.
      // Other traps hide the icon and clear m_ExAttack, so Update's Damage stage ends without an
      // after-hit icon.
      if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.Explosion ) ) {   
        Lib.SpriteRend ExAttackEffectMesh = m_DrawObj.transform.FindChild( "ExAttackEffect" ).GetComponent<Lib.SpriteRend>();
        ExAttackEffectMesh.LoadMultiple( "Hunting/Effect/Textures/ExAttackEffectList", "ExAttackEffectList_Explosion", Lib.Pooling.eManageDefType.None );
        ExAttackEffectMesh.visible = true;
        ExAttackEffectMesh.alpha = 1.0f;
        ExAttackEffectMesh.dstAlpha = 0.0f;
        ExAttackEffectMesh.speedAlpha = Speed( TRAP_EFFECT_BASE_ALPHA_SPEED * -1.0f );

        Lib.SpriteRend ProtectEffectMesh = m_DrawObj.transform.FindChild( "ProtectEffect" ).GetComponent<Lib.SpriteRend>();
        ProtectEffectMesh.visible = false;
      } else {
        Lib.SpriteRend ExAttackEffectMesh = m_DrawObj.transform.FindChild( "ExAttackEffect" ).GetComponent<Lib.SpriteRend>();
        ExAttackEffectMesh.visible = false;

        Lib.SpriteRend ProtectEffectMesh = m_DrawObj.transform.FindChild( "ProtectEffect" ).GetComponent<Lib.SpriteRend>();
        ProtectEffectMesh.visible = false;

        m_ExAttack = ZenbeZo.eExAttack.None;
      }

      // Each trap picks one sound, and traps not listed play none. Mad, VenomMad, HotSpring,
      // WaterPool and AcidPool share MadSE, and Rock and Tree share PeckerSE.
      if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.Rock ) ||
        trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.Tree ) ) {
        Lib.Audio.GetClass().PlaySE( "PeckerSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.SulfurEarth ) ) {
        Lib.Audio.GetClass().PlaySE( "DigSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.BearTrap ) ) {
        Lib.Audio.GetClass().PlaySE( "BearTrapSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      }else if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.Hole ) ) {
        Lib.Audio.GetClass().PlaySE( "HoleSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.Mad ) ||
        trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.VenomMad ) ||
        trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.HotSpring ) ||
        trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.WaterPool ) ||
        trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.AcidPool ) ) {
        Lib.Audio.GetClass().PlaySE( "MadSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.IceFloor ) ) {
        Lib.Audio.GetClass().PlaySE( "IceFloorSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.SummonTerritory ) ) {
        Lib.Audio.GetClass().PlaySE( "SummonSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.MoonLight ) ) {
        // Moonlight makes a sound only for enemies with the MOON_POWER or MOON_CURSE style.
        if( unit.unitType == Unit.eUnitType.Enemy ) {
          Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
          if( enemy.IsHavingStyle( ZenbeZo.STYLE.MOON_POWER ) || enemy.IsHavingStyle( ZenbeZo.STYLE.MOON_CURSE ) ) {
            Lib.Audio.GetClass().PlaySE( "ShiningSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
          }
        }
      } else if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.Explosion ) ) {
        Lib.Audio.GetClass().PlaySE( "ExplosionSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      } else if( trapID == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.SpiderNet ) ) {
        Lib.Audio.GetClass().PlaySE( "PowerDownSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
      }

      // Traps always start at Damage, whether or not the face blinks.
      m_Step = eStep.Damage;

      return true;
    }

    /// <summary>
    /// Stays true from a successful Ready or ReadyTrap until Update returns m_Step to None.
    /// </summary>
    public bool IsAnimating()
    {
      return ( m_Step == eStep.None ) ? false : true;
    }


    /// <summary>
    /// Loads and fades the icon for types shown during the hit. The alpha runs from 1.0 to 0 at
    /// twice EXATTACK_BASE_ALPHA_SPEED, so over half the base span. CherryDance and SPCherryDance
    /// share one texture. Every other type, None included, hides the icon.
    /// </summary>
    private void _SetExAttackEffectBefore()
    {
      Lib.SpriteRend ExAttackEffect = m_DrawObj.transform.FindChild( "ExAttackEffect" ).GetComponent<Lib.SpriteRend>();

      switch( m_ExAttack ) {
      case ZenbeZo.eExAttack.CherryDance:
      case ZenbeZo.eExAttack.SPCherryDance:
      case ZenbeZo.eExAttack.MoonLightAttack:
      case ZenbeZo.eExAttack.MoonShadowAttack:
      case ZenbeZo.eExAttack.Fire:
      case ZenbeZo.eExAttack.BlueFire:
      case ZenbeZo.eExAttack.Thunder:
      case ZenbeZo.eExAttack.Freeze:
      case ZenbeZo.eExAttack.Spirit:
        {
          string ListName = null;
          if( m_ExAttack == ZenbeZo.eExAttack.CherryDance ) {
            ListName = "ExAttackEffectList_CherryDance";
          } else if( m_ExAttack == ZenbeZo.eExAttack.SPCherryDance ) {
            ListName = "ExAttackEffectList_CherryDance";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Fire ) {
            ListName = "ExAttackEffectList_Fire";
          } else if( m_ExAttack == ZenbeZo.eExAttack.BlueFire ) {
            ListName = "ExAttackEffectList_BlueFire";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Thunder ) {
            ListName = "ExAttackEffectList_Thunder";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Freeze ) {
            ListName = "ExAttackEffectList_Freeze";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Spirit ) {
            ListName = "ExAttackEffectList_Spirit";
          } else if( m_ExAttack == ZenbeZo.eExAttack.MoonLightAttack ) {
            ListName = "ExAttackEffectList_MoonLight";
          } else if( m_ExAttack == ZenbeZo.eExAttack.MoonShadowAttack ) {
            ListName = "ExAttackEffectList_MoonShadow";
          }
          if( ListName != null ) {
            ExAttackEffect.LoadMultiple( "Hunting/Effect/Textures/ExAttackEffectList", ListName, Lib.Pooling.eManageDefType.None );
            ExAttackEffect.alpha = 1.0f;
            ExAttackEffect.dstAlpha = 0.0f;

            ExAttackEffect.speedAlpha = Speed( EXATTACK_BASE_ALPHA_SPEED * -2.0f );
          } else {
            ExAttackEffect.visible = false;
          }
        }
        break;
      default:
        ExAttackEffect.visible = false;
        break;
      }

    }


    /// <summary>
    /// Starts the icon for types shown after the hit; Update calls it once the number or the shield
    /// has finished. NeckHunt and VenomDeath fade in to 1.0 at four times the base alpha rate.
    /// CarrotDeath grows from scale 0 to 0.15, and the status group from 0 to 0.1, at twice the
    /// base magnify rate. RobFood and RobMoney rise 10 units from the origin while fading out. Any
    /// other type hides the icon.
    /// </summary>
    private void _SetExAttackEffectAfter()
    {
      Lib.Trans ExAttackEffectTrans = m_DrawObj.transform.FindChild( "ExAttackEffect" ).GetComponent<Lib.Trans>();
      Lib.SpriteRend ExAttackEffect = m_DrawObj.transform.FindChild( "ExAttackEffect" ).GetComponent<Lib.SpriteRend>();

      switch( m_ExAttack ) {
      case ZenbeZo.eExAttack.VenomDeath:
      case ZenbeZo.eExAttack.NeckHunt:
        ExAttackEffect.LoadMultiple( "Hunting/Effect/Textures/ExAttackEffectList", "ExAttackEffectList_NeckHunt", Lib.Pooling.eManageDefType.None );
        ExAttackEffect.visible = true;
        ExAttackEffect.alpha = 0.0f;
        ExAttackEffect.dstAlpha = 1.0f;
        ExAttackEffect.speedAlpha = Speed( EXATTACK_BASE_ALPHA_SPEED * 4.0f );
        break;
      case ZenbeZo.eExAttack.CarrotDeath:
        ExAttackEffect.LoadMultiple( "Hunting/Effect/Textures/ExAttackEffectList", "ExAttackEffectList_CarrotDeath", Lib.Pooling.eManageDefType.None );
        ExAttackEffect.visible = true;
        ExAttackEffectTrans.scaleF = 0.0f;
        ExAttackEffectTrans.dstScaleF = 0.15f;
        ExAttackEffectTrans.speedScaleF = Speed( EXATTACK_BASE_MAGNIFY_SPEED * 2.0f );
        break;
      case ZenbeZo.eExAttack.DontMove:
      case ZenbeZo.eExAttack.Panic:
      case ZenbeZo.eExAttack.Sleep:
      case ZenbeZo.eExAttack.Venom:
      case ZenbeZo.eExAttack.Smell:
      case ZenbeZo.eExAttack.Ill:
      case ZenbeZo.eExAttack.OrangeBlind:
      case ZenbeZo.eExAttack.Hide:
      case ZenbeZo.eExAttack.SpiderNet:
      case ZenbeZo.eExAttack.Seal:
        {
          // Hide reuses the DontMove texture, and OrangeBlind uses the Blind texture.
          string ListName = null;
          if( m_ExAttack == ZenbeZo.eExAttack.DontMove ) {
            ListName = "ExAttackEffectList_DontMove";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Panic ) {
            ListName = "ExAttackEffectList_Panic";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Sleep ) {
            ListName = "ExAttackEffectList_Sleep";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Venom ) {
            ListName = "ExAttackEffectList_Venom";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Smell ) {
            ListName = "ExAttackEffectList_Smell";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Ill ) {
            ListName = "ExAttackEffectList_Ill";
          } else if( m_ExAttack == ZenbeZo.eExAttack.OrangeBlind ) {
            ListName = "ExAttackEffectList_Blind";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Hide ) {
            ListName = "ExAttackEffectList_DontMove";
          } else if( m_ExAttack == ZenbeZo.eExAttack.SpiderNet ) {
            ListName = "ExAttackEffectList_SpiderNet";
          } else if( m_ExAttack == ZenbeZo.eExAttack.Seal ) {
            ListName = "ExAttackEffectList_Seal";
          }
          if( ListName != null ) {
            ExAttackEffect.LoadMultiple( "Hunting/Effect/Textures/ExAttackEffectList", ListName, Lib.Pooling.eManageDefType.None );
            ExAttackEffect.visible = true;
            ExAttackEffectTrans.scaleF = 0.0f;
            ExAttackEffectTrans.dstScaleF = 0.1f;
            ExAttackEffectTrans.speedScaleF = Speed( EXATTACK_BASE_MAGNIFY_SPEED * 2.0f );
          } else {
            ExAttackEffect.visible = false;
          }
        }
        break;
      case ZenbeZo.eExAttack.RobFood:
      case ZenbeZo.eExAttack.RobMoney:
        {
          string ListName = null;
          if( m_ExAttack == ZenbeZo.eExAttack.RobMoney ) {
            ListName = "ExAttackEffectList_Money";
          } else if( m_ExAttack == ZenbeZo.eExAttack.RobFood ) {
            ListName = "ExAttackEffectList_Food";
          }
          if( ListName != null ) {
            ExAttackEffect.LoadMultiple( "Hunting/Effect/Textures/ExAttackEffectList", ListName, Lib.Pooling.eManageDefType.None );
            ExAttackEffect.visible = true;
            ExAttackEffectTrans.posX = 0.0f;
            ExAttackEffectTrans.posY = 0.0f;
            ExAttackEffectTrans.dstPosY = ExAttackEffectTrans.posY + EXATTACK_MOVE_LENGTH;
            ExAttackEffectTrans.speedPosY = Speed( EXATTACK_BASE_MOVE_SPEED );
            ExAttackEffect.dstAlpha = 0.0f;
            ExAttackEffect.speedAlpha = Speed( EXATTACK_BASE_ALPHA_SPEED * -1.0f );
          } else {
            ExAttackEffect.visible = false;
          }
        }
        break;
      default:
        ExAttackEffect.visible = false;
        break;
      }


      // Every type given an icon by the switch above plays PowerDownSE. Types that took the
      // default branch stay silent here.
      switch( m_ExAttack ) {
      case ZenbeZo.eExAttack.DontMove:
      case ZenbeZo.eExAttack.Panic:
      case ZenbeZo.eExAttack.Sleep:
      case ZenbeZo.eExAttack.Venom:
      case ZenbeZo.eExAttack.VenomDeath:
      case ZenbeZo.eExAttack.Smell:
      case ZenbeZo.eExAttack.Ill:
      case ZenbeZo.eExAttack.NeckHunt:
      case ZenbeZo.eExAttack.OrangeBlind:
      case ZenbeZo.eExAttack.Hide:
      case ZenbeZo.eExAttack.CarrotDeath:
      case ZenbeZo.eExAttack.SpiderNet:
      case ZenbeZo.eExAttack.Seal:
      case ZenbeZo.eExAttack.RobFood:
      case ZenbeZo.eExAttack.RobMoney:
        Lib.Audio.GetClass().PlaySE( "PowerDownSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
        break;
      }
    }



    /// <summary>
    /// True while either the icon's transform or its sprite is still moving, scaling or fading. The
    /// ExAttack stage waits for both to stop.
    /// </summary>
    public bool IsAnimatingExAttackEffect()
    {
      bool IsAnimate = false;

      Lib.Trans ExAttackEffectTrans = m_DrawObj.transform.FindChild( "ExAttackEffect" ).GetComponent<Lib.Trans>();
      if( ExAttackEffectTrans.isAnimated ) {
        IsAnimate = true;
      }
      Lib.SpriteRend ExAttackEffect = m_DrawObj.transform.FindChild( "ExAttackEffect" ).GetComponent<Lib.SpriteRend>();
      if( ExAttackEffect.isAnimated ) {
        IsAnimate = true;
      }

      return IsAnimate;
    }


    /// <summary>
    /// Decides whether Update runs the after-hit stages. It returns false for None, CherryDance,
    /// SPCherryDance, Fire, BlueFire, Freeze, Spirit, MoonLightAttack and MoonShadowAttack, and
    /// true for any other value, including types that _SetExAttackEffectAfter only hides.
    /// </summary>
    public bool IsExistExAttackEffectAfter()
    {
      if( m_ExAttack == ZenbeZo.eExAttack.None ) {
        return false;
      } 
      if( m_ExAttack == ZenbeZo.eExAttack.CherryDance ) {
        return false;
      } 
      if( m_ExAttack == ZenbeZo.eExAttack.SPCherryDance ) {
        return false;
      } 
      if( m_ExAttack == ZenbeZo.eExAttack.Fire ) {
        return false;
      } 
      if( m_ExAttack == ZenbeZo.eExAttack.BlueFire ) {
        return false;
      } 
      if( m_ExAttack == ZenbeZo.eExAttack.Freeze ) {
        return false;
      } 
      if( m_ExAttack == ZenbeZo.eExAttack.Spirit ) {
        return false;
      } 
      if( m_ExAttack == ZenbeZo.eExAttack.MoonLightAttack ) {
        return false;
      } 
      if( m_ExAttack == ZenbeZo.eExAttack.MoonShadowAttack ) {
        return false;
      } 

      return true;
    }


    /// <summary>
    /// Hold time that Update passes through Time() for EXATTACK_ALARM. It is 0.5 for the thirteen
    /// status types listed and 0.0 for everything else, RobFood and RobMoney included.
    /// </summary>
    public static float GetExAttackEffectAfterDispTime( ZenbeZo.eExAttack exAtk )
    {
      float res = 0.0f;

      switch( exAtk ) {
      case ZenbeZo.eExAttack.DontMove:
      case ZenbeZo.eExAttack.Panic:
      case ZenbeZo.eExAttack.Sleep:
      case ZenbeZo.eExAttack.Venom:
      case ZenbeZo.eExAttack.VenomDeath:
      case ZenbeZo.eExAttack.Smell:
      case ZenbeZo.eExAttack.Ill:
      case ZenbeZo.eExAttack.NeckHunt:
      case ZenbeZo.eExAttack.OrangeBlind:
      case ZenbeZo.eExAttack.Hide:
      case ZenbeZo.eExAttack.CarrotDeath:
      case ZenbeZo.eExAttack.SpiderNet:
      case ZenbeZo.eExAttack.Seal:
        res = 0.5f;
        break;
      }

      return res;
    }

  }
}
