/*
 * Builds an inspection pop-up for a hunter from a stAllParam set. The HunterUnit overload fills
 * that struct from the unit and forwards it, and the stAllParam overload instantiates the
 * InspectHT prefab and fills every label. HP is shown as the current value. Max HP, attack, hit
 * and evasion are totals worked out by stAllParam from the base stat plus weapon, accessory, pet
 * and the given cart ID. The weapon, accessory and pet sections each treat ID 0 as nothing
 * equipped and list that item's skills, drawing demerits in red.
 */
using UnityEngine;
using System.Collections.Generic;

using Hunting;
using ZenbeZo;
using Storage;
using System;
using Scene;
using Unit;
using static Unit.BattleParam;

namespace Hunting
{
	/// <summary>
	/// Hunter pop-up; unlike the enemy pop-up it has no deferred message, so every label is set
	/// inside Generate and there is no OnGUI step.
	/// </summary>
	public class InspectHTPopUp : Scene.PopUpBase
	{
		// コンストラクタ
		public InspectHTPopUp()
		{}

		// 撃破画面の作成
		public void Generate( Unit.HunterUnit ht, ushort cartID )
		{
			// Lets callers holding a HunterUnit reuse the struct-based overload; CopyTo fills
			// param through its out argument, and cartID is forwarded unchanged.
			stAllParam param;
			ht.param.CopyTo( out param );
			this.Generate( param, cartID );
		}

		// 撃破画面の作成
		public void Generate( stAllParam param, ushort cartID )
		{
			// 画面生成
	        m_PopUp = MonoBehaviour.Instantiate( Resources.Load("Hunting/Stage/Prefabs/InspectHT" ) ) as GameObject;
			// 座標の設定
	        m_PopUp.transform.localPosition = Vector3.zero;
			// ステップ移行
			SetFlag( FLAG_GENERATE );

			// 顔のセット
			Lib.SpriteRend face = m_PopUp.transform.FindChild("PopUp")
											  .FindChild("Face")
											  .GetComponent<Lib.SpriteRend>();
			// All hunter portraits come from one file; the sprite is chosen by weapon ID and face
			// index.
			face.LoadMultiple( Unit.HunterUnit.GetHunterFileName(),
								Unit.HunterUnit.GetHunterSpriteName( param.weaponID, param.faceIdx ),
								-1 );
			
			// 名前のセット
			UI.Label name = m_PopUp.transform.FindChild("PopUp")
											  .FindChild("Name")
											  .GetComponent<UI.Label>();
			name.text = ZenbeZo.ZenbeZoManager.GetName( param.unitID );

			// 閉じるボタンのセット
			UI.Button close = m_PopUp.transform.FindChild("PopUp")
												.FindChild("Cancel Button")
												.GetComponent<UI.Button>();
			// If the prefab has no button component here, no close callback is attached.
			if ( close != null )
			{
				close.pushedCallback = _ButtonCallback;
			}

			// 現在ＨＰ
			UI.Label hp = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("HP Value")
											.GetComponent<UI.Label>();
			// 最大ＨＰ
			UI.Label maxHP = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("MaxHP Value")
											.GetComponent<UI.Label>();
			// 計算
			int curHP = param.hp;
			// Only the maximum is combined with equipment and cart, while the current HP shows
			// param.hp as stored; unlike the attack, hit and evasion totals, this call gets no
			// extacy value.
			int totalHP = stAllParam.GetTotalHP(
				param.unitID,
				param.maxHP,
				param.weaponID,
				param.accessoryID,
				param.petID,
				cartID
				);
			hp.text = curHP.ToString();
			maxHP.text = totalHP.ToString();

			// 最終攻撃力
			UI.Label atk = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("Atk Value")
											.GetComponent<UI.Label>();
			// 最終命中力
			UI.Label hit = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("Hit Value")
											.GetComponent<UI.Label>();
			// 最終回避力
			UI.Label eva = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("Eva Value")
											.GetComponent<UI.Label>();
			// 計算
			int totalAtk = stAllParam.GetTotalAtk(
				param.unitID,
				param.atk,
				param.extacy,
				param.weaponID,
				param.accessoryID,
				param.petID,
				cartID
				);
			// Each total is computed from its own base stat with the same extacy, weapon,
			// accessory, pet and cart arguments.
			int totalHit = stAllParam.GetTotalHit(
				param.unitID,
				param.hit,
				param.extacy,
				param.weaponID,
				param.accessoryID,
				param.petID,
				cartID
				);
			int totalEva = stAllParam.GetTotalEva(
				param.unitID,
				param.eva,
				param.extacy,
				param.weaponID,
				param.accessoryID,
				param.petID,
				cartID
				);
			atk.text = totalAtk.ToString();
			hit.text = totalHit.ToString();
			eva.text = totalEva.ToString();

			// 装備武器
			Lib.SpriteRend weaponIcon = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Weapon")
											.FindChild("Icon")
											.GetComponent<Lib.SpriteRend>();
			UI.Label weaponName = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Weapon")
											.FindChild("Name")
											.GetComponent<UI.Label>();
			UI.Label weaponExplain = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Weapon")
											.FindChild("Explain")
											.GetComponent<UI.Label>();
			UI.Label weaponSkill0 = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Weapon")
											.FindChild("Skill0")
											.GetComponent<UI.Label>();
			UI.Label weaponSkill1 = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Weapon")
											.FindChild("Skill1")
											.GetComponent<UI.Label>();
			// 武器あるとき
			if ( param.weaponID != 0 )
			{
				// The icon is set visible in this branch because the no-weapon branch hides it,
				// and it is loaded by the weapon's item ID.
				weaponIcon.visible = true;
				weaponIcon.LoadMultiple( ItemStorage.GetItemFileName( (ushort)param.weaponID ),
												  ItemStorage.GetItemSpriteName( (ushort)param.weaponID ),
												  -1 );

				weaponName.text = ZenbeZoManager.GetName( param.weaponID );
				weaponExplain.text = ZenbeZoManager.GetExplain( param.weaponID );

				// 武器のスキル取得
				ZenbeZo.stWeaponData weapon = ZenbeZoManager.GetWeaponData( param.weaponID );
				// スキル
				ushort idSkill0 = ZenbeZoManager.GetSkillID( weapon.skill[0] );
				// A skill ID of 0 means the slot is empty; the branches below cover both slots
				// filled, only the first, only the second, and none.
				ushort idSkill1 = ZenbeZoManager.GetSkillID( weapon.skill[1] );
				if ( idSkill0 != 0 && idSkill1 != 0 )
				{
					ZenbeZo.stSkillData skill0 = ZenbeZoManager.GetSkillData( idSkill0 );
					ZenbeZo.stSkillData skill1 = ZenbeZoManager.GetSkillData( idSkill1 );
					weaponSkill0.text = ZenbeZoManager.GetExplain( idSkill0 );
					// A demerit skill is drawn in red, any other in white.
					if ( skill0.isDemerit  )
					{
						weaponSkill0.color = Color.red;
					}
					else
					{
						weaponSkill0.color = Color.white;
					}
					weaponSkill1.text = ZenbeZoManager.GetExplain( idSkill1 );
					if ( skill1.isDemerit  )
					{
						weaponSkill1.color = Color.red;
					}
					else
					{
						weaponSkill1.color = Color.white;
					}
				}
				else if ( idSkill0 != 0 )
				{
					ZenbeZo.stSkillData skill0 = ZenbeZoManager.GetSkillData( idSkill0 );
					weaponSkill0.text = ZenbeZoManager.GetExplain( idSkill0 );
					if ( skill0.isDemerit  )
					{
						weaponSkill0.color = Color.red;
					}
					else
					{
						weaponSkill0.color = Color.white;
					}
					weaponSkill1.text = "スキルなし";
					weaponSkill1.color = Color.gray;
				}
				else if ( idSkill1 != 0 )
				{
					// A lone second skill is shown in the Skill0 label so the list starts at the
					// top; for example, skills (none, X) show X and then スキルなし.
					ZenbeZo.stSkillData skill1 = ZenbeZoManager.GetSkillData( idSkill1 );
					weaponSkill0.text = ZenbeZoManager.GetExplain( idSkill1 );
					if ( skill1.isDemerit  )
					{
						weaponSkill0.color = Color.red;
					}
					else
					{
						weaponSkill0.color = Color.white;
					}
					weaponSkill1.text = "スキルなし";
					weaponSkill1.color = Color.gray;
				}
				else
				{
					weaponSkill0.text = "スキルなし";
					weaponSkill0.color = Color.gray;
					weaponSkill1.text = "スキルなし";
					weaponSkill1.color = Color.gray;
				}
			}
			else
			{
				// With no weapon the icon is hidden, the name reads なし and the other labels are
				// blanked, which sets this case apart from a weapon without skills, shown as スキルなし
				// in gray.
				weaponIcon.visible = false;
				weaponName.text = "なし";
				weaponExplain.text = string.Empty;
				weaponSkill0.text = string.Empty;
				weaponSkill1.text = string.Empty;
			}

			// 装備アクセ
			Lib.SpriteRend accessIcon = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Accessory")
											.FindChild("Icon")
											.GetComponent<Lib.SpriteRend>();
			UI.Label accessName = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Accessory")
											.FindChild("Name")
											.GetComponent<UI.Label>();
			UI.Label accessExplain = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Accessory")
											.FindChild("Explain")
											.GetComponent<UI.Label>();
			UI.Label accessSkill = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Accessory")
											.FindChild("Skill")
											.GetComponent<UI.Label>();
			// アクセあるとき
			if ( param.accessoryID != 0 )
			{
				accessIcon.visible = true;
				accessIcon.LoadMultiple( ItemStorage.GetItemFileName( (ushort)param.accessoryID ),
												  ItemStorage.GetItemSpriteName( (ushort)param.accessoryID ),
												  -1 );

				accessName.text = ZenbeZoManager.GetName( param.accessoryID );
				accessExplain.text = ZenbeZoManager.GetExplain( param.accessoryID );

				// アクセのスキル取得
				ZenbeZo.stAccessoryData accessory = ZenbeZoManager.GetAccessoryData( param.accessoryID );
				// スキル
				ushort idSkill = ZenbeZoManager.GetSkillID( accessory.skill );
				// The accessory has a single skill slot: ID 0 shows スキルなし in gray, otherwise its
				// explanation is drawn red for a demerit and white for any other skill.
				if ( idSkill != 0 )
				{
					ZenbeZo.stSkillData skill = ZenbeZoManager.GetSkillData( idSkill );
					accessSkill.text = ZenbeZoManager.GetExplain( idSkill );
					if ( skill.isDemerit  )
					{
						accessSkill.color = Color.red;
					}
					else
					{
						accessSkill.color = Color.white;
					}
				}
				else
				{
					accessSkill.text = "スキルなし";
					accessSkill.color = Color.gray;
				}
			}
			else
			{
				accessIcon.visible = false;
				accessName.text = "なし";
				accessExplain.text = string.Empty;
				accessSkill.text = string.Empty;
			}

			// 装備ペット
			Lib.SpriteRend petIcon = m_PopUp.transform.FindChild("PopUp")
											.FindChild("EquipPet")
											.FindChild("Icon")
											.GetComponent<Lib.SpriteRend>();
			UI.Label petName = m_PopUp.transform.FindChild("PopUp")
											.FindChild("EquipPet")
											.FindChild("Name")
											.GetComponent<UI.Label>();
			UI.Label petExplain = m_PopUp.transform.FindChild("PopUp")
											.FindChild("EquipPet")
											.FindChild("Explain")
											.GetComponent<UI.Label>();
			UI.Label petSkill0 = m_PopUp.transform.FindChild("PopUp")
											.FindChild("EquipPet")
											.FindChild("Skill0")
											.GetComponent<UI.Label>();
			UI.Label petSkill1 = m_PopUp.transform.FindChild("PopUp")
											.FindChild("EquipPet")
											.FindChild("Skill1")
											.GetComponent<UI.Label>();
			
			if ( param.petID != 0 )
			{
				petIcon.visible = true;
				petIcon.LoadMultiple( ItemStorage.GetItemFileName( (ushort)param.petID ),
												 ItemStorage.GetItemSpriteName( (ushort)param.petID ),
												 -1 );

				petName.text = ZenbeZoManager.GetName( param.petID );
				petExplain.text = ZenbeZoManager.GetExplain( param.petID );

				// ペットのスキル取得
				ZenbeZo.stPetData pet = ZenbeZoManager.GetPetData( param.petID );
				// スキル
				ushort idSkill0 = ZenbeZoManager.GetSkillID( pet.skill[0] );
				ushort idSkill1 = ZenbeZoManager.GetSkillID( pet.skill[1] );
				if ( idSkill0 != 0 && idSkill1 != 0 )
				{
					ZenbeZo.stSkillData skill0 = ZenbeZoManager.GetSkillData( idSkill0 );
					ZenbeZo.stSkillData skill1 = ZenbeZoManager.GetSkillData( idSkill1 );
					petSkill0.text = ZenbeZoManager.GetExplain( idSkill0 );
					if ( skill0.isDemerit  )
					{
						petSkill0.color = Color.red;
					}
					else
					{
						petSkill0.color = Color.white;
					}
					petSkill1.text = ZenbeZoManager.GetExplain( idSkill1 );
					if ( skill1.isDemerit  )
					{
						petSkill1.color = Color.red;
					}
					else
					{
						petSkill1.color = Color.white;
					}
				}
				else if ( idSkill0 != 0 )
				{
					ZenbeZo.stSkillData skill0 = ZenbeZoManager.GetSkillData( idSkill0 );
					petSkill0.text = ZenbeZoManager.GetExplain( idSkill0 );
					if ( skill0.isDemerit  )
					{
						petSkill0.color = Color.red;
					}
					else
					{
						petSkill0.color = Color.white;
					}
					petSkill1.text = "スキルなし";
					petSkill1.color = Color.gray;
				}
				else if ( idSkill1 != 0 )
				{
					// As with the weapon, a lone second skill fills petSkill0.
					ZenbeZo.stSkillData skill1 = ZenbeZoManager.GetSkillData( idSkill1 );
					petSkill0.text = ZenbeZoManager.GetExplain( idSkill1 );
					if ( skill1.isDemerit  )
					{
						petSkill0.color = Color.red;
					}
					else
					{
						petSkill0.color = Color.white;
					}
					petSkill1.text = "スキルなし";
					petSkill1.color = Color.gray;
				}
				else
				{
					petSkill0.text = "スキルなし";
					petSkill0.color = Color.gray;
					petSkill1.text = "スキルなし";
					petSkill1.color = Color.gray;
				}
			}
			else
			{
				// With no pet, the section is blanked the same way as the weapon and accessory
				// sections.
				petIcon.visible = false;
				petName.text = "なし";
				petExplain.text = string.Empty;
				petSkill0.text = string.Empty;
				petSkill1.text = string.Empty;
			}
			
			// アニメ初期化
			_InitAnim();
		}

		// 閉じる処理
		private void _ButtonCallback( int id )
		{
			// Presses while IsAnimated is true are ignored and the button id is unused; otherwise
			// the callback gets null, the cancel sound plays and the step moves to CloseReady.
			if ( IsAnimated() ){ return; }
			// コールバック
			m_SelectedCallback( null );
			// SE再生
			Lib.Audio.GetClass().PlaySE( "CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );  
			// ステップ移行
			m_Step = eStep.CloseReady;
		}
	 }
}
