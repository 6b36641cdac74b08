/*
 * Pops a food or money mark at a given position, then floats the amount gained or lost upward.
 * Ready builds the prefab, loads the sprites, hides the value parts and starts the mark growing.
 * Update then walks m_Step through Magnify, Shrink and DispValue, and ends at None. Each step
 * waits for the current Trans animation to report isAnimated false before it starts the next one.
 * Callers poll IsAnimating to learn when the sequence has ended. The static name getters feed
 * Ready, so the mark and the value background both come from one texture list.
 */
using UnityEngine;
using Lib;

namespace Effect {
	//===========================================================================
	// @brief 食料・お金を得た時の表示.
	//===========================================================================
	public class AddWindowEffect : EffectBase {
		// 種別.
		public enum eDispType {
			None = -1,

			Food,		// 食料
			Money,		// お金
		};

		// ステップ. 
		private enum eStep {
			None = -1,

			Magnify,		// 拡大.

			Shrink,			// 縮小.

			DispValue,		// 獲得値の表示.
		};

		// GET時のスケール値.
		private const float SRC_SCALE = 0.1f;

		// GET時に拡大するスケール値.
		private const float DST_SCALE = 0.3f;
		
		// スケール値の変化速度(1秒あたり).
		private const float SCALE_SPEED = 0.01f;

		// 獲得値表示時間.
		private const float VALUE_DISP_TIME = 1.0f;

		// 獲得値表示長さ.
		private const float VALUE_DISP_LENGTH = 6.0f;

		// 獲得値背景表示時の背景の透明度.
		private const float VALUE_DST_ALPHA = 0.3f;

		// 獲得値表示速度(1秒あたり).
		private float VALUE_SPEED = VALUE_DISP_LENGTH / (FPS.Base()*VALUE_DISP_TIME);

		// 獲得値背景の表示速度(1秒あたり).
		private float VALUE_ALPHA_SPEED = (1.0f - VALUE_DST_ALPHA) / (FPS.Base() * VALUE_DISP_TIME);

		// 状態.
		private eStep m_Step = eStep.None;

		// 種別.
		private eDispType m_DispType = eDispType.None;

		//---------------------------------------------------------------------------

		//---------------------------------------------------------------------------
		// @brief 加算欄で使用するファイル名を取得.
		// @param[in] Type 種別.
		// @return ファイル名.
		//---------------------------------------------------------------------------
		public static string GetAddWindowEffectFileName(eDispType Type) {
			return "Hunting/Effect/Textures/BattleEffectList";
		}

		//---------------------------------------------------------------------------
		// @brief 加算欄で使用するスプライト名を取得.
		// @param[in] type 種別.
		// @return スプライト名.
		//---------------------------------------------------------------------------
		public static string GetAddWindowEffectSpriteName(eDispType type) {
			// Any type other than Food or Money, including None, gets null.
			if (type == eDispType.Food) {
				return "BattleEffectList_GetFood";
			} else if (type == eDispType.Money) {
				return "BattleEffectList_GetMoney";
			}

			return null;
		}

		//---------------------------------------------------------------------------
		// @brief 獲得値背景で使用するファイル名を取得.
		// @param[in] value 獲得値.
		// @return ファイル名.
		//---------------------------------------------------------------------------
		public static string GetValueBGFileName(int value) {
			return "Hunting/Effect/Textures/BattleEffectList";
		}

		//---------------------------------------------------------------------------
		// @brief 獲得値背景で使用するスプライト名を取得.
		// @param[in] value 獲得値.
		// @return スプライト名.
		//---------------------------------------------------------------------------
		public static string GetValueBGSpriteName(int value) {
			// Zero counts as recovery here, though Ready rejects a zero value before it would call
			// this.
			if (value >= 0) {
				return "BattleEffectList_RecoveryBG";
			} else {
				return "BattleEffectList_DamageBG";
			}
		}

		//---------------------------------------------------------------------------
		// @brief Awake
		//---------------------------------------------------------------------------
		public override void Awake() {
			// Set before base.Awake so the type is already in place when the base runs.
			m_Type = eEffectType.AddWindow;
		
			base.Awake();
		}

		//---------------------------------------------------------------------------
		// @brief Update
		//---------------------------------------------------------------------------
		public override void Update() {
			switch (m_Step) {
				case eStep.Magnify: {		// 拡大.
						// Ready started the mark growing from SRC_SCALE to DST_SCALE. Once that
						// growth stops, the mark is sent back to SRC_SCALE with a negative speed,
						// so it pulses once.
						Trans MarkTrans = m_DrawObj.transform.FindChild("Mark").GetComponent<Trans>();

						if (MarkTrans.isAnimated == false) {
							MarkTrans.dstScaleF = SRC_SCALE;
							MarkTrans.speedScaleF = Speed(-SCALE_SPEED);

							m_Step = eStep.Shrink;
						}
					}
					break;

				case eStep.Shrink: {		// 縮小.
						Trans MarkTrans = m_DrawObj.transform.FindChild("Mark").GetComponent<Trans>();

						// The value parts are shown only after the shrink ends. The Value root
						// then rises while the background or icon and the label fade toward
						// VALUE_DST_ALPHA at one shared rate.
						if (MarkTrans.isAnimated == false) {
							SpriteRend BGSpriteRend = null;
							if (m_DispType == eDispType.Food) {
								BGSpriteRend = m_DrawObj.transform.FindChild("Value").FindChild("BG").GetComponent<SpriteRend>();
								BGSpriteRend.visible = true;
							} else if (m_DispType == eDispType.Money) {
								BGSpriteRend = m_DrawObj.transform.FindChild("Value").FindChild("Icon").GetComponent<SpriteRend>();
								BGSpriteRend.visible = true;
							}

							UI.Label ValueLabel = m_DrawObj.transform.FindChild("Value").FindChild("Text").GetComponent<UI.Label>();
							ValueLabel.visible = true;

							Trans ValueTransRoot = m_DrawObj.transform.FindChild("Value").GetComponent<Trans>();
							// The target is relative to the current height, so a Value root at
							// posY 2 rises to 8.
							ValueTransRoot.dstPosY = ValueTransRoot.posY + VALUE_DISP_LENGTH;
							ValueTransRoot.speedPosY = Speed(VALUE_SPEED);

							BGSpriteRend.dstAlpha = VALUE_DST_ALPHA;
							BGSpriteRend.speedAlpha = Speed(VALUE_ALPHA_SPEED * -1);

							ValueLabel.rend.dstAlpha = VALUE_DST_ALPHA;
							ValueLabel.rend.speedAlpha = Speed(VALUE_ALPHA_SPEED * -1);

							m_Step = eStep.DispValue;
						}
					}
					break;

				case eStep.DispValue: {		// 増加値の表示.
						Trans ValueTransRoot = m_DrawObj.transform.FindChild("Value").GetComponent<Trans>();

						// Only the rise of the Value root is awaited. The fades use speeds derived
						// from the same duration.
						if (ValueTransRoot.isAnimated == false) {
							m_Step = eStep.None;
						}
					}
					break;
			}

			// base.Update runs on every update whatever the step, including None.
			base.Update();
		}

		//---------------------------------------------------------------------------
		// @brief 表示準備.
		// @param[in] type 種別.
		// @param[in] pos 表示位置.
		// @param[in] value 表示値.
		// @return 成功時はtrue.
		//---------------------------------------------------------------------------
		public bool Ready(eDispType type, Vector2 pos, int value) {
			// A zero change shows nothing: no object is created and the step stays None.
			if (value == 0) {
				return false;
			}

			if (type == eDispType.Food) {
				m_DrawObj = Object.Instantiate(Resources.Load("Hunting/Effect/Prefabs/AddFoodEffect")) as GameObject;
				m_DrawObj.name = "AddFoodEffect";
			} else if (type == eDispType.Money) {
				m_DrawObj = Object.Instantiate(Resources.Load("Hunting/Effect/Prefabs/AddMoneyEffect")) as GameObject;
				m_DrawObj.name = "AddMoneyEffect";
			} else {
				Lib.Debugger.Assert(false);
			}

			m_DrawObj.transform.parent = transform;

			m_DispType = type;

			Trans DrawTrans = m_DrawObj.transform.GetComponent<Trans>();
			DrawTrans.posX = pos.x;
			DrawTrans.posY = pos.y;

			SpriteRend MarkSpriteRend = m_DrawObj.transform.FindChild("Mark").GetComponent<SpriteRend>();
			string FileName = GetAddWindowEffectFileName(type);
			string SpriteName = GetAddWindowEffectSpriteName(type);
			MarkSpriteRend.LoadMultiple(FileName, SpriteName);

			Trans MarkTrans = m_DrawObj.transform.FindChild("Mark").GetComponent<Trans>();
			// Mark starts at SRC_SCALE and grows toward DST_SCALE. The Magnify step in Update
			// waits for this growth to finish.
			MarkTrans.scaleF = SRC_SCALE;
			MarkTrans.dstScaleF = DST_SCALE;
			MarkTrans.speedScaleF = SCALE_SPEED;

			UI.Label ValueLabel = m_DrawObj.transform.FindChild("Value").FindChild("Text").GetComponent<UI.Label>();
			// The label, and the background or icon, start hidden and are revealed in the Shrink
			// step.
			ValueLabel.visible = false;

			if (type == eDispType.Food) {
				SpriteRend BGRend = m_DrawObj.transform.FindChild("Value").FindChild("BG").GetComponent<SpriteRend>();
				string BGFileName = GetValueBGFileName(value);
				string BGSpriteName = GetValueBGSpriteName(value);
				BGRend.LoadMultiple(BGFileName, BGSpriteName);

				// Food shows the amount without a sign: green for gains, white for losses. A loss
				// of 5 reads "5" over the DamageBG sprite.
				if (value > 0) {
					ValueLabel.text = value.ToString();
					ValueLabel.color = Color.green;
				} else {
					ValueLabel.text = (value*-1).ToString();
					ValueLabel.color = Color.white;
				}

				BGRend.visible = false;
			} else {
				// Money keeps its sign: 5 reads "+5" in green, and -5 reads "-5" in white because
				// ToString keeps the minus.
				if (value > 0) {
					ValueLabel.text = "+" + value.ToString();
					ValueLabel.color = Color.green;
				} else {
					ValueLabel.text = value.ToString();
					ValueLabel.color = Color.white;
				}

				SpriteRend IconRend = m_DrawObj.transform.FindChild("Value").FindChild("Icon").GetComponent<SpriteRend>();
				IconRend.visible = false;
			}

			m_Step = eStep.Magnify;

			return true;
		}

		//---------------------------------------------------------------------------
		// @brief アニメーション中か.
		// @return アニメーション中ならtrue.
		//---------------------------------------------------------------------------
		public bool IsAnimating() {
			// True from a successful Ready until DispValue sees the Value root stop moving.
			return (m_Step != eStep.None) ? true : false;
		}
	}
}
