/*
 * Shows one weapon shot from a hunter unit. With a target, a projectile flies to it; with no
 * target, the shot stays at the hunter's edge under a cross that fades in and out. Ready builds
 * the prefab, loads sprites through _ChangeAttackPic, places and rotates the shot for the
 * direction, plays the weapon's sound and chooses the first step. Update then either waits in
 * WaitReach for the flight to stop, or runs FadeIn, WaitEndDisp and FadeOut on the Cross sprite
 * with an alarm between them, and ends at None.
 */
using UnityEngine;
using Lib;
using Common;

namespace Effect {
	//===========================================================================
	// @brief 攻撃演出.
	//===========================================================================
	public class AttackEffect : EffectBase {
		// ステップ. 
		private enum eStep {
			None = -1,

			WaitReach = 0,	// 到着待ち.

			FadeIn = 100,
			WaitEndDisp,
			FadeOut,
		};

		// 発射時の速さ.
		private const float SHOOT_SPEED = 2.0f;

		// 消えるまでの速さ.
		private const float FADE_SPEED = 0.04f;

		// 表示時間用のアラーム.
		private const string DISP_ALARM = "NO_ATTACK";

		// 消えるまでの表示時間.
		private const float DISP_TIME = 0.5f;

		// 状態.
		private eStep m_Step = eStep.None;

		// 武器の種別.
		private ZenbeZo.eWeaponType m_WpType = ZenbeZo.eWeaponType.None;

		// 方向.
		private Define.eDir m_Dir = Define.eDir.None;

		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------

		//---------------------------------------------------------------------------
		// @brief コンストラクタ.
		//---------------------------------------------------------------------------
		public AttackEffect() {
		}

		//---------------------------------------------------------------------------
		// @brief 攻撃エフェクトの画像ファイル名を取得.
		// @param[in] type 種別.
		// @param[in] isAttackable 攻撃可能かどうか.
		// @return 画像ファイル名.
		//---------------------------------------------------------------------------
		public static string GetAtkEffectFileName(ZenbeZo.eWeaponType type, bool isAttackable) {
			return "Hunting/Effect/Textures/BattleEffectList";
		}

		//---------------------------------------------------------------------------
		// @brief 攻撃エフェクトの画像スプライト名を取得.
		// @param[in] type 種別.
		// @param[in] isAttackable 攻撃可能かどうか.
		// @return 画像スプライト名.
		//---------------------------------------------------------------------------
		public static string GetAtkEffectSpriteName(ZenbeZo.eWeaponType type, bool isAttackable) {
			// The non-attack sprite takes precedence over the weapon type; it is what fills the
			// Cross child.
			if (isAttackable == false) {
				return "BattleEffectList_NonAttack";
			}

			// None maps to the slingshot sprite rather than indexing the array.
			if (type == ZenbeZo.eWeaponType.None) {
				return "BattleEffectList_SlingShot";
			}

			string[] SpriteName = {
				"BattleEffectList_SlingShot",
				"BattleEffectList_Bow",
				"BattleEffectList_Gun",
			};
			// Indexes by the enum's integer value, so the array order must follow
			// ZenbeZo.eWeaponType. Any value past the third entry would throw
			// IndexOutOfRangeException.
			return SpriteName[(int)type];
		}

		//---------------------------------------------------------------------------
		// @brief Awake
		//---------------------------------------------------------------------------
		public override void Awake() {
			m_Type = eEffectType.Attack;
		
			base.Awake();
		}

		//---------------------------------------------------------------------------
		// @brief Update
		//---------------------------------------------------------------------------
		public override void Update() {
			switch (m_Step) {
				case eStep.WaitReach: {			// 到着待ち.
						Trans DrawTrans = m_DrawObj.transform.GetComponent<Trans>();
						
						// Only the flight is awaited; nothing is hidden when it ends.
						if (DrawTrans.isAnimated == false) {
							m_Step = eStep.None;
						}
					}
					break;

				case eStep.FadeIn: {			// フェードイン待ち.
						SpriteRend CrossSpriteRend = m_DrawObj.transform.FindChild("Cross").GetComponent<SpriteRend>();

						if (CrossSpriteRend.isAnimated == false) {
							// The cross has reached its target alpha and is now held for DISP_TIME
							// before it fades.
							Alarm.GetClass().Set(DISP_ALARM, Time(DISP_TIME));

							m_Step = eStep.WaitEndDisp;
						}
					}
					break;

				case eStep.WaitEndDisp: {		// 終了まで待ち.
						if (Alarm.GetClass().IsRest(DISP_ALARM) == false) {
							SpriteRend CrossSpriteRend = m_DrawObj.transform.FindChild("Cross").GetComponent<SpriteRend>();
							// Alpha is reset to 1 first, so the fade-out always starts from fully
							// opaque.
							CrossSpriteRend.alpha      = 1.0f;
							CrossSpriteRend.dstAlpha   = 0.0f;
							CrossSpriteRend.speedAlpha = -FADE_SPEED;
							
							m_Step = eStep.FadeOut;
						}
					}
					break;

				case eStep.FadeOut: {			// フェードアウト待ち.
						SpriteRend CrossSpriteRend = m_DrawObj.transform.FindChild("Cross").GetComponent<SpriteRend>();

						if (CrossSpriteRend.isAnimated == false) {
							// Only this no-target path hides the Launch sprite at the end.
							SpriteRend LaunchSpriteRend = m_DrawObj.transform.FindChild("Launch").GetComponent<SpriteRend>();
							LaunchSpriteRend.visible = false;

							m_Step = eStep.None;
						}
					}
					break;
			}

			base.Update();
		}

		//---------------------------------------------------------------------------
		// @brief 表示準備.
		// @param[in] wpType 武器の種別.
		// @param[in] dir 方向.
		// @param[in] attacker 攻撃しているユニット.
		// @param[in] target 攻撃対象ユニット.
		// @return 成功時はtrue.
		//---------------------------------------------------------------------------
		public bool Ready(ZenbeZo.eWeaponType wpType, Define.eDir dir, Unit.HunterUnit attacker, Unit.BattleUnit target) {
			// A None weapon or direction, or a null attacker, returns false with nothing created
			// and the step left None.
			if (wpType == ZenbeZo.eWeaponType.None || dir == Define.eDir.None) {
				return false;
			}
			
			if (attacker == null) {
				return false;
			}

			m_DrawObj = Object.Instantiate(Resources.Load("Hunting/Effect/Prefabs/AttackEffect")) as GameObject;
			m_DrawObj.name = "AttackEffect";
			m_DrawObj.transform.parent = transform;

			m_WpType = wpType;
			m_Dir = dir;

			// 放て
			if (target != null) {
				Trans DrawTrans = m_DrawObj.transform.GetComponent<Trans>();

				_ChangeAttackPic(true);

				// Each branch starts the shot at the middle of the attacker's side that faces dir,
				// offset by half its height or width, and moves it along that one axis. For
				// example, an attacker at posY 0 with height 2 firing Up starts at posY 1 and
				// moves with positive speed toward target.posY. The whole object is rotated by 0,
				// 180, 90 or 270 degrees.
				if (m_Dir == Define.eDir.Up) {
					DrawTrans.posX = attacker.posX;
					DrawTrans.posY = attacker.posY + attacker.height/2;
					DrawTrans.dstPosY = target.posY;
					DrawTrans.speedPosY = Speed(SHOOT_SPEED);
					DrawTrans.eulerRotZ = 0.0f;

				} else if (m_Dir == Define.eDir.Down) {
					DrawTrans.posX = attacker.posX;
					DrawTrans.posY = attacker.posY - attacker.height/2;
					DrawTrans.dstPosY = target.posY;
					// Down and Left use negative speeds, so each speed sign follows the direction
					// of travel.
					DrawTrans.speedPosY = Speed(-SHOOT_SPEED);
					DrawTrans.eulerRotZ = 180.0f;

				} else if (m_Dir == Define.eDir.Left) {
					DrawTrans.posX = attacker.posX - attacker.width/2;
					DrawTrans.posY = attacker.posY;
					DrawTrans.dstPosX = target.posX;
					DrawTrans.speedPosX = Speed(-SHOOT_SPEED);
					DrawTrans.eulerRotZ = 90.0f;

				} else if (m_Dir == Define.eDir.Right) {
					DrawTrans.posX = attacker.posX + attacker.width/2;
					DrawTrans.posY = attacker.posY;
					DrawTrans.dstPosX = target.posX;
					DrawTrans.speedPosX = Speed(SHOOT_SPEED);
					DrawTrans.eulerRotZ = 270.0f;
				}

				m_Step = eStep.WaitReach;

			// 届かない
			} else {
				Trans DrawTrans = m_DrawObj.transform.GetComponent<Trans>();
				Trans LaunchTrans = m_DrawObj.transform.FindChild("Launch").GetComponent<Trans>();
				SpriteRend CrossSpriteRend = m_DrawObj.transform.FindChild("Cross").GetComponent<SpriteRend>();

				_ChangeAttackPic(false);

				if (m_Dir == Define.eDir.Up) {
					DrawTrans.posX = attacker.posX;
					DrawTrans.posY = attacker.posY + attacker.height/2;
					LaunchTrans.eulerRotZ = 0.0f;

				} else if (m_Dir == Define.eDir.Down) {
					DrawTrans.posX = attacker.posX;
					DrawTrans.posY = attacker.posY - attacker.height/2;
					LaunchTrans.eulerRotZ = 180.0f;

				} else if (m_Dir == Define.eDir.Left) {
					DrawTrans.posX = attacker.posX - attacker.width/2;
					DrawTrans.posY = attacker.posY;
					LaunchTrans.eulerRotZ = 90.0f;

				} else if (m_Dir == Define.eDir.Right) {
					DrawTrans.posX = attacker.posX + attacker.width/2;
					DrawTrans.posY = attacker.posY;
					LaunchTrans.eulerRotZ = 270.0f;
				}

				// Cross fades from 0 to 1, and the FadeIn step waits for this fade to end.
				CrossSpriteRend.alpha      = 0.0f;
				CrossSpriteRend.dstAlpha   = 1.0f;
				CrossSpriteRend.speedAlpha = Speed(FADE_SPEED);

				m_Step = eStep.FadeIn;
			}

			// サウンド.
			if (m_WpType == ZenbeZo.eWeaponType.Gun) {
				Audio.GetClass().PlaySE("GunSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
			} else if (m_WpType == ZenbeZo.eWeaponType.Bow) {
				Audio.GetClass().PlaySE("BowSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
			} else {	// 投石.
				Audio.GetClass().PlaySE("SlingShotSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
			}
			

			return true;
		}

		//---------------------------------------------------------------------------
		// @brief アニメーション中か.
		// @return アニメーション中ならtrue.
		//---------------------------------------------------------------------------
		public bool IsAnimating() {
			// True from a successful Ready until WaitReach or FadeOut finishes.
			return (m_Step != eStep.None) ? true : false;
		}

		//---------------------------------------------------------------------------
		// @brief 攻撃エフェクトの表示を切り替え.
		// @param[in] isAttackable 攻撃可能かどうか.
		//---------------------------------------------------------------------------
		private void _ChangeAttackPic(bool isAttackable) {
			// Launch always gets the weapon sprite, requested with isAttackable true whatever the
			// argument is.
			string LaunchImgFileName = GetAtkEffectFileName(m_WpType, true);
			string LaunchSpriteName  = GetAtkEffectSpriteName(m_WpType, true);
			SpriteRend LaunchSpriteRend = m_DrawObj.transform.FindChild("Launch").GetComponent<SpriteRend>();
			LaunchSpriteRend.LoadMultiple(LaunchImgFileName, LaunchSpriteName);

			string CrossImgFileName = GetAtkEffectFileName(m_WpType, false);
			string CrossSpriteName  = GetAtkEffectSpriteName(m_WpType, false);
			SpriteRend CrossSpriteRend = m_DrawObj.transform.FindChild("Cross").GetComponent<SpriteRend>();
			// With a target, the Cross is hidden and never loaded. Without one, it gets the
			// non-attack sprite, because its names were requested with isAttackable false.
			if (isAttackable == true) {
				CrossSpriteRend.visible = false;
			} else {
				CrossSpriteRend.LoadMultiple(CrossImgFileName, CrossSpriteName);
			}
		}
	}
}
