/*
 * Builds an inspection pop-up for one enemy unit. Generate instantiates the InspectEN prefab,
 * looks up the enemy's data through ZenbeZoManager and fills the face, name, stats, food effect,
 * drop materials, egg and reaction labels. Face, name, HP, max HP and attack are always shown.
 * Most other details are masked with ?? or ??? or left blank until the enemy's library entry is
 * open. The explanation text is not drawn in Generate. It is stored in m_DrawMsg, and the next
 * OnGUI splits it into lines, writes them to the Line labels and clears the field, so OnGUI draws
 * nothing until Generate has run.
 */
using UnityEngine;
using System.Collections.Generic;

using Hunting;
using ZenbeZo;
using System;
using Scene;
using Unit;

namespace Hunting
{
    /// <summary>
    /// Enemy pop-up; m_PopUp, SetFlag, the step, m_SelectedCallback, IsAnimated and _InitAnim are
    /// not declared here and come through Scene.PopUpBase.
    /// </summary>
    public class InspectENPopUp : Scene.PopUpBase
    {
        /// <summary>
        /// The line count passed to MsgUnit.SetMsg; the same count decides how many Line labels
        /// OnGUI looks up, so the prefab needs Line0 up to Line3.
        /// </summary>
        private const int EXPLAIN_MSG_LINE_NUM = 4;
        /// <summary>
        /// Width and font size are passed to SetMsg together with the line count each time a
        /// message is pending.
        /// </summary>
        private const int EXPLAIN_MSG_WIDTH = 500;
        private const int EXPLAIN_MSG_FONT_SIZE = 24;
		// 表示に使用するメッセージ
		private string m_DrawMsg = null;
		// 表示に使用するメッセージ構造体
		private Msg.MsgUnit m_MsgDivide = new Msg.MsgUnit();
        
        // コンストラクタ
        public InspectENPopUp()
        { }

        // OnGUI()
        public void OnGUI()
        {
			// メッセージ未設定なら処理しない
			if ( m_DrawMsg == null )
			{
				// Generate sets m_DrawMsg and this method clears it after drawing, so the labels
				// are written once per Generate rather than on every GUI event.
				return;
			}
			// メッセージの設定
			m_MsgDivide.SetMsg( m_DrawMsg, EXPLAIN_MSG_LINE_NUM, EXPLAIN_MSG_WIDTH, EXPLAIN_MSG_FONT_SIZE );

			// ラベル格納器の作成
			List<UI.Label> labels = new List<UI.Label>();
			for ( int i=0; i < EXPLAIN_MSG_LINE_NUM; i++ )
			{
				// Labels are found by name under PopUp/Explain Window; for example, i = 2 looks up
				// Line2.
				string name = "Line"+i.ToString();
				UI.Label label = m_PopUp.transform.FindChild("PopUp")
									.FindChild("Explain Window")
									.FindChild(name)
									.GetComponent<UI.Label>();
				labels.Add( label );
			}

			// 描画
			for ( int i=0; i < labels.Count; i++ )
			{
				UI.Label label = labels[i];
				// Labels past the number of divided lines get empty text, so a two-line message
				// leaves Line2 and Line3 blank.
				if ( i < m_MsgDivide.msgLine )
				{
					label.text = m_MsgDivide[i];
				}
				else
				{
					label.text = string.Empty;
				}
			}

			// メッセージ削除
			m_DrawMsg = null;
        }

        // 雑魚の調査
        public void Generate( Unit.EnemyUnit en )
        {
			// 画面生成
	        m_PopUp = MonoBehaviour.Instantiate( Resources.Load("Hunting/Stage/Prefabs/InspectEN" ) ) as GameObject;
			// 座標の設定
	        m_PopUp.transform.localPosition = Vector3.zero;
			// ステップ移行
			SetFlag( FLAG_GENERATE );

			// データ取得
			ZenbeZo.stEnemyData enData = ZenbeZo.ZenbeZoManager.GetEnemyData( en.zenbeZo );

			// 顔のセット
			Lib.SpriteRend face = m_PopUp.transform.FindChild("PopUp")
											  .FindChild("Face")
											  .GetComponent<Lib.SpriteRend>();
			int enemyIdx = ZenbeZo.ZenbeZoManager.GetEnemyIdx( en.zenbeZo );
			// The enemy index from ZenbeZoManager is cast to the enemy enum to pick both the
			// sprite file and the sprite name.
			face.LoadMultiple( Unit.EnemyUnit.GetEnemyFileName( (eEnemy)enemyIdx ),
								Unit.EnemyUnit.GetEnemySpriteName( (ZenbeZo.eEnemy)enemyIdx ),
								-1 );
			
			// 名前のセット
			UI.Label name = m_PopUp.transform.FindChild("PopUp")
											  .FindChild("Name")
											  .GetComponent<UI.Label>();
			name.text = ZenbeZo.ZenbeZoManager.GetName( en.zenbeZo );

			// 閉じるボタンのセット
			UI.Button close = m_PopUp.transform.FindChild("PopUp")
												.FindChild("Cancel Button")
												.GetComponent<UI.Button>();
			// If the prefab has no button component here, no close callback is attached.
			if ( close != null )
			{
				close.pushedCallback = _ButtonCallback;
			}

			// 伏せ音玉の表示
			Lib.SpriteRend hide = m_PopUp.transform.FindChild("PopUp")
											  .FindChild("Hide")
											  .GetComponent<Lib.SpriteRend>();
			string hideTreasureSpriteName = null;
			// There are three states: a unit not yet inspected shows the unknown-treasure sprite,
			// an inspected unit with a hidden treasure shows the target sprite, and an inspected
			// unit without one hides the sprite.
			if ( !en.IsInspected() )
			{
				hideTreasureSpriteName = "InspectENPopUpParts_UnknownTR";
				hide.LoadMultiple( "Hunting/Stage/Textures/InspectENPopUpParts",
									hideTreasureSpriteName,
									-1 );
			}
			else if ( en.isHideTreasure )
			{
				hideTreasureSpriteName = "InspectENPopUpParts_TargetTR";
				hide.LoadMultiple( "Hunting/Stage/Textures/InspectENPopUpParts",
									hideTreasureSpriteName,
									-1 );
			}
			else
			{
				hide.visible = false;
			}

			// 味の表示
			UI.Label foodInfo = m_PopUp.transform.FindChild("PopUp")
											 .FindChild("Food Info")
											 .GetComponent<UI.Label>();
			String drawInfo = String.Empty;
			if ( en.IsLibraryOpen() )
			{
				if ( enData.foodPt > 0 )
				{
					drawInfo += "食料 +" + enData.foodPt.ToString() + "　";
				}
				else if ( enData.foodPt < 0 )
				{
					drawInfo += "食料 " + enData.foodPt.ToString() + "　";
				}
				if ( enData.recovery > 0 )
				{
					drawInfo += "体力 +" + enData.recovery.ToString();
				}
				else if ( enData.recovery < 0 )
				{
					drawInfo += "体力 " + enData.recovery.ToString();
				}
			}
			else
			{
				// A closed entry replaces both effects with a single placeholder line.
				drawInfo = "一体どんな味だろう…？";
			}
			foodInfo.text = drawInfo;
			
			// ペットＬｖ
			UI.Label petLv = m_PopUp.transform.FindChild("PopUp")
											  .FindChild("Param")
											  .FindChild("PetLv Value")
											  .GetComponent<UI.Label>();
			// The pet level appears only when the enemy has a pet, its library entry is open and
			// trainingLv is above zero; every other case shows ??.
			if ( enData.pet != ePet.None )
			{
				ZenbeZo.stPetData pet = ZenbeZoManager.GetPetDataFromIdx( (int)enData.pet );

				if ( en.IsLibraryOpen() )
				{
					if ( pet.trainingLv > 0 )
					{
						petLv.text = pet.trainingLv.ToString();
					}
					else
					{
						petLv.text = "??";
					}
				}
				else
				{
					petLv.text = "??";
				}
			}
			else
			{
				petLv.text = "??";
			}

			// 今のＨＰ
			UI.Label hp = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("HP Value")
											.GetComponent<UI.Label>();
			// HP, max HP and attack are shown even with the library closed, while movement, hit
			// and evasion below are masked.
			hp.text = en.param.hp.ToString();

			// 最大ＨＰ
			UI.Label maxHP = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("MaxHP Value")
											.GetComponent<UI.Label>();
			maxHP.text = en.param.maxHP.ToString();
			
			// 今の移動力
			UI.Label mov = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("Mov Value")
											.GetComponent<UI.Label>();
			if ( en.IsLibraryOpen() )
			{
				mov.text = en.param.mov.ToString();
			}
			else
			{
				mov.text = "??";
			}

			// 攻撃力
			UI.Label atk = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("Atk Value")
											.GetComponent<UI.Label>();
			atk.text = en.param.atk.ToString();
			
			// 命中力
			UI.Label hit = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("Hit Value")
											.GetComponent<UI.Label>();
			if ( en.IsLibraryOpen() )
			{
				hit.text = en.param.hit.ToString();
			}
			else
			{
				hit.text = "??";
			}

			// 回避力
			UI.Label eva = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Param")
											.FindChild("Eva Value")
											.GetComponent<UI.Label>();
			if ( en.IsLibraryOpen() )
			{
				eva.text = en.param.eva.ToString();
			}
			else
			{
				eva.text = "??";
			}

			// ありあまる限り
			ushort normalMatID = ZenbeZoManager.GetMaterialID( enData.normal );
			UI.Label normalMat = m_PopUp.transform.FindChild("PopUp")
											 .FindChild("Treasure Window")
											 .FindChild("NMat Name")
											 .GetComponent<UI.Label>();
			if ( en.IsLibraryOpen() )
			{
				normalMat.text = ZenbeZoManager.GetName( normalMatID );
			}
			else
			{
				normalMat.text = "???";
			}
			// 値段
			ZenbeZo.stMaterialData normalMatData = ZenbeZoManager.GetMaterialData( normalMatID );
			// The trade-in price is derived from the material's price even when the library is
			// closed, but the label then shows ???貫 instead.
			int price = Storage.ItemStorage.GetTradeInPrice(normalMatData.price);
			UI.Label nMatPrice = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Treasure Window")
											.FindChild("NMat Price")
											.GetComponent<UI.Label>();
			if ( en.IsLibraryOpen() )
			{
				nMatPrice.text = price.ToString()+"貫";
			}
			else
			{
				nMatPrice.text = "???貫";
			}

			// まれに秘める財
			ushort rareMatID = ZenbeZoManager.GetMaterialID( enData.rare );
			UI.Label rareMat = m_PopUp.transform.FindChild("PopUp")
											 .FindChild("Treasure Window")
											 .FindChild("RMat Name")
											 .GetComponent<UI.Label>();
			if ( en.IsLibraryOpen() )
			{
				rareMat.text = ZenbeZoManager.GetName( rareMatID );
			}
			else
			{
				rareMat.text = "???";
			}

			// 卵
			UI.Label egg = m_PopUp.transform.FindChild("PopUp")
											 .FindChild("Treasure Window")
											 .FindChild("Egg Name")
											 .GetComponent<UI.Label>();
			// No pet, or a pet without an egg, shows なし; a pet with a closed library entry shows
			// ??? whatever its egg is.
			if ( enData.pet != ePet.None )
			{
				ZenbeZo.stPetData pet = ZenbeZoManager.GetPetDataFromIdx( (int)enData.pet );

				// This check goes through the library singleton by enData.zenbeZo, unlike the
				// other fields which ask the unit through en.IsLibraryOpen().
				if ( Storage.Library.GetInstance().IsLibraryOpen( enData.zenbeZo ) )
				{
					if ( pet.egg != ZenbeZo.eMaterial.None )
					{
						ushort eggID = ZenbeZoManager.GetMaterialID( pet.egg );
						egg.text = ZenbeZoManager.GetName( eggID );
					}
					else
					{
						egg.text = "なし";
					}
				}
				else
				{
					egg.text = "???";
				}
			}
			else
			{
				egg.text = "なし";
			}

			// 説明メッセージ
			if ( en.IsLibraryOpen() )
			{
				// Stored, not drawn here; the next OnGUI divides and displays it, and a closed
				// entry gets a fixed unknown-details text.
				m_DrawMsg = enData.explain;
			}
			else
			{
				m_DrawMsg = "詳細不明";
			}

			// 反応テキスト
			UI.Label rct = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Explain Window")
											.FindChild("ReactRate")
											.GetComponent<UI.Label>();
			UI.Label rcm = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Explain Window")
											.FindChild("ReactMove")
											.GetComponent<UI.Label>();
			UI.Label rca = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Explain Window")
											.FindChild("ReactAttack")
											.GetComponent<UI.Label>();
			UI.Label rcs = m_PopUp.transform.FindChild("PopUp")
											.FindChild("Explain Window")
											.FindChild("ReactSound")
											.GetComponent<UI.Label>();
			if ( en.IsLibraryOpen() )
			{
				// 逃げ
				if ( enData.reactRate >= 700 )
				{
					// The flight reaction falls into four bands: 700 and above, 500 to 699, 1 to
					// 499, and 0 or below; for example, reactRate 600 falls in the second band.
					rct.text = "・「臆病」な性格";
					rct.color = new Vector4( 0.3f, 1.0f, 0.6f, 1.0f );
				}
				else if ( enData.reactRate >= 500 )
				{
					rct.text = "・「注意深い」性格";
					rct.color = new Vector4( 0.3f, 1.0f, 0.6f, 1.0f );
				}
				else if ( enData.reactRate > 0 )
				{
					rct.text = "・「動じない」性格";
					rct.color = new Vector4( 0.3f, 1.0f, 0.6f, 1.0f );
				}
				else
				{
					rct.text = "・「勇敢」な性格";
					rct.color = new Vector4( 0.3f, 1.0f, 0.6f, 1.0f );
				}
        
				// 移動感知
				if ( enData.movReact >= 2 )
				{
					// Each sense level maps 2 or more to red, exactly 1 to white, and anything
					// else, including negatives, to the third color; the attack and trap reactions
					// below use the same bands.
					rcm.text = "・人の気配に過敏";
					rcm.color = new Vector4( 1.0f, 0.3f, 0.3f, 1.0f );
				}
				else if ( enData.movReact == 1 )
				{
					rcm.text = "・人の気配に敏感";
					rcm.color = Color.white;
				}
				else
				{
					rcm.text = "・人の気配に鈍感";
					rcm.color = new Vector4( 0.3f, 0.8f, 0.9f, 1.0f );
				}
        
				// 攻撃感知
				if ( enData.atkReact >= 2 )
				{
					rca.text = "・敵意に過敏";
					rca.color = new Vector4( 1.0f, 0.3f, 0.3f, 1.0f );
				}
				else if ( enData.atkReact == 1 )
				{
					rca.text = "・敵意に敏感";
					rca.color = Color.white;
				}
				else
				{
					rca.text = "・敵意に鈍感";
					rca.color = new Vector4( 0.3f, 0.8f, 0.9f, 1.0f );
				}
        
				// 罠感知
				if ( enData.trapReact >= 2 )
				{
					rcs.text = "・物音に過敏";
					rcs.color = new Vector4( 1.0f, 0.3f, 0.3f, 1.0f );
				}
				else if ( enData.trapReact == 1 )
				{
					rcs.text = "・物音に敏感";
					rcs.color = Color.white;
				}
				else
				{
					rcs.text = "・物音に鈍感";
					rcs.color = new Vector4( 0.3f, 0.8f, 0.9f, 1.0f );
				}
			}
			else
			{
				// With the entry closed, all four reaction labels are blanked.
				rct.text = string.Empty;
				rcm.text = string.Empty;
				rca.text = string.Empty;
				rcs.text = string.Empty;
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
            m_SelectedCallback(null);
            // SE再生
			Lib.Audio.GetClass().PlaySE( "CancelSE",Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );  
			// ステップ移行
			m_Step = eStep.CloseReady;
        }
    }
}
