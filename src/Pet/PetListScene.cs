/*
 * Runs the scene that lists the player's pets eight per page and lets the player inspect, release
 * or make room for them. Start wires every button to _ButtonCallback and draws page 0; that
 * callback acts only in main mode. m_Page and m_SelectedBtn are shared state: selecting a slot
 * stores its button, the status panel and Release button follow it, and _PopConfirmWindow and
 * _ReleaseCallback turn it back into a list index as page*8 + (id-100). Yes/no answers return
 * through _ReleaseCallback, _ExpandCallback and _KakinJumpCallback, which change storage and
 * redraw with _CheckListDisplay.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;
using Lib;
using Storage;
using ZenbeZo;
using Unit;

namespace Pet
{
    //========================================================================
    public class PetListScene : Scene.SceneBase
    {
		//=====================================================================
		#region Constants

        public const int EXPAND_TICKET_NUM = 1;

		/// <summary>
		/// Slots per page; the List0 to List7 children, the highlight array and the page math all
		/// rely on this being 8.
		/// </summary>
		public const int PET_LIST_NUM_IN_PAGE = 8;

		//=====================================================================
        #endregion
        #region Private Members

        private Alert.AlertPopUp m_Alert;

        /// <summary>
        /// Zero-based page shown; every list index on screen is m_Page*8 plus the slot.
        /// </summary>
        private int m_Page = 0;

        /// <summary>
        /// Currently highlighted list button, or None; the release confirmation and release itself
        /// read the pet index from it.
        /// </summary>
        private eButton m_SelectedBtn = eButton.None;

		//-------------------------------------------------------------------------
		#endregion
        #region Unity_Functions
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
		public override void Awake()
        {
            base.Awake();
        }

		//---------------------------------------------------------------------
		public override void Start()
        {
            // The alert pop-up is a component on the same object and hosts every confirmation and
            // message in this scene.
            m_Alert = GetComponent<Alert.AlertPopUp>();

            m_Page = 0;

            Button retBut = gameObject.transform.FindChild("Return").GetComponent<Button>();
            retBut.pushedCallback = _ButtonCallback;

            Button expandBut = gameObject.transform.FindChild("Expand").GetComponent<Button>();
            expandBut.pushedCallback = _ButtonCallback;

			// Each of the eight list slots has a button under List0 to List7; they share one
			// callback and differ only by id.
			for(int i=0; i<PET_LIST_NUM_IN_PAGE; i++)
			{
				string str = "List"+i;
				Button but = gameObject.transform.FindChild(str).FindChild("Button").GetComponent<Button>();
				but.pushedCallback = _ButtonCallback;
			}

			Button releaseBut = gameObject.transform.FindChild("Status").FindChild("Release").GetComponent<Button>();
			releaseBut.pushedCallback = _ButtonCallback;

			Button backBut = gameObject.transform.FindChild("Back").GetComponent<Button>();
			backBut.pushedCallback = _ButtonCallback;
			Button nextBut = gameObject.transform.FindChild("Next").GetComponent<Button>();
			nextBut.pushedCallback = _ButtonCallback;

			// The first draw also clears the selection and blanks the status panel.
			_CheckListDisplay(m_Page);

            base.Start();
        }
		//-----------------------------------------------------------------------------
		public override void Update()
        {
            base.Update();

			// Outside main mode nothing else happens this frame; the same check gates button
			// input.
			if(!IsMainMode())
            {
                return;
            }
        }

		//---------------------------------------------------------------------
		public void OnGUI()
        {
        }

		//---------------------------------------------------------------------
		public override void OnDestroy()
        {
            base.OnDestroy();
        }

		//---------------------------------------------------------------------
		#endregion
        #region Private Functions

        //-------------------------override------------------------------------
        protected override void _LoadGraphics()
        {
           	// Atlases for this scene's panels, alerts and pet faces are loaded up front;
           	// _UnloadGraphics releases them.
           	TextureResource.LoadAtlas("Alert/Textures/AlertPopUpParts");
           	TextureResource.LoadAtlas("Hunting/Unit/Textures/EnemyList");
           	TextureResource.LoadAtlas("Hunting/Unit/Textures/EnemyList2");
           	TextureResource.LoadAtlas("Pet/Textures/PetParts");
           	TextureResource.LoadAtlas("Pet/Textures/PetList");
			TextureResource.LoadAtlas("Pet/Textures/PetListParts");
        }

        //-------------------------override------------------------------------
        protected override void _UnloadGraphics()
        {
            // Clears all loaded texture resources rather than only the atlases loaded above.
            TextureResource.Clear();
        }

        //-------------------------override------------------------------------
        protected override void _LoadSound()
        {
            // Registers the sound effects played by name in this scene; the names must match those
            // in _UnloadSound and in every PlaySE call.
            Audio.GetClass().RegistSE(-1, "DecideSE", "Sound/SE/DecideSE");
            Audio.GetClass().RegistSE(-1, "CancelSE", "Sound/SE/CancelSE");
            Audio.GetClass().RegistSE(-1, "OpenSE", "Sound/SE/OpenSE");
            Audio.GetClass().RegistSE(-1, "CloseSE", "Sound/SE/CloseSE");
            Audio.GetClass().RegistSE(-1, "TabSE", "Sound/SE/TabSE");
        }

        //-------------------------override------------------------------------
        protected override void _UnloadSound()
        {
            Audio.GetClass().UnregistSE("DecideSE");
            Audio.GetClass().UnregistSE("CancelSE");
            Audio.GetClass().UnregistSE("OpenSE");
            Audio.GetClass().UnregistSE("CloseSE");
            Audio.GetClass().UnregistSE("TabSE");
        }

        //-------------------------override------------------------------------
        protected override void _GoNextScene(string nextSceneName)
        {
            base._GoNextScene(nextSceneName);
        }

		//---------------------------------------------------------------------
        private void _ButtonCallback(int id)
        {
			// Button presses are ignored unless the scene is in main mode.
			if(!IsMainMode())
            {
                return;
            }
			
			// Ids 0 to 4 map to the single buttons and 100 to 107 to the list slots; see eButton.
			eButton btn = (eButton)id;

			switch(btn)
			{
			case eButton.Return:
			{
                Audio.GetClass().PlaySE(
					"CancelSE",
					Audio.eSEChannel.All,
					Audio.stOption.SEDefault(false));
				_GoNextScene("PetMain");
			}break;

			case eButton.Expand:
			{
				// Three outcomes: no further expansion gives an OK notice, enough tickets offers
				// to spend them, too few offers a jump to the shop.
				if(ItemStorage.GetInstance().IsExpandablePetList())
				{
					//拡張可能な時
					if(ItemStorage.GetInstance().GetMatTicket() >= PetListScene.EXPAND_TICKET_NUM)
					{
						// newMax only feeds the message; the actual capacity comes from
						// ExpandPetList in _ExpandCallback. With a max of 16 the text says 24.
						int max = ItemStorage.GetInstance().GetPetListMax();
						int newMax = max + 8;

						string message = "素材交換券を使用する事で\n猟犬小屋を 最大 " + newMax + " 匹\nへと拡張する資材が揃います。"
										+"\n券を使って拡張しますか？"
										+"\n現在の所持数： "+ItemStorage.GetInstance().GetMatTicket().ToString();

						m_Alert.Generate(Alert.AlertPopUp.eType.YesNo, message, _ExpandCallback, 0, 999, 0);
					}
					else
					{
						m_Alert.Generate(Alert.AlertPopUp.eType.YesNo,
							"素材交換券が足りません。"+
							"\n小屋拡張には1枚必要です。"+
							"\n有料で購入する事が出来ますが"+
							"\n購入画面へ遷移しますか？", _KakinJumpCallback);
					}
				}
				else
				{
					//拡張不可能
					m_Alert.Generate(Alert.AlertPopUp.eType.OK,
						"\nこれ以上、小屋の拡張は\n行えないようです。");
				}
            }break;

			// Release is touchable only while _DispStatus shows a pet, which needs a list slot to
			// be selected.
			case eButton.Release:
			{
				_PopConfirmWindow();
            }break;

			case eButton.List0:
			case eButton.List1:
			case eButton.List2:
			case eButton.List3:
			case eButton.List4:
			case eButton.List5:
			case eButton.List6:
			case eButton.List7:
            {
				// Pressing the slot already selected only plays the sound; a different slot
				// updates the highlight and the status panel.
				if(m_SelectedBtn == btn)
				{
	                Audio.GetClass().PlaySE(
						"DecideSE",
						Audio.eSEChannel.All,
						Audio.stOption.SEDefault(false));
				}
				else
				{
	                Audio.GetClass().PlaySE(
						"DecideSE",
						Audio.eSEChannel.All,
						Audio.stOption.SEDefault(false));

					_DispSelectedBtn(btn);
				}
            }break;

			case eButton.Back:
			{
                Audio.GetClass().PlaySE(
					"DecideSE",
					Audio.eSEChannel.All,
					Audio.stOption.SEDefault(false));

				int page = m_Page-1;
				// Going back from the first page wraps to the last page, and going forward from
				// the last wraps to the first. With 0 pets, _GetMaxPage is 0, so Back stays on
				// page 0.
				if(page < 0)
				{
					page = Mathf.Max(_GetMaxPage()-1, 0);
				}

				_CheckListDisplay(page);

            }break;

			case eButton.Next:
			{
                Audio.GetClass().PlaySE(
					"DecideSE",
					Audio.eSEChannel.All,
					Audio.stOption.SEDefault(false));

				int page = m_Page+1;
				if(page >= _GetMaxPage())
				{
					page = 0;
				}

				_CheckListDisplay(page);

            }break;


			}
        }

		//-----------------------------------------------------------------------------
        private void _PopConfirmWindow()
        {
			// List buttons start at 100, so List3 gives idx 3; on page 2 that is list index 2*8+3
			// = 19.
			int idx = ((int)m_SelectedBtn)-100;
			int listIdx = m_Page*PET_LIST_NUM_IN_PAGE + idx;

			//装備している人じゃないか？
			if(listIdx >= PartyStorage.GetInstance().GetEquippedPetNum())
			{
				// Only list indices at or past GetEquippedPetNum reach here; earlier entries are
				// treated as equipped and cannot be released.
				ushort petID = ItemStorage.GetInstance().GetPet(listIdx);
				stPetData petData = ZenbeZoManager.GetPetData(petID);

				ushort matID = ZenbeZoManager.GetMaterialID(petData.egg);

				string message = "\n"+ZenbeZoManager.GetName(petID)+"を\n小屋から逃がしますか？"
									+"\n入手する卵："+ZenbeZoManager.GetName(matID)
									+"\n入手できる数："+petData.restEggNum;

	            // Confirming calls _ReleaseCallback, which recomputes the index from m_SelectedBtn
	            // and m_Page rather than using the one computed here.
	            m_Alert.Generate(Alert.AlertPopUp.eType.YesNo, message, _ReleaseCallback);
			}
			else
			{
	            m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\n\n装備中なので逃がせません。");
			}
        }

		//---------------------------------------------------------------------
		private void _CheckListDisplay(int page)
		{
			// Changing page drops the selection; passing None to _DispSelectedBtn hides every
			// highlight and blanks the status panel, which also disables Release.
			m_SelectedBtn = eButton.None;
			m_Page = page;
			_DispSelectedBtn(m_SelectedBtn);

            Label contText = gameObject.transform.FindChild("ContentMax").GetComponent<Label>();
            contText.text = "最大"+ItemStorage.GetInstance().GetPetListMax()+"匹まで";

			Label pageCounter = gameObject.transform.FindChild("Page").GetComponent<Label>();
			// The counter is 1-based over the ceiling page count; with 17 pets, page 0 reads 1/3.
			pageCounter.text = (m_Page+1).ToString()+"/"+_GetMaxPage().ToString();

			for(int i=0; i<PET_LIST_NUM_IN_PAGE; i++)
			{
				string str = "List"+i;

				int listIdx = m_Page*PET_LIST_NUM_IN_PAGE + i;

				Label text = gameObject.transform.FindChild(str).FindChild("Text").GetComponent<Label>();

				// Slots whose list index is below the equipped count are labelled as equipped.
				if(listIdx < PartyStorage.GetInstance().GetEquippedPetNum())
				{
					text.text = "装備中";
				}
				else
				{
					text.text = string.Empty;
				}

				SpriteRend icon = gameObject.transform.FindChild(str).FindChild("Face").GetComponent<SpriteRend>();
                Button but = gameObject.transform.FindChild(str).FindChild("Button").GetComponent<Button>();

				// GetPet is called for every slot on the page; the petID check below decides what
				// is drawn.
				ushort petID = ItemStorage.GetInstance().GetPet(listIdx);
				int iconIdx = ZenbeZoManager.GetPetIdx(petID);

				// A pet id of 0 is treated as an empty slot: its face is hidden and its button is
				// not touchable, so it cannot be selected.
				if(petID != 0)
				{
	            	icon.LoadMultiple(
                	    EnemyUnit.GetPetFileName((ePet)iconIdx),
                	    EnemyUnit.GetPetSpriteName((ePet)iconIdx));
					icon.visible = true;
					but.touchable = true;
				}
				else
				{
					icon.visible = false;
					but.touchable = false;
				}
			}
		}

		//---------------------------------------------------------------------
		private void _DispSelectedBtn(eButton btn)
		{
			// Stores the selection first; every highlight is then hidden so that at most one is
			// visible afterwards.
			m_SelectedBtn = btn;

			SpriteRend[] selected = new SpriteRend[PET_LIST_NUM_IN_PAGE];
			for(int i=0; i<PET_LIST_NUM_IN_PAGE; i++)
			{
				string str = "List"+i;
				selected[i] = gameObject.transform.FindChild(str).FindChild("Selected").GetComponent<SpriteRend>();
				selected[i].visible = false;
			}

			switch(m_SelectedBtn)
			{
			case eButton.None:
				//表示クリア
				_DispStatus(ePet.None);
				break;

			case eButton.List0:
			case eButton.List1:
			case eButton.List2:
			case eButton.List3:
			case eButton.List4:
			case eButton.List5:
			case eButton.List6:
			case eButton.List7:
		    {
				// Converts the list button back to slot 0 to 7, which both picks the pet and
				// indexes the highlight array.
				int idx = ((int)m_SelectedBtn)-100;
				int listIdx = m_Page*PET_LIST_NUM_IN_PAGE + idx;

				ushort petID = ItemStorage.GetInstance().GetPet(listIdx);
				ePet petIdx = (ePet)ZenbeZoManager.GetPetIdx(petID);

				_DispStatus(petIdx);
				selected[idx].visible = true;

            }break;

			// Any other button leaves all highlights hidden and the status panel unchanged.
			default:
			{
			}break;
			}
		}

		//---------------------------------------------------------------------
		private void _DispStatus(ePet pet)
		{
			Transform trans = gameObject.transform.FindChild("Status");

			// A real pet fills the panel and enables Release; ePet.None blanks every field and
			// disables it.
			if(pet != ePet.None)
			{
				// The status panel looks data up by pet index, whereas the list and release code
				// look it up by pet id.
				stPetData petData = ZenbeZoManager.GetPetDataFromIdx((int)pet);

				SpriteRend icon = trans.FindChild("Face").GetComponent<SpriteRend>();
				icon.visible = true;
            	icon.LoadMultiple(
                	EnemyUnit.GetPetFileName((ePet)pet),
                	EnemyUnit.GetPetSpriteName((ePet)pet));

				Button but = trans.FindChild("Release").GetComponent<Button>();
				but.touchable = true;

				Label name = trans.FindChild("Name").GetComponent<Label>();
				name.text = petData.name;

				Label cost = trans.FindChild("Param").FindChild("Cost Value").GetComponent<Label>();
				cost.text = petData.cost.ToString();
				Label hp = trans.FindChild("Param").FindChild("HP Value").GetComponent<Label>();
				hp.text = petData.hp.ToString();
				Label atk = trans.FindChild("Param").FindChild("Atk Value").GetComponent<Label>();
				atk.text = petData.atk.ToString();
				Label hit = trans.FindChild("Param").FindChild("Hit Value").GetComponent<Label>();
				hit.text = petData.hit.ToString();
				Label eva = trans.FindChild("Param").FindChild("Eva Value").GetComponent<Label>();
				eva.text = petData.eva.ToString();

				// Each pet has two skill slots; a None skill shows the slot label with the word
				// for none and an empty explanation.
				eSkill skill1 = petData.skill[0];
				Label skillName1 = trans.FindChild("Skill0").FindChild("Name").GetComponent<Label>();
				Label skillText1 = trans.FindChild("Skill0").FindChild("Explain").GetComponent<Label>();

				if(skill1 != eSkill.None)
				{
					stSkillData skillData1 = ZenbeZoManager.GetSkillDataFromIdx((int)skill1);

					skillName1.text = "スキル1："+skillData1.name;
					skillText1.text = skillData1.explain;
				}
				else
				{
					skillName1.text = "スキル1：なし";
					skillText1.text = string.Empty;
				}

				eSkill skill2 = petData.skill[1];
				Label skillName2 = trans.FindChild("Skill1").FindChild("Name").GetComponent<Label>();
				Label skillText2 = trans.FindChild("Skill1").FindChild("Explain").GetComponent<Label>();

				if(skill2 != eSkill.None)
				{
					stSkillData skillData2 = ZenbeZoManager.GetSkillDataFromIdx((int)skill2);

					skillName2.text = "スキル2："+skillData2.name;
					skillText2.text = skillData2.explain;
				}
				else
				{
					skillName2.text = "スキル2：なし";
					skillText2.text = string.Empty;
				}

				Label egg = trans.FindChild("Egg").FindChild("Explain").GetComponent<Label>();
				eMaterial eggID = petData.egg;
				// The egg is looked up as material data; a None egg shows the label with the word
				// for none.
				if(eggID != eMaterial.None)
				{
					stMaterialData eggData = ZenbeZoManager.GetMaterialDataFromIdx((int)eggID);
					egg.text = "入手できる卵："+eggData.name;
				}
				else
				{
					egg.text = "入手できる卵：なし";
				}
			}
			else
			{
				SpriteRend icon = trans.FindChild("Face").GetComponent<SpriteRend>();
				icon.visible = false;

				Button but = trans.FindChild("Release").GetComponent<Button>();
				but.touchable = false;

				Label name = trans.FindChild("Name").GetComponent<Label>();
				name.text = "なし";

				Label cost = trans.FindChild("Param").FindChild("Cost Value").GetComponent<Label>();
				cost.text = string.Empty;
				Label hp = trans.FindChild("Param").FindChild("HP Value").GetComponent<Label>();
				hp.text = string.Empty;
				Label atk = trans.FindChild("Param").FindChild("Atk Value").GetComponent<Label>();
				atk.text = string.Empty;
				Label hit = trans.FindChild("Param").FindChild("Hit Value").GetComponent<Label>();
				hit.text = string.Empty;
				Label eva = trans.FindChild("Param").FindChild("Eva Value").GetComponent<Label>();
				eva.text = string.Empty;

				Label skillName1 = trans.FindChild("Skill0").FindChild("Name").GetComponent<Label>();
				Label skillText1 = trans.FindChild("Skill0").FindChild("Explain").GetComponent<Label>();

				skillName1.text = "スキル1：";
				skillText1.text = string.Empty;

				Label skillName2 = trans.FindChild("Skill1").FindChild("Name").GetComponent<Label>();
				Label skillText2 = trans.FindChild("Skill1").FindChild("Explain").GetComponent<Label>();

				skillName2.text = "スキル2：";
				skillText2.text = string.Empty;

				Label egg = trans.FindChild("Egg").FindChild("Explain").GetComponent<Label>();
				egg.text = "入手できる卵："; 
			}
		}

		//---------------------------------------------------------------------
		private int _GetMaxPage()
		{
			// Ceiling division over the total pet count: 17 pets give (17+7)/8 = 3 pages, 0 pets
			// give 0.
			return (ItemStorage.GetInstance().GetPetNum()+PET_LIST_NUM_IN_PAGE-1)/PET_LIST_NUM_IN_PAGE;
		}

		//---------------------------------------------------------------------
		private void _ReleaseCallback( bool isYesNo, int value )
		{
			// On yes the pet is read before RemovePet, because the egg kind, the egg count and the
			// name in the message all come from it.
			if(isYesNo)
			{
				int idx = ((int)m_SelectedBtn)-100;
				int listIdx = m_Page*PET_LIST_NUM_IN_PAGE + idx;

				ushort petID = ItemStorage.GetInstance().GetPet(listIdx);
				stPetData petData = ZenbeZoManager.GetPetData(petID);

				ushort matID = ZenbeZoManager.GetMaterialID(petData.egg);

				ItemStorage.GetInstance().RemovePet(listIdx);
				// The pet's restEggNum eggs are added to storage as a stack item.
				ItemStorage.GetInstance().AddStackItem(matID, petData.restEggNum);

				string message = "\n"+ZenbeZoManager.GetName(petID)+"を\n小屋から逃がし\n"
									+ZenbeZoManager.GetName(matID)+"を\n"+petData.restEggNum.ToString()+"個入手しました";

	            m_Alert.Generate(Alert.AlertPopUp.eType.OK, message);
			}

			// The list is redrawn whether or not the player confirmed, so the selection is cleared
			// either way.
			_CheckListDisplay(m_Page);
		}

		//---------------------------------------------
		private void _ExpandCallback( bool isYesNo, int value )
		{
			if(isYesNo)
			{
				// Deducts the same EXPAND_TICKET_NUM that the Expand button checked the player
				// holds.
				ItemStorage.GetInstance().AddMatTicket(-PetListScene.EXPAND_TICKET_NUM);
				ItemStorage.GetInstance().ExpandPetList();

				// Reports the ticket use as one analytics event between PostStart and PostEnd.
				Analyze.PlayerAnalyze.GetClass().PostStart();
				Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.MatTicket, 0, "Storage");
				Analyze.PlayerAnalyze.GetClass().PostEnd();

				int max = ItemStorage.GetInstance().GetPetListMax();

				string message = "\n小屋の容量を\n" + max + "匹まで入るように\n拡張しました！";

	            m_Alert.Generate(Alert.AlertPopUp.eType.OK, message);

				// Saves right after the ticket is spent and the capacity raised, then redraws to
				// show the new maximum.
				SaveLoad.GetInstance().Save();

				_CheckListDisplay(m_Page);
			}
		}

		//---------------------------------------------------------------------
		private void _KakinJumpCallback( bool isYesNo, int value )
		{
			// Only a yes leaves the scene for the shop; a no does nothing here.
			if(isYesNo)
			{
				_GoNextScene("RMTShop");
			}
		}

        //=====================================================================
        #endregion
        #region Public Types

		private enum eButton
		{
			/// <summary>
			/// Values are the button ids cast in _ButtonCallback; the single buttons use 0 to 4.
			/// </summary>
			None = -1,
			Return = 0,
			Expand,
			Release,
			Back,
			Next,

			/// <summary>
			/// List slots start at 100, so slot n has id 100+n; the code subtracts 100 to get the
			/// slot back.
			/// </summary>
			List0 = 100,
			List1,
			List2,
			List3,
			List4,
			List5,
			List6,
			List7

		}

		#endregion
    }
}
