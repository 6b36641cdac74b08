/*
 * Builds the door pop-up for one stage type and routes its button presses. Generate instantiates
 * the Door prefab and stores the stage type that every later start-stage lookup uses. It then
 * fills the header, the Ajinotomo button and count, and the four area slots, and starts the
 * opening animation through the PopUpBase helpers. Each unlocked area slot keeps its capture and
 * material icons dimmed unless the next cart still needs a material that an enemy with an open
 * library entry can give in that area's stages. Presses are ignored while animating, and area
 * presses hand the chosen start stage to the hunting scene.
 */
using UnityEngine;
using UI;

namespace WorldMap
{
	public class DoorPopUp : Scene.PopUpBase
	{
		/// <summary>
		/// Order matters: _ButtonCallback casts the pressed button's int id to this enum, so ids 0
		/// and 1 are Return and Ajinotomo, and 2 to 5 are the four area slots.
		/// </summary>
		private enum eButton
		{
			Return,
			Ajinotomo,
			Area0,
			Area1,
			Area2,
			Area3,
		}

		/// <summary>
		/// Compared against an int loop counter, so the area loop in Generate runs for i = 0, 1, 2
		/// and 3.
		/// </summary>
		private const float SUB_STAGE_MAX = 4.0f;			//エリアの最大数
		private const float MAT_ICON_ALPHA = 0.2f;			//キャプチャがターゲットに存在しなかった場合のアイコンアルファ
		private const int CART_MATERIAL_MAX = 4;			//カートの素材数
		private const int ENCOUNTER_MAX = 6;				//ステージの敵の数

		/// <summary>
		/// Set by Generate before the area loop; _GetStartStage reads it, so both the slot texts
		/// and later area presses resolve stages of this type.
		/// </summary>
		private ZenbeZo.eStageType					m_StageType = ZenbeZo.eStageType.None;

		public DoorPopUp()
		{
		}

		public void Generate(ZenbeZo.eStageType stageType)
		{
			//ポップアップ生成
			{
				m_PopUp = Object.Instantiate(Resources.Load("WorldMap/Prefabs/Door")) as GameObject;
				m_PopUp.transform.localPosition = Vector3.zero;
				SetFlag(FLAG_GENERATE);
			}

			m_StageType = stageType;

			//エリア名
			{
				Lib.SpriteRend sprite = m_PopUp.transform.FindChild("PopUp").FindChild("Area Name").GetComponent<Lib.SpriteRend>();
				// The stage type's integer value becomes two upper-case hex digits, e.g. type 10
				// gives the sprite name AreaName_0A.
				string fileName = "AreaName_" + ((int)stageType).ToString("X2");
				sprite.LoadMultiple("WorldMap/Textures/AreaName", fileName);
			}

			//戻るボタン
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("Return Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;
			}

			//万能もとボタン
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("PowerUp Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;

				//すでに適用されていた場合はボタンを使用済みの表示にする
				if(Storage.ItemStorage.GetInstance().IsAjiBoost())
				{
					// The same sprite is used for the default and pushed states, so the button no
					// longer changes when pressed; _ButtonCallback also ignores this button while
					// the boost is active.
					Sprite activeSprite = Lib.TextureResource.LoadAtlas("WorldMap/Textures/DoorPopUpParts", "DoorPopUpParts_UsedAjinotomo");
					button.defaultSprite = activeSprite;
					button.pushedSprite = activeSprite;
				}
			}

			//万能もと所持数
			{
				Label label = m_PopUp.transform.FindChild("PopUp").FindChild("PowerUpNum Text").GetComponent<Label>();
				label.text = "残 " + Storage.ItemStorage.GetInstance().GetAjinotomo().ToString() + "個";
			}

			//ステージ背景とエリア
			{
				Lib.SpriteRend stageBG = m_PopUp.transform.FindChild("PopUp").FindChild("Stage BG").GetComponent<Lib.SpriteRend>();
				// The background always uses sub-stage index 0 of the stage type, whichever areas
				// are unlocked.
				string fileName = Storage.ProcessManager.GetStageBGFileName(m_StageType, 0);
				stageBG.LoadSingle(fileName);

				for(int i = 0; i < SUB_STAGE_MAX; ++i)
				{
					// i = 0 maps to Area0 and i = 3 to Area3, so _GetStartStage returns the start
					// stage of sub-stage i.
					eButton btn = (eButton)((int)eButton.Area0 + i);
					ushort stageID = _GetStartStage(btn);

					string parentName = "Area" + i.ToString();

					//エリアボタン
					Button button = m_PopUp.transform.FindChild("PopUp").FindChild(parentName).FindChild("Button").GetComponent<Button>();
					button.pushedCallback = _ButtonCallback;

					//エリア名
					string str = ZenbeZo.ZenbeZoManager.GetSubStageName(stageID);
					Label areaName = m_PopUp.transform.FindChild("PopUp").FindChild(parentName).FindChild("Explain").GetComponent<Label>();
					areaName.text = "「" + str.ToString() + "」から開始します。";

					//難易度
					string star = ZenbeZo.ZenbeZoManager.GetSubStageDifficultyStar(stageID);
					Label difficulty = m_PopUp.transform.FindChild("PopUp").FindChild(parentName).FindChild("Difficulty").GetComponent<Label>();
					difficulty.text = "難易度：" + star;

					//キャプチャ・素材アイコン
					Lib.SpriteRend captureIcon = m_PopUp.transform.FindChild("PopUp").FindChild(parentName).FindChild("Capture").GetComponent<Lib.SpriteRend>();
					// Both icons start dimmed; only the material check below can raise them to
					// full opacity.
					captureIcon.alpha = MAT_ICON_ALPHA;
					Lib.SpriteRend sourceIcon = m_PopUp.transform.FindChild("PopUp").FindChild(parentName).FindChild("Material").GetComponent<Lib.SpriteRend>();
					sourceIcon.alpha = MAT_ICON_ALPHA;

					//開放済みかチェック
					if(false == Storage.ProcessManager.IsOpenCheckPoint(Storage.ProcessManager.GetInstance().process, m_StageType, i))
					{
						// Locked slot: the button stops taking touches and every visible part is
						// hidden; continue skips the material check, so the hidden icons stay at
						// 0.2 alpha.
						button.touchable = false;
						areaName.visible = false;
						difficulty.visible = false;
						Lib.SpriteRend frame = m_PopUp.transform.FindChild("PopUp").FindChild(parentName).FindChild("Frame").GetComponent<Lib.SpriteRend>();
						frame.visible = false;
						captureIcon.visible = false;
						sourceIcon.visible = false;
						continue;
					}

					//次のカートに必要な未所持の素材がステージに存在する場合はアイコンを不透明にする
					ushort modelID = Storage.ItemStorage.GetInstance().cart;

					ushort nextCartID = ZenbeZo.ZenbeZoManager.GetNextCartID(modelID);
					// A next cart ID of 0 is treated as no further cart, leaving both icons
					// dimmed.
					if(0 != nextCartID)
					{
						ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData(nextCartID);

						bool isCaptureExistInStage = false;
						bool isMaterialExistInStage = false;

						for(int matIdx = 0; matIdx < CART_MATERIAL_MAX; ++matIdx)
						{
							// Empty material slots are skipped, so a cart with fewer than four
							// materials is handled.
							if(cartData.material[matIdx] == ZenbeZo.eMaterial.None)	{ continue; }

							ZenbeZo.stMaterialData matData = ZenbeZo.ZenbeZoManager.GetMaterialDataFromIdx((int)cartData.material[matIdx]);
							// Worked example: a cart needing 3 of a material while 2 are stacked
							// still counts it as missing; with 3 or more stacked it is skipped and
							// cannot light an icon.
							int ownNum = Storage.ItemStorage.GetInstance().GetStackItemNum(matData.zenbeZo);

							//ストック済
							if(cartData.matNum[matIdx] <= ownNum) { continue; }

							//未ストック
							if(matData.type == ZenbeZo.eMaterialType.Capture)
							{
								// A Capture-type material can only light the capture icon and a
								// Source-type one only the material icon; any other type lights
								// neither.
								if(_IsCaptureExistInStage(cartData.material[matIdx], stageID))
								{
									isCaptureExistInStage = true;
								}
							}
							else if(matData.type == ZenbeZo.eMaterialType.Source)
							{
								if(_IsMaterialExistInStage(cartData.material[matIdx], stageID))
								{
									isMaterialExistInStage = true;
								}
							}
						}

						// One missing material found in this area is enough to show the matching
						// icon fully opaque.
						if(isCaptureExistInStage)
						{
							captureIcon.alpha = 1.0f;
						}
						if(isMaterialExistInStage)
						{
							sourceIcon.alpha = 1.0f;
						}
					}
				}
			}

			//ポップアップを伸ばす演出
			_InitAnim();
		}

		//万能もと使用処理
		public void UseAjinotomo()
		{
			// With no Ajinotomo left nothing changes: no save data, analytics or button update.
			if(Storage.ItemStorage.GetInstance().GetAjinotomo() <= 0)
			{
				return;
			}

			//セーブデータ更新
			Storage.ItemStorage.GetInstance().AddAjinotomo(-1);
			// The count drops by one and the boost flag is set together; Generate and
			// _ButtonCallback both read IsAjiBoost to show the used sprite and to block a second
			// use.
			Storage.ItemStorage.GetInstance().SetAjiBoost(true);

			//アナリティクス
			{
				// The event is wrapped in PostStart and PostEnd, in that order.
				Analyze.PlayerAnalyze.GetClass().PostStart();
				Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.Ajinotomo, 0, "Door");
				Analyze.PlayerAnalyze.GetClass().PostEnd();
			}

			//ボタンの見た目を変える
			Button button = m_PopUp.transform.FindChild("PopUp").FindChild("PowerUp Button").GetComponent<Button>();
			Sprite activeSprite = Lib.TextureResource.LoadAtlas("WorldMap/Textures/DoorPopUpParts", "DoorPopUpParts_UsedAjinotomo");
			button.defaultSprite = activeSprite;
			button.pushedSprite = activeSprite;

			//万能もと所持数を更新
			Label label = m_PopUp.transform.FindChild("PopUp").FindChild("PowerUpNum Text").GetComponent<Label>();
			// Read after the decrement, so a stock of 3 now shows 残 2個.
			label.text = "残 " + Storage.ItemStorage.GetInstance().GetAjinotomo().ToString() + "個";
		}

		private void _ButtonCallback(int id)
		{
			//演出中は押せない
			if(true == IsAnimated())
			{
				return;
			}

			eButton btn = (eButton)id;
			switch(btn)
			{
			case eButton.Return:
				Lib.Audio.GetClass().PlaySE("CancelSE");
				// Only sets the step to CloseReady; the pop-up is not destroyed here.
				m_Step = Scene.PopUpBase.eStep.CloseReady;
				break;
			case eButton.Ajinotomo:
				// Once the boost is active the press does nothing; otherwise it is only reported
				// as Ajinotomo to the selection callback, and the stock is not changed here.
				if(false == Storage.ItemStorage.GetInstance().IsAjiBoost())
				{
					m_SelectedCallback("Ajinotomo");
				}
				break;
			case eButton.Area0:
			case eButton.Area1:
			case eButton.Area2:
			case eButton.Area3:
				ushort stageID = _GetStartStage(btn);
				// A start stage of 0 is treated as none, so the press is ignored.
				if(0 != stageID)
				{
					// The start stage is stored before the selection callback fires with null.
					Hunting.HuntingScene.SetStartStage(stageID);
					m_SelectedCallback(null);
				}
				break;
			default:
				break;
			}
		}

		//表示位置に対応するスタートステージを取得する
		private ushort _GetStartStage(eButton btn)
		{
			// Stays 0 for Return and Ajinotomo, which callers treat as no stage.
			ushort stageID = 0;
			if(btn == eButton.Area0)
			{
				stageID = Storage.ProcessManager.GetStartStage(m_StageType, 0);	//０
			}
			else if(btn == eButton.Area1)
			{
				stageID = Storage.ProcessManager.GetStartStage(m_StageType, 1);	//１
			}
			else if(btn == eButton.Area2)
			{
				stageID = Storage.ProcessManager.GetStartStage(m_StageType, 2);	//２
			}
			else if(btn == eButton.Area3)
			{
				stageID = Storage.ProcessManager.GetStartStage(m_StageType, 3);	//３
			}

			return stageID;
		}

		//キャプチャがステージのターゲットとして存在する場合はtrue
		private bool _IsCaptureExistInStage(ZenbeZo.eMaterial capture, ushort stageID)
		{
			// The start stage is derived again from the given stage's type and sub-stage index
			// rather than used as given.
			ZenbeZo.eStageType stageType = ZenbeZo.ZenbeZoManager.GetStageType(stageID);
			int stageIdx = ZenbeZo.ZenbeZoManager.GetSubStageIdx(stageID);

			ushort startStageID = Storage.ProcessManager.GetStartStage(stageType, stageIdx);

			bool isTarget = false;
			ushort checkStageID = startStageID;
			// Walks consecutive stage IDs from the start stage and stops after the first
			// MonsterZone stage, which is itself checked; a match only ends the enemy loop, so the
			// walk still goes on to that stage.
			while(true)
			{
				ZenbeZo.stStageData stageData = ZenbeZo.ZenbeZoManager.GetStageData(checkStageID);

				for(int i = 0; i < ENCOUNTER_MAX; ++i)
				{
					// Empty encounter slots are skipped, and so are enemies whose library entry is
					// not open, so only those enemies can light an icon.
					if(stageData.enemy[i] == ZenbeZo.eEnemy.None) { continue; }
					ushort enemyID = ZenbeZo.ZenbeZoManager.GetEnemyID(stageData.enemy[i]);
					if(false == Storage.Library.GetInstance().IsLibraryOpen(enemyID)) { continue; }

					ZenbeZo.stEnemyData enemyData = ZenbeZo.ZenbeZoManager.GetEnemyData(enemyID);
					if(enemyData.capture == capture)
					{
						isTarget = true;
						break;
					}
				}

				if(stageData.areaType == ZenbeZo.eAreaType.MonsterZone)
				{
					break;
				}
				checkStageID++;
			}

			return isTarget;
		}

		//素材がステージのターゲットとして存在する場合はtrue
		private bool _IsMaterialExistInStage(ZenbeZo.eMaterial material, ushort stageID)
		{
			// Same walk as _IsCaptureExistInStage, but it compares each enemy's rare value with
			// the material instead of its capture.
			ZenbeZo.eStageType stageType = ZenbeZo.ZenbeZoManager.GetStageType(stageID);
			int stageIdx = ZenbeZo.ZenbeZoManager.GetSubStageIdx(stageID);

			ushort startStageID = Storage.ProcessManager.GetStartStage(stageType, stageIdx);

			bool isTarget = false;
			ushort checkStageID = startStageID;
			while(true)
			{
				ZenbeZo.stStageData stageData = ZenbeZo.ZenbeZoManager.GetStageData(checkStageID);

				for(int i = 0; i < ENCOUNTER_MAX; ++i)
				{
					if(stageData.enemy[i] == ZenbeZo.eEnemy.None) { continue; }
					ushort enemyID = ZenbeZo.ZenbeZoManager.GetEnemyID(stageData.enemy[i]);
					if(false == Storage.Library.GetInstance().IsLibraryOpen(enemyID)) { continue; }

					ZenbeZo.stEnemyData enemyData = ZenbeZo.ZenbeZoManager.GetEnemyData(enemyID);
					if(enemyData.rare == material)
					{
						isTarget = true;
						break;
					}
				}

				if(stageData.areaType == ZenbeZo.eAreaType.MonsterZone)
				{
					break;
				}
				checkStageID++;
			}

			return isTarget;
		}
	}
}
