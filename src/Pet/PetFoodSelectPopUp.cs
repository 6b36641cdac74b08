/*
 * Builds and runs a pop-up that lists the foods a pet can be fed, four per page, and lets the
 * player cook one. Generate checks the pet id, instantiates the prefab, builds m_DeliciousList,
 * wires every button to _ButtonCallback and draws page 0. A list button sets m_ListIdx from the
 * page and slot, and _PopConfirmWindow reports a confirmation string, or "Unabled", through
 * m_SelectedCallback. AlertDecide then uses the same m_ListIdx to consume materials, grant
 * experience, add the food for m_PlaceIdx and mark the pop-up to close. Page buttons redraw
 * through _CheckFoodListDisplay, which also resets m_ListIdx to -1.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;
using Lib;
using ZenbeZo;
using Storage;

namespace Pet
{
    //========================================================================
    public class PetFoodSelectPopUp : Scene.PopUpBase
    {
		//=====================================================================
        #region Public Types

        private enum eButton
        {
            /// <summary>
            /// The int id a Button passes is cast straight to this enum, so Return is 0, List0 to
            /// List3 are 1 to 4, Back is 5 and Next is 6; each button's id must equal its value.
            /// </summary>
            None = -1,
            Return = 0,
            List0,
            List1,
            List2,
            List3,
            Back,
            Next
        }

		//=====================================================================
        #endregion
        #region Constants

        private const int PETFOOD_LIST_NUM_IN_PAGE = 4;

        #endregion
        #region Private Members

        //汎用データ
        private int m_Page = 0;
        /// <summary>
        /// Foods shown in the list, in display order: PetFood and ExPetFood first, then the pet's
        /// non-None delicious entries, so it holds 2 to 8 items after Generate.
        /// </summary>
        private List<eFood> m_DeliciousList = new List<eFood>();
        /// <summary>
        /// Index into m_DeliciousList of the chosen slot; -1 means none, and every page redraw
        /// resets it.
        /// </summary>
        private int m_ListIdx = -1;

        //用途依存データ
        private int m_PlaceIdx = -1;

		//-------------------------------------------------------------------------
		#endregion
        #region Public Methods
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
        public void OnGUI()
        {
        }

		//---------------------------------------------------------------------
        public void Generate(ushort petID, int placeIdx)
        {
			// An id that is not a pet returns before anything is instantiated or any state
			// changes.
			if(!ZenbeZoManager.IsCorrectID(petID, eType.Pet))
			{
				return;
			}

			GameObject popUp = Instantiate(Resources.Load("Pet/Prefabs/PetFoodSelect")) as GameObject;
			popUp.transform.localPosition = Vector3.zero;

			m_Page = 0;
			m_ListIdx = -1;

			//ウィンドウ用
			m_PlaceIdx = placeIdx;

			// m_PopUp must be assigned before _CheckFoodListDisplay runs, because it looks up
			// every child under it.
			m_PopUp = popUp;
			SetFlag(FLAG_GENERATE);

			//ペットの料理リストを取得
			stPetData petData = ZenbeZoManager.GetPetData(petID);
			m_DeliciousList.Clear();
			m_DeliciousList.Add(eFood.PetFood);
			m_DeliciousList.Add(eFood.ExPetFood);

			// Reads exactly six delicious slots and skips None, so the list keeps the order of the
			// pet data.
			for(int i=0; i<6; i++)
			{
				eFood food = petData.delicious[i];

				if(food == eFood.None)
				{
					continue;
				}

				m_DeliciousList.Add(food);
			}

			//ボタンコールバック設定
			Button but = popUp.transform.FindChild("PopUp").FindChild("Cancel Button").GetComponent<Button>();
			but.pushedCallback = _ButtonCallback;

			// Each of the four list slots has its own button under List0 to List3; all share
			// _ButtonCallback and are told apart by id.
			for(int i=0; i<PETFOOD_LIST_NUM_IN_PAGE; i++)
			{
				string str = "List"+i;
				Button listBut = popUp.transform.FindChild("PopUp").FindChild(str).FindChild("Inspect").FindChild("Button").GetComponent<Button>();
				listBut.pushedCallback = _ButtonCallback;
			}

			Button backBut = popUp.transform.FindChild("PopUp").FindChild("Page").FindChild("Back").GetComponent<Button>();
			backBut.pushedCallback = _ButtonCallback;
			Button nextBut = popUp.transform.FindChild("PopUp").FindChild("Page").FindChild("Next").GetComponent<Button>();
			nextBut.pushedCallback = _ButtonCallback;

			_CheckFoodListDisplay(m_Page);
            _InitAnim();
		}

		//---------------------------------------------------------------------
		public string AlertDecide()
		{
			//素材数を減らして料理リストを追加
			eFood food = m_DeliciousList[m_ListIdx];
			stFoodData foodData = ZenbeZoManager.GetFoodDataFromIdx((int)food);

			// Each food has four material slots; for every non-None one the required count is
			// removed by passing it negated, so a need of 3 becomes AddStackItem(matID, -3).
			for(int i=0; i<4; i++)
			{
				eMaterial mat = foodData.material[i];

				if(mat == eMaterial.None)
				{
					continue;
				}

				ushort matID = ZenbeZoManager.GetMaterialID(mat);

				ItemStorage.GetInstance().AddStackItem(
					matID, foodData.materialNum[i]*-1);
			}

			//料理の経験値加算
			PartyStorage.GetInstance().AddFoodExp(foodData.getExp);

			// m_PlaceIdx, saved by Generate, is passed through here as the place the cooked food
			// is added for.
			PartyStorage.GetInstance().AddStudentFood(
				foodData.zenbeZo, 0, m_PlaceIdx);

			//メッセージ作成
			string msg = null;
			if(foodData.getExp > 0)
			{
				msg = "\n" + ZenbeZoManager.GetName(foodData.zenbeZo) + "を\n作成して\n熟練度 " + foodData.getExp + " を獲得！";
			}
			else
			{
				msg = "\n" + ZenbeZoManager.GetName(foodData.zenbeZo) + "を\n作成した！";
			}
			//終了へ
			m_Step = eStep.CloseReady;
			return msg;
		}

		//---------------------------------------------------------------------
		public void AlertCancel()
		{
		}

		//---------------------------------------------------------------------
		#endregion
        #region Private Methods

        //---------------------------------------------------------------------
        private void _ButtonCallback(int id)
        {
			// Input is ignored while the pop-up animates.
			if(IsAnimated())
			{
				return;
			}

			eButton btn = (eButton)id;

			switch(btn)
			{
			case eButton.Return:
			{
                m_SelectedCallback(null);

                Audio.GetClass().PlaySE(
					"CancelSE",
					Audio.eSEChannel.All,
					Audio.stOption.SEDefault(false));

                m_Step = eStep.CloseReady;
            }break;

			case eButton.List0:
			case eButton.List1:
			case eButton.List2:
			case eButton.List3:
			{
				// Slot plus page offset: on page 1, List2 gives 1*4+2 = 6.
				if(btn == eButton.List0)
				{
					m_ListIdx = m_Page * PETFOOD_LIST_NUM_IN_PAGE + 0;
				}
				else if(btn == eButton.List1)
				{
					m_ListIdx = m_Page * PETFOOD_LIST_NUM_IN_PAGE + 1;
				}
				else if(btn == eButton.List2)
				{
					m_ListIdx = m_Page * PETFOOD_LIST_NUM_IN_PAGE + 2;
				}
				else if(btn == eButton.List3)
				{
					m_ListIdx = m_Page * PETFOOD_LIST_NUM_IN_PAGE + 3;
				}

				_PopConfirmWindow();
            }break;

			case eButton.Back:
			{
                Audio.GetClass().PlaySE(
					"DecideSE",
					Audio.eSEChannel.All,
					Audio.stOption.SEDefault(false));

				int page = m_Page-1;
				if(page < 0)
				{
					// Back from page 0 wraps to the last page; the list always has at least two
					// foods, so _GetMaxPage is at least 1 and the page is never negative.
					page = _GetMaxPage()-1;
				}

				_CheckFoodListDisplay(page);

            }break;

			case eButton.Next:
			{
                Audio.GetClass().PlaySE(
					"DecideSE",
					Audio.eSEChannel.All,
					Audio.stOption.SEDefault(false));

				// Next from the last page wraps to page 0.
				int page = m_Page+1;
				if(page >= _GetMaxPage())
				{
					page = 0;
				}

				_CheckFoodListDisplay(page);

            }break;
			}
        }

		//-----------------------------------------------------------------------------
		private void _PopConfirmWindow()
		{
			eFood food = m_DeliciousList[m_ListIdx];
			stFoodData foodData = ZenbeZoManager.GetFoodDataFromIdx((int)food);

			// An unlearned recipe returns without invoking m_SelectedCallback at all, so nothing
			// is reported for that slot.
			if(!PartyStorage.GetInstance().IsRecipeLearned(food))
				return;

			//素材を確認
			bool isAble = true;
			for(int i=0; i<4; i++)
			{
				eMaterial mat = foodData.material[i];

				if(mat == eMaterial.None)
				{
					continue;
				}

				ushort matID = ZenbeZoManager.GetMaterialID(mat);

				int num = ItemStorage.GetInstance().GetStackItemNum(matID);

				// isAble is cleared if any material is short, but the loop still checks every
				// slot.
				if(num < foodData.materialNum[i])
				{
					isAble = false;
				}
			}

			if(isAble)
			{
				string str = "\n"+foodData.name+"を\n調理しますか？"+
						"\n獲得熟練度…"+foodData.getExp;

                m_SelectedCallback(str);
			}
			else
			{
                // The literal "Unabled" is sent in place of a confirmation message when any
                // material is short.
                m_SelectedCallback("Unabled");
            }
		}

		//---------------------------------------------------------------------
		private void _CheckFoodListDisplay(int page)
		{
			// Stores the page and drops any earlier selection.
			m_Page = page;
			m_ListIdx = -1;

			Label pageText = m_PopUp.transform.FindChild("PopUp").FindChild("Page").FindChild("Text").GetComponent<Label>();
			// Shows the 1-based page, so page 0 of 2 reads 1/2.
			if(_GetMaxPage() > 0)
			    pageText.text = (m_Page+1).ToString()+"/"+_GetMaxPage().ToString();
			else
				pageText.text = "0/0";

			for(int i=0; i<PETFOOD_LIST_NUM_IN_PAGE; i++)
			{
				string str = "List"+i;
				Transform trans = m_PopUp.transform.FindChild("PopUp").FindChild(str);

				int idx = m_Page*PETFOOD_LIST_NUM_IN_PAGE + i;
				if(idx < m_DeliciousList.Count)
				{
					eFood food = m_DeliciousList[idx];
					stFoodData foodData = ZenbeZoManager.GetFoodDataFromIdx((int)food);

					Trans tr = trans.GetComponent<Trans>();
					// Slots with a food get full scale; slots past the end of the list are hidden
					// by scaling them to 0 in the else branch.
					tr.scaleF = 1.0f;

					Label nameText = trans.FindChild("Inspect").FindChild("Name").GetComponent<Label>();
					nameText.text = foodData.name;
					Label lvlText = trans.FindChild("Inspect").FindChild("Loyalty").GetComponent<Label>();
					lvlText.text = "上昇忠誠心："+foodData.getLoyalty;
					Label expText = trans.FindChild("Inspect").FindChild("Exp").GetComponent<Label>();
					expText.text = "獲得熟練度："+foodData.getExp;

					for(int j=0; j<4; j++)
					{
						string idxStr = "Source"+j;

						if(foodData.material[j] != eMaterial.None)
						{
							SpriteRend icon = trans.FindChild("Inspect").FindChild(idxStr).FindChild("Icon").GetComponent<SpriteRend>();
							icon.visible = true;
							stMaterialData mat = ZenbeZoManager.GetMaterialDataFromIdx((int)foodData.material[j]);

							ushort itemID = ZenbeZoManager.GetMaterialID(foodData.material[j]);
							icon.LoadMultiple(
								ItemStorage.GetItemFileName(itemID),
								ItemStorage.GetItemSpriteName(itemID));

							// The button sprites depend only on whether the recipe is learned, yet
							// they are set inside the material loop, once per non-empty material
							// slot.
							Button but = trans.FindChild("Inspect").FindChild("Button").GetComponent<Button>();
							if(PartyStorage.GetInstance().IsRecipeLearned(food))
							{
								Sprite spr = TextureResource.LoadAtlas(
									"Pet/Textures/PetFoodSelectParts", "PetFoodSelectParts_ExItem");
								but.defaultSprite = null;
								but.pushedSprite = spr;
							}
							else
							{
								Sprite defSpr = TextureResource.LoadAtlas(
									"Pet/Textures/PetFoodSelectParts", "PetFoodSelectParts_UnableItem");
								but.defaultSprite = defSpr;
								but.pushedSprite = defSpr;
							}

							Label nameLBL = trans.FindChild("Inspect").FindChild(idxStr).FindChild("Name").GetComponent<Label>();
							nameLBL.text = mat.name + " x" + foodData.materialNum[j].ToString();

							int num = ItemStorage.GetInstance().GetStackItemNum(mat.zenbeZo);
							Label numText = trans.FindChild("Inspect").FindChild(idxStr).FindChild("Num").GetComponent<Label>();
							numText.text = "所持数　"+num;
							// The held count turns red when below the required count, the same
							// shortage test _PopConfirmWindow applies.
							if(num >= foodData.materialNum[j])
							{
								numText.color = Color.white;
							}
							else
							{
								numText.color = Color.red;
							}
						}
						else
						{
							SpriteRend icon = trans.FindChild("Inspect").FindChild(idxStr).FindChild("Icon").GetComponent<SpriteRend>();
							icon.visible = false;
							Label nameLBL = trans.FindChild("Inspect").FindChild(idxStr).FindChild("Name").GetComponent<Label>();
							nameLBL.text = string.Empty;
							Label numText = trans.FindChild("Inspect").FindChild(idxStr).FindChild("Num").GetComponent<Label>();
							numText.text = string.Empty;
						}
					}
				}
				else
				{
					Trans tr = trans.GetComponent<Trans>();
					tr.scaleF = 0.0f;
				}
			}
		}

		//---------------------------------------------------------------------
		private int _GetMaxPage()
		{
			// Ceiling division: 7 foods give (7+3)/4 = 2 pages.
			return (m_DeliciousList.Count+PETFOOD_LIST_NUM_IN_PAGE-1)/PETFOOD_LIST_NUM_IN_PAGE;
		}

		//---------------------------------------------------------------------
		#endregion
	}
}
