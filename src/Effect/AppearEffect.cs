/*
 * Fades a mark in over a battle unit, holds it, then fades it out, playing a sound once it reaches
 * full opacity. Ready places the prefab on the unit, makes its sprite fully transparent and starts
 * a named alarm. Update then steps through BeforeWait, Appear, Wait and Disappear, ending at None.
 * Each step advances either when the alarm expires or when the sprite's alpha animation stops.
 * Bosses get an extra delay before the fade-in; other types begin on the next update.
 */
using UnityEngine;
using Lib;

namespace Effect {
	//===========================================================================
	// @brief 出現演出.
	//===========================================================================
	public class AppearEffect : EffectBase {
		// 出現時の種別.
		public enum eAppearType {
			None = -1,

			Boss,				// ボス.
			BarrierChange,		// 障壁の変更.
		}

		// ステップ. 
		private enum eStep {
			None = -1,

			BeforeWait,		// 出現前待ち.
			Appear,			// 出現.
			Wait,			// 待機.
			Disappear,		// 消失.
		}

		// 出現時の最終アルファ値.
		private const float APPEAR_DST_ALPHA = 0.8f;

		// 出現時にかかる時間 (秒指定).
		private const float APPEAR_TIME = 0.5f;

		// 待機時間.
		private float APPEAR_BEFORE_WAIT_TIME = 0.5f;

		// 待機時間.
		private float APPEAR_WAIT_TIME = 0.5f;

		// 出現時にかかる変化値 (1秒指定).
		private float APPEAR_SPEED = APPEAR_DST_ALPHA / (FPS.Base() * APPEAR_TIME);

		// 出現用のアラーム.
		private const string APPEAR_ALARM = "AP_EFFECT_WAIT";

		// 状態.
		private eStep m_Step = eStep.None;

		// 出現時の種別.
		private eAppearType m_AppearType = eAppearType.None;

		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------

		//---------------------------------------------------------------------------
		// @brief Awake
		//---------------------------------------------------------------------------
		public override void Awake() {
			m_Type = eEffectType.Appear;

			base.Awake();
		}

		//---------------------------------------------------------------------------
		// @brief Update
		//---------------------------------------------------------------------------
		public override void Update() {
			switch (m_Step) {
				case eStep.BeforeWait: {
						// Ready set this alarm to APPEAR_BEFORE_WAIT_TIME for a boss and to zero
						// otherwise.
						if (Alarm.GetClass().IsRest(APPEAR_ALARM) == false) {
							SpriteRend AppearSpriteRend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
							AppearSpriteRend.dstAlpha = APPEAR_DST_ALPHA;
							AppearSpriteRend.speedAlpha = Speed(APPEAR_SPEED);

							m_Step = eStep.Appear;
						}
					}
					break;

				case eStep.Appear: {		// 出現.
						SpriteRend AppearSpriteRend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();

						if (AppearSpriteRend.isAnimated == false) {
							// The same alarm key is reused for the hold at full alpha; its expiry
							// ends the Wait step.
							Alarm.GetClass().Set(APPEAR_ALARM, Time(APPEAR_WAIT_TIME));
							// A boss plays AppearSE; every other type, None included, plays
							// PowerUpSE.
							if (m_AppearType == eAppearType.Boss) {
								Audio.GetClass().PlaySE("AppearSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));							
							} else {
								Audio.GetClass().PlaySE("PowerUpSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));							
							}
							
							m_Step = eStep.Wait;
						}
					}
					break;

				case eStep.Wait: {		// 待機.
						if (Alarm.GetClass().IsRest(APPEAR_ALARM) == false) {
							SpriteRend AppearSpriteRend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
							AppearSpriteRend.dstAlpha = 0.0f;
							// A negative speed drives alpha down from APPEAR_DST_ALPHA to 0.
							AppearSpriteRend.speedAlpha = Speed(APPEAR_SPEED * -1);

							m_Step = eStep.Disappear;
						}
					}
					break;

				case eStep.Disappear: {		// 消失.
						SpriteRend AppearSpriteRend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();

						if (AppearSpriteRend.isAnimated == false) {
							m_Step = eStep.None;
						}
					}
					break;
			}

			base.Update();
		}

		//---------------------------------------------------------------------------
		// @brief 演出開始.
		// @param[in] unit 表示対象ユニット.
		// @param[in] type 出現時の種別.
		// @return 成功時はtrue.
		//---------------------------------------------------------------------------
		public bool Ready(Unit.BattleUnit unit, eAppearType type) {
			// A null unit gives false before anything is created, and the step stays None.
			if (unit == null) {
				return false;
			}

			m_AppearType = type;

			m_DrawObj = Object.Instantiate(Resources.Load("Hunting/Effect/Prefabs/AppearEffect")) as GameObject;
			m_DrawObj.name = "AppearEffect";
			m_DrawObj.transform.parent = transform;

			Trans DrawTrans = m_DrawObj.transform.GetComponent<Trans>();
			DrawTrans.posX = unit.posX;
			DrawTrans.posY = unit.posY;

			SpriteRend appearSpriteRend = m_DrawObj.transform.FindChild("Effect").GetComponent<SpriteRend>();
			// Starting at 0 keeps the mark invisible during BeforeWait.
			appearSpriteRend.alpha = 0.0f;

			if (m_AppearType == eAppearType.Boss) {
				Alarm.GetClass().Set(APPEAR_ALARM, Time(APPEAR_BEFORE_WAIT_TIME));
			} else {
				Alarm.GetClass().Set(APPEAR_ALARM, Time(0.0f));
			}

			m_Step = eStep.BeforeWait;

			return true;
		}

		//---------------------------------------------------------------------------
		// @brief アニメーション中か.
		// @return アニメーション中ならtrue.
		//---------------------------------------------------------------------------
		public bool IsAnimating() {
			// True from a successful Ready until the fade-out ends.
			return (m_Step != eStep.None) ? true : false;
		}
	}
}
