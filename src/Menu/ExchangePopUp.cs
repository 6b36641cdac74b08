/*
 * Shows a popup for swapping one party member's weapon, accessory or hunting dog with items held
 * in storage, and previews the stat changes before each swap. Generate loads the prefab, routes
 * every button to _ButtonCallback and shows the first page of the requested category. From then
 * on, each press arrives as an eButton id. The callback updates the shared state (member,
 * category, page, selected slot and the filtered candidate list m_CatList) and redraws through
 * _DispPage. Equipping and removing move item ids between the member's slots in PartyStorage and
 * the lists in ItemStorage, then rebuild the list, because the stored indices no longer match.
 */
namespace Menu
{
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// Popup that lists equipment candidates for one party member, six per page, and moves the
	/// chosen item between storage and the member's slots.
	/// </summary>
	public class ExchangePopUp : Scene.PopUpBase
	{
		// ////////////////////////////
		// 列挙
		// ////////////////////////////
		public enum eCategory
		{
			/// <summary>
			/// Values index CATEGORY_NAME and CATEGORY_EXPLAIN directly and must stay in the same
			/// order as the category entries of eButton. Start and End bound the loop in _DispPage
			/// that shows the category header sprites.
			/// </summary>
			None = -1,

			SlingShot = 0,
			Bow,
			Gun,
			Accessory,
			EquipPet,

			/////////////////////

			Num,
			Start = SlingShot,
			End = EquipPet
		};

		/// <summary>
		/// _ButtonCallback casts the incoming int straight to this type, so these values are the
		/// ids the popup's buttons report. Cancel is 0, the categories are 1 to 5 in eCategory
		/// order, Back and Next are 6 and 7, RemoveEquip and SetEquip are 10 and 11, and the six
		/// list slots are 100 to 105. The list entries must stay consecutive because slot offsets
		/// are computed as btn minus List0.
		/// </summary>
		private enum eButton
		{
			None = -1,

			// キャンセルボタン
			Cancel = 0,

			// カテゴリ切り替え
			SlingShot,
			Bow,
			Gun,
			Accessory,
			EquipPet,

			// ページ送り
			Back,
			Next,

			// 選択中
			RemoveEquip = 10,
			SetEquip,


			List0 = 100,
			List1,
			List2,
			List3,
			List4,
			List5,

			Num
		};

		// ////////////////////////////
		// プライベート変数
		// ////////////////////////////
		private int EQUIP_LIST_NUM = 6;
		/// <summary>
		/// Indexed by eCategory. Each entry forms the name of the tab button ("SlingShot Button")
		/// and the name of the header sprite under "Window", so it must match the prefab's child
		/// names.
		/// </summary>
		private string[] CATEGORY_NAME = new string[]{
			"SlingShot",
			"Bow",
			"Gun",
			"Accessory",
			"EquipPet",
		};

		/// <summary>
		/// Explanation text shown under the list for the current category, indexed by
		/// (int)eCategory. It needs one entry per category.
		/// </summary>
		private string[] CATEGORY_EXPLAIN = new string[]{
			"石：味方や岩などを通り越えて攻撃できる",
			"弓：特に癖のない攻撃ができる",
			"銃：攻撃した対象を後ろにのけ反らせる",
			"アクセサリ：様々な効果を得る事ができる",
			"猟犬：食料の最大値が減る代わりに能力が上昇",
		};

		/// <summary>
		/// Party slot being edited. Generate only accepts 0 to 3, and every storage lookup in this
		/// class goes through this value.
		/// </summary>
		private int m_MemberIdx = -1;
		/// <summary>
		/// Category of the page on screen. _DispPage sets it, and the callback, the list builder
		/// and the preview code branch on it.
		/// </summary>
		private eCategory m_Category = eCategory.None;
		/// <summary>
		/// Zero-based page within m_CatList. _DispPage clamps it to the last page whenever the list
		/// shrinks.
		/// </summary>
		private int m_Page = -1;
		/// <summary>
		/// List button chosen on the current page, or None. It gates whether _DispParamChange shows
		/// the "next" values, and it makes a second press of the same slot equip the item.
		/// </summary>
		private eButton m_SelectedBtn = eButton.None;

		/// <summary>
		/// One candidate in the list: listIdx is the item's index in the ItemStorage pet list or
		/// equipment list, and equipID is the item id found there.
		/// </summary>
		private struct stCatElement
		{
			public int listIdx;
			public ushort equipID;
		};
		/// <summary>
		/// Candidates for the current category, in storage order. Entry page * 6 + slot is shown in
		/// list slot "List&lt;slot&gt;".
		/// </summary>
		List<stCatElement> m_CatList = new List<stCatElement>();

		// ////////////////////////////
		// メソッド
		// ////////////////////////////
		//! 生成
		public void Generate(eCategory cat, int memberIdx)
		{
			// A None category or a member index outside 0 to 3 returns before the prefab is
			// created, which leaves m_PopUp and the flags untouched.
			if(cat == eCategory.None)return;
			if(memberIdx < 0 || memberIdx >= 4)return;

			// ポップアップのロード
			m_PopUp = GameObject.Instantiate(Resources.Load("Menu/Equip/Prefabs/Exchange")) as GameObject;
			m_PopUp.transform.localPosition = Vector3.zero;

			// ジェネレートフラグを立てる
			SetFlag(FLAG_GENERATE);

			// 持ち主の更新
			_UpdateOwner(memberIdx);


			// キャンセルボタン
			UI.Button cancel_btn = m_PopUp.transform.FindChild ("PopUp").FindChild ("Cancel Button").GetComponent<UI.Button>();
			if(cancel_btn != null)
			{
				cancel_btn.pushedCallback = _ButtonCallback;
			}

			// カテゴリ切り替えボタン
			for(uint cat_idx=0; cat_idx<(uint)eCategory.Num; ++cat_idx)
			{
				// For example, category 2 gives "Gun Button". All five tab buttons send their ids
				// to the same callback.
				string btn_name = CATEGORY_NAME[cat_idx] + " Button";
				UI.Button cat_btn = m_PopUp.transform.FindChild ("PopUp").FindChild (btn_name).GetComponent<UI.Button>();
				cat_btn.pushedCallback = _ButtonCallback;
			}

			// ページ送り
			UI.Button back_btn = m_PopUp.transform.FindChild ("PopUp").FindChild("Page").FindChild("Back").GetComponent<UI.Button>();
			back_btn.pushedCallback = _ButtonCallback;
			UI.Button next_btn = m_PopUp.transform.FindChild ("PopUp").FindChild("Page").FindChild("Next").GetComponent<UI.Button>();
			next_btn.pushedCallback = _ButtonCallback;

			// 現在の武器ボタン
			UI.Button now_btn = m_PopUp.transform.FindChild ("PopUp").FindChild("Now").FindChild("Button").GetComponent<UI.Button>();
			now_btn.pushedCallback = _ButtonCallback;

			// 選択中の武器ボタン
			UI.Button selected_btn = m_PopUp.transform.FindChild ("PopUp").FindChild("Selected").FindChild("Button").GetComponent<UI.Button>();
			selected_btn.pushedCallback = _ButtonCallback;

			//武器一覧のボタン
			for(int list_btn_idx=0; list_btn_idx<EQUIP_LIST_NUM; list_btn_idx++)
			{
				// Builds "List0" to "List5". The loop bound EQUIP_LIST_NUM (6) must match the
				// number of List buttons in eButton and in the prefab.
				string list_name = "List" + list_btn_idx.ToString();
				UI.Button list_btn = m_PopUp.transform.FindChild ("PopUp").FindChild(list_name).FindChild("Button").GetComponent<UI.Button>();
				list_btn.pushedCallback = _ButtonCallback;
			}


			// Must be set before _DispPage, because _DispPage reads the party member through
			// m_MemberIdx for the "Now" panel and the stat preview.
			m_MemberIdx = memberIdx;
			// ページを表示
			_DispPage(cat, 0, true);

			// 初期アニメを設定
			_InitAnim();
		}


		private void _ButtonCallback(int id)
		{
			// Presses are ignored while the popup's open or close animation runs, so no state
			// changes mid-transition.
			if (this.IsAnimated())
			{
				return;
			}

			eButton btn = (eButton)id;

			switch (btn)
			{
				//{---閉じる
				case eButton.Cancel:
				{
					Lib.Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
					
					// Reports no selection to whoever opened the popup before the step machine
					// begins closing.
					m_SelectedCallback(null);
					m_Step = eStep.CloseReady;
					
					break;
				}//}
				//{---カテゴリ変更ボタン
				case eButton.SlingShot:
				case eButton.Bow:
				case eButton.Gun:
				case eButton.Accessory:
				case eButton.EquipPet:
				{
					Lib.Audio.GetClass().PlaySE("TabSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
					
					
					// ターゲットのカテゴリへ変更
					uint base_cat = (uint)eCategory.SlingShot;
					// Maps the button onto the category by offset, because the tab buttons start
					// at 1 while the categories start at 0. For example, the Gun button (3) gives
					// 3 - 1 = 2, which is eCategory.Gun.
					uint offset = (uint)btn - (uint)eButton.SlingShot;
					eCategory target_cat = (eCategory)(base_cat + offset);
					
					// Switching tabs always returns to page 0 and rebuilds the list for the new
					// category.
					_DispPage(target_cat, 0, true);
					
					break;
				}//}
				//{---戻す
				case eButton.Back:
				{
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
					
					// Paging wraps around. With 13 candidates there are 3 pages, so Back from page
					// 0 goes to page 2. The list is not rebuilt because only the page changes.
					int target_page = m_Page - 1;
					if(target_page < 0)
					{
						target_page = _GetMaxPage() - 1;
					}
					_DispPage(m_Category, target_page, false);
					
					break;
				}//}
				//{---進める
				case eButton.Next:
				{
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
					
					// Next from the last page wraps to page 0. With one page, the target is always
					// 0.
					int target_page = m_Page + 1;
					if(target_page >= _GetMaxPage())
					{
						target_page = 0;
					}
					_DispPage(m_Category, target_page, false);
					
					break;
				}//}
				//{---現在のを外す
				case eButton.RemoveEquip:
				{
					Lib.Audio.GetClass().PlaySE("EquipOffSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
					
					// The returned flag is not checked. The page is redrawn with a rebuilt list
					// either way, so a refused removal just redraws the same items.
					_RemoveEquip (m_Category);
					_DispPage (m_Category, m_Page, true);
					
					break;
				}//}
				//{---選択中のを装備
				case eButton.SetEquip:
				{
					if(m_SelectedBtn != eButton.None)
					{
						Lib.Audio.GetClass().PlaySE("EquipOnSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
						
						// m_SelectedBtn holds the list button picked earlier on this page. Its
						// index is resolved against the current page to find the candidate.
						int list_idx = _GetCatListIdx(m_SelectedBtn);
						stCatElement elem = m_CatList[list_idx];
						_ExchangeEquip( elem );
						// Rebuilds the list because the exchange changed storage, so the old
						// listIdx values and the page count must be recomputed.
						_DispPage(m_Category, m_Page, true);
					}
					
					break;
				}//}
				//{List0
				case eButton.List0:
				//{List1
				case eButton.List1:
				//{List2
				case eButton.List2:
				//{List3
				case eButton.List3:
				//{List4
				case eButton.List4:
				//{List5
				case eButton.List5:
				{
					// A second press on the highlighted slot equips it. The first press only
					// selects it and shows a preview.
					if(m_SelectedBtn == btn)
					{
						//既に選択していたら、再度同じボタンで装備する
						Lib.Audio.GetClass().PlaySE("EquipOnSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
						
						int list_idx = _GetCatListIdx(btn);
						stCatElement elem = m_CatList[list_idx];
						_ExchangeEquip( elem );
						_DispPage( m_Category, m_Page, true);
					}
					else
					{
						Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
						
						//選択した武器の確定
						Unit.BattleParam.stAllParam now_member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(m_MemberIdx);
						// Must run before the _DispParamChange calls below. It sets m_SelectedBtn,
						// and _DispParamChange only fills in the "next" numbers when a button is
						// selected.
						_DispSelectedBG(btn);
						int list_idx = _GetCatListIdx(btn);
						//選択したのが増えた時の上昇値も表示
						//現在のIDの保持
						if(list_idx >= 0)
						{
							stCatElement elem = m_CatList[list_idx];
							if(m_Category == eCategory.EquipPet)
							{
								//猟犬
								_DispParamChange ( now_member.weaponID , now_member.accessoryID, elem.equipID );
							}
							else if(m_Category == eCategory.Accessory)
							{
								//アクセサリ
								_DispParamChange( now_member.weaponID , elem.equipID, now_member.petID );
							}
							else
							{
								//武器（石、弓、銃）
								_DispParamChange( elem.equipID , now_member.accessoryID, now_member.petID );
							}
						}
						//そうでなければ外した時の下降値も表示
						else
						{
							// If no list index resolves, the preview passes 0 in the current
							// category's slot instead.
							if(m_Category == eCategory.EquipPet)
							{
								//猟犬
								_DispParamChange ( now_member.weaponID , now_member.accessoryID , 0 );
							}
							else if(m_Category == eCategory.Accessory)
							{
								//アクセサリ
								_DispParamChange( now_member.weaponID , 0, now_member.petID );
							}
							else
							{
								//武器（石、弓、銃）
								_DispParamChange( 0 , now_member.accessoryID , now_member.petID );
							}
						}
					}
				
					break;
				}//}
			}
		}

		// カテゴリリストの要素番号を取得
		private int _GetCatListIdx(eButton btn)
		{
			// Converts a list button into an index in m_CatList. For example, page 2 and List3
			// give 2 * 6 + 3 = 15. Any other button gives -1.
			if (btn == eButton.List0
				|| btn == eButton.List1
				|| btn == eButton.List2
				|| btn == eButton.List3
				|| btn == eButton.List4
				|| btn == eButton.List5)
			{
				return (m_Page * EQUIP_LIST_NUM) + ((int)btn - (int)eButton.List0);
			}
			return -1;
		}

		private bool _RemoveEquip(eCategory cat)
		{
			// Returns false and changes nothing for a None category.
			if(cat == eCategory.None)return false;// 今はする必要なし

			// Refuses the removal when the equipment storage already holds 8*6*2 = 96 items. This
			// equipment count is checked for every category, pets included.
			if( Storage.ItemStorage.GetInstance().GetEquipNum() >= 8*6*2 )
			{
				return false;// 装備庫が溢れる
			}

			// In each branch the removed id is read from the member first, the slot is set to
			// NON_ITEM_ID, and then the old id is put back into storage.
			if(cat == eCategory.EquipPet)
			{
				// 猟犬外す
				Unit.BattleParam.stAllParam member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(m_MemberIdx);
				ushort out_equip = member.petID;
				Storage.PartyStorage.GetInstance().ExchangeHunterPet(m_MemberIdx, ZenbeZo.ZenbeZoManager.NON_ITEM_ID);
				Storage.ItemStorage.GetInstance().AddPet(out_equip);
			}
			else if(cat == eCategory.Accessory)
			{
				// アクセサリ外す
				Unit.BattleParam.stAllParam member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(m_MemberIdx);
				ushort out_equip = member.accessoryID;
				Storage.PartyStorage.GetInstance().ExchangeHunterAccessory(m_MemberIdx, ZenbeZo.ZenbeZoManager.NON_ITEM_ID);
				Storage.ItemStorage.GetInstance().AddEquipItem(out_equip);
			}
			else
			{
				// 武器外す
				Unit.BattleParam.stAllParam member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(m_MemberIdx);
				ushort out_equip = member.weaponID;
				Storage.PartyStorage.GetInstance().ExchangeHunterWeapon(m_MemberIdx, ZenbeZo.ZenbeZoManager.NON_ITEM_ID);
				Storage.ItemStorage.GetInstance().AddEquipItem(out_equip);
				// Only a weapon change refreshes the owner panel, because the face sprite is
				// chosen from the member's weaponID.
				_UpdateOwner(m_MemberIdx);
			}
			return true;
		}

		private void _ExchangeEquip(stCatElement elem)
		{
			// The branch is chosen from the element's id type, not from m_Category. The outgoing
			// item is whatever the member currently holds in that slot, and it is returned to
			// storage after the incoming item is taken out by its recorded listIdx.
			if(ZenbeZo.ZenbeZoManager.IsCorrectID(elem.equipID, ZenbeZo.eType.Weapon))
			{
				//武器の交換
				{
					Unit.BattleParam.stAllParam member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(m_MemberIdx);
					ushort out_equip = member.weaponID;
					Storage.PartyStorage.GetInstance().ExchangeHunterWeapon(m_MemberIdx, elem.equipID);
					// elem.listIdx was recorded when _CreateCatList last ran, so it refers to the
					// storage as it was then. Callers rebuild the list right after this call.
					Storage.ItemStorage.GetInstance().RemoveEquipItem(elem.listIdx);
					Storage.ItemStorage.GetInstance().AddEquipItem(out_equip);
					// Refreshes the face sprite, which depends on the new weaponID.
					_UpdateOwner(m_MemberIdx);
				}
			}
			else if(ZenbeZo.ZenbeZoManager.IsCorrectID(elem.equipID, ZenbeZo.eType.Accessory))
			{
				//アクセサリの交換
				{
					Unit.BattleParam.stAllParam member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(m_MemberIdx);
					ushort out_equip = member.accessoryID;
					Storage.PartyStorage.GetInstance().ExchangeHunterAccessory(m_MemberIdx, elem.equipID);
					Storage.ItemStorage.GetInstance().RemoveEquipItem(elem.listIdx);
					Storage.ItemStorage.GetInstance().AddEquipItem(out_equip);
				}
			}
			else if(ZenbeZo.ZenbeZoManager.IsCorrectID(elem.equipID, ZenbeZo.eType.Pet))
			{
				//猟犬の交換
				{
					Unit.BattleParam.stAllParam member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(m_MemberIdx);
					ushort out_equip = member.petID;
					// Pets use the separate pet list in ItemStorage rather than the equipment
					// list.
					Storage.ItemStorage.GetInstance().RemovePet(elem.listIdx);
					//ヌルチェックは不要、どちらにしろヌルの状態で入ってる
					Storage.PartyStorage.GetInstance().ExchangeHunterPet(m_MemberIdx, elem.equipID);
					Storage.ItemStorage.GetInstance().AddPet(out_equip);
				}
			}
		}

		private void _DispSelectedBG(eButton btn)
		{
			// Stores the selection first, so later preview calls know whether something is
			// selected.
			m_SelectedBtn = btn;
			
			// ボタンを元に戻す
			Lib.SpriteRend[] base_bg = new Lib.SpriteRend[EQUIP_LIST_NUM];
			// Clears the highlight on all six slots, so at most one highlight stays lit after this
			// call.
			for(int list_idx=0; list_idx<EQUIP_LIST_NUM; list_idx++)
			{
				string list_name = "List" + list_idx.ToString();
				base_bg[list_idx]  = m_PopUp.transform.FindChild ("PopUp").FindChild(list_name).FindChild("SelectedBG").GetComponent<Lib.SpriteRend>();
				base_bg[list_idx].visible = false;
			}
			
			
			switch(btn)
			{
			// Clears the right-hand "Selected" panel. The weapon renderer is used for every
			// category because the "none" drawing in _DispWeapon, _DispAccessory and _DispPet is
			// the same.
			case eButton.RemoveEquip:
				//右側表示を元に戻す
				_DispWeapon("Selected", ZenbeZo.ZenbeZoManager.NON_ITEM_ID);
				break;
			case eButton.SetEquip:
				//Selectedは動かさない,そのまま
				break;
			case eButton.List0:
			case eButton.List1:
			case eButton.List2:
			case eButton.List3:
			case eButton.List4:
			case eButton.List5:
			{
				// Highlights the slot on screen (btn_idx 0 to 5) and shows the candidate from
				// m_CatList in the "Selected" panel, drawn by the renderer that matches the
				// current category.
				int list_idx = _GetCatListIdx(btn);
				int btn_idx = (int)btn - (int)eButton.List0;
				base_bg[btn_idx].visible = true;
				//選択中の武器を更新
				stCatElement elem = m_CatList[list_idx];
				if(m_Category == eCategory.EquipPet)
				{
					_DispPet("Selected", elem.equipID);
				}
				else if(m_Category == eCategory.Accessory)
				{
					_DispAccessory("Selected", elem.equipID);
				}
				else
				{
					_DispWeapon("Selected", elem.equipID);
				}
				
				break;
			}
			// None, the path taken by _DispPage, also clears the "Selected" panel.
			default:
				//右側表示を元に戻す
				_DispWeapon("Selected", ZenbeZo.ZenbeZoManager.NON_ITEM_ID);
				break;
			}
		}

		// ページを表示
		private void _DispPage(eCategory cat, int page, bool isRecreateList)
		{
			// Redraws the whole popup for a category and page. It resets the selection, optionally
			// rebuilds m_CatList, and then clamps the page to the new page count.
			m_Category = cat;
			m_Page = page;
			// Cleared before _DispParamReset, so the stat preview shows only the current values
			// with empty "next" labels.
			m_SelectedBtn = eButton.None;
			
			// 右側表示をリセットする
			_DispSelectedBG(eButton.None);
			_DispParamReset();
			// Pass true whenever storage or the category changed. Paging passes false because the
			// candidate list is unchanged.
			if(isRecreateList == true)
			{
				// カテゴリリストの生成
				_CreateCatList(m_Category);
			}
			
			// 説明文の表示
			UI.Label explain_label = m_PopUp.transform.FindChild ("PopUp").FindChild("Equip Explain").GetComponent<UI.Label> ();
			explain_label.text = CATEGORY_EXPLAIN[(int)m_Category];
			
			// ページ数表示
			int max_page = _GetMaxPage();
			// Clamps a page that is past the end, for example after equipping the only item on the
			// last page. With 12 candidates left (2 pages), page 2 becomes page 1. A page that is
			// exactly the last one is reassigned the same value.
			if(m_Page + 1 >= max_page)
			{
				m_Page = max_page - 1;
			}
			UI.Label page_text_label = m_PopUp.transform.FindChild ("PopUp").FindChild("Page").FindChild("Text").GetComponent<UI.Label> ();
			// Shown one-based, for example "2/3".
			page_text_label.text = (m_Page + 1).ToString() + "/" + max_page.ToString();
			
			
			// カテゴリ表示
			for(eCategory loop_cat = eCategory.Start; loop_cat <= eCategory.End; ++loop_cat)
			{
				// Shows only the header sprite of the current category and hides the other four.
				Lib.SpriteRend cat_spr = m_PopUp.transform.FindChild ("PopUp").FindChild("Window").FindChild(CATEGORY_NAME[(int)loop_cat]).GetComponent<Lib.SpriteRend>();
				
				if(loop_cat == m_Category)
				{
					cat_spr.visible = true;
				}
				else
				{
					cat_spr.visible = false;
				}
			}
			
			// 持ち物の武器表示
			Unit.BattleParam.stAllParam cur_member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(m_MemberIdx);
			if(m_Category == eCategory.EquipPet)
			{
				_DispPet("Now", cur_member.petID);
			}
			else if(m_Category == eCategory.Accessory)
			{
				_DispAccessory("Now", cur_member.accessoryID);
			}
			else
			{
				_DispWeapon("Now", cur_member.weaponID);
			}
			
			// 武器枠
			for(int btn_idx=0; btn_idx<EQUIP_LIST_NUM; btn_idx++)
			{
				// Slot btn_idx on page m_Page maps to list entry page * 6 + btn_idx. With 8
				// candidates on page 1, entries 6 and 7 fill slots 0 and 1, and slots 2 to 5 are
				// hidden.
				int list_idx = (m_Page * EQUIP_LIST_NUM) + btn_idx;
				if(list_idx < m_CatList.Count)
				{
					// リストが存在するなら表示
					_DispFrame(list_idx, btn_idx, true);
				}
				else
				{
					// リストが存在しないなら非表示
					_DispFrame(list_idx, btn_idx, false);
				}
			}
			
			// 選択の武器は初期化
			_DispWeapon("Selected", ZenbeZo.ZenbeZoManager.NON_ITEM_ID);
		}



		// 武器枠表示
		private void _DispFrame(int listIdx, int btnIdx, bool isDisp)
		{
			// Ignores slot numbers outside 0 to 5. listIdx is only read when isDisp is true, so
			// the caller must pass true only for an index below m_CatList.Count.
			if(btnIdx < 0 || btnIdx >= EQUIP_LIST_NUM)return;
			
			string name = "List" + btnIdx.ToString();
			Transform parent = m_PopUp.transform.FindChild ("PopUp").FindChild(name);
			Lib.SpriteRend bg = parent.FindChild("BG").GetComponent<Lib.SpriteRend>();
			Lib.SpriteRend sel_bg = parent.FindChild("SelectedBG").GetComponent<Lib.SpriteRend>();
			UI.Button btn = parent.FindChild("Button").GetComponent<UI.Button>();
			
			UI.Label name_label = parent.FindChild("Name").GetComponent<UI.Label>();
			
			
			if(isDisp == true)
			{
				bg.visible = true;
				sel_bg.visible = false;
				// Empty slots are made untouchable, so a list button can only report a slot that
				// has an entry in m_CatList.
				btn.touchable = true;
				name_label.visible = true;
				
				stCatElement elem = m_CatList[listIdx];
				name_label.text = ZenbeZo.ZenbeZoManager.GetName(elem.equipID);
			}
			else
			{
				
				bg.visible = false;
				sel_bg.visible = false;
				btn.touchable = false;
				name_label.visible = false;
				name_label.text = string.Empty;
			}
		}

		// 武器表示
		private void _DispWeapon(string objName, ushort weaponID)
		{
			// Fills a named panel ("Now" or "Selected") with a weapon's name, description, two
			// skill lines and icon. NON_ITEM_ID draws the "none" state and disables the panel's
			// button.
			Transform parent_obj = m_PopUp.transform.FindChild ("PopUp").FindChild(objName);
			
			if(weaponID != ZenbeZo.ZenbeZoManager.NON_ITEM_ID)
			{
				ZenbeZo.stWeaponData weapon = ZenbeZo.ZenbeZoManager.GetWeaponData(weaponID);
				ushort skill_0_id = ZenbeZo.ZenbeZoManager.GetSkillID(weapon.skill[0]);
				ushort skill_1_id = ZenbeZo.ZenbeZoManager.GetSkillID(weapon.skill[1]);
				
				//{表示
				//{名前
				UI.Label name_label = parent_obj.FindChild("Name").GetComponent<UI.Label>();
				name_label.text = ZenbeZo.ZenbeZoManager.GetName(weaponID);
				//}
				//{パラメータ
				UI.Label param_label = parent_obj.FindChild("Param").GetComponent<UI.Label>();
				param_label.text = ZenbeZo.ZenbeZoManager.GetExplain(weaponID);
				//}
				//{スキル
				UI.Label skill_line_label_0 = parent_obj.FindChild("Line0").GetComponent<UI.Label>();
				UI.Label skill_line_label_1 = parent_obj.FindChild("Line1").GetComponent<UI.Label>();
				// Each present skill shows its explanation in red if it is a drawback and in white
				// otherwise. When only the second skill exists, it moves up to Line0 and Line1
				// shows the grey "no skill" text.
				if(skill_0_id != ZenbeZo.ZenbeZoManager.NON_ITEM_ID
				   && skill_1_id != ZenbeZo.ZenbeZoManager.NON_ITEM_ID)
				{
					ZenbeZo.stSkillData skill_data_0 = ZenbeZo.ZenbeZoManager.GetSkillData(skill_0_id);
					ZenbeZo.stSkillData skill_data_1 = ZenbeZo.ZenbeZoManager.GetSkillData(skill_1_id);
					skill_line_label_0.text = ZenbeZo.ZenbeZoManager.GetExplain(skill_0_id);
					if(skill_data_0.isDemerit == true)
					{
						skill_line_label_0.color = Color.red;
					}
					else
					{
						skill_line_label_0.color = Color.white;
					}
					skill_line_label_1.text = ZenbeZo.ZenbeZoManager.GetExplain(skill_1_id);
					if(skill_data_1.isDemerit == true)
					{
						skill_line_label_1.color = Color.red;
					}
					else
					{
						skill_line_label_1.color = Color.white;
					}
				}
				else if(skill_0_id != ZenbeZo.ZenbeZoManager.NON_ITEM_ID)
				{
					ZenbeZo.stSkillData skill_data_0 = ZenbeZo.ZenbeZoManager.GetSkillData(skill_0_id);
					skill_line_label_0.text = ZenbeZo.ZenbeZoManager.GetExplain(skill_0_id);
					if(skill_data_0.isDemerit == true)
					{
						skill_line_label_0.color = Color.red;
					}
					else
					{
						skill_line_label_0.color = Color.white;
					}
					skill_line_label_1.text = "スキルなし";
					skill_line_label_1.color = Color.gray;
				}
				else if(skill_1_id != ZenbeZo.ZenbeZoManager.NON_ITEM_ID)
				{
					ZenbeZo.stSkillData skill_data_1 = ZenbeZo.ZenbeZoManager.GetSkillData(skill_1_id);
					skill_line_label_0.text = ZenbeZo.ZenbeZoManager.GetExplain(skill_1_id);
					if(skill_data_1.isDemerit == true)
					{
						skill_line_label_0.color = Color.red;
					}
					else
					{
						skill_line_label_0.color = Color.white;
					}
					skill_line_label_1.text = "スキルなし";
					skill_line_label_1.color = Color.gray;
				}
				else
				{
					skill_line_label_0.text = "スキルなし";
					skill_line_label_0.color = Color.gray;
					skill_line_label_1.text = "スキルなし";
					skill_line_label_1.color = Color.gray;
				}
				//}
				//{アイコン
				Lib.SpriteRend icon_spr = parent_obj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon_spr.visible = true;
				string icon_filename = Storage.ItemStorage.GetItemFileName(weaponID);
				string icon_spritename = Storage.ItemStorage.GetItemSpriteName(weaponID);
				// Loads the icon sprite from the sheet and sprite names that ItemStorage derives
				// from the item id.
				icon_spr.LoadMultiple(icon_filename, icon_spritename, -1);
				//}
				//{ボタン
				UI.Button btn = parent_obj.FindChild("Button").GetComponent<UI.Button>();
				btn.touchable = true;
				//}
			}
			else
			{
				// なし描画
				UI.Label name_label = parent_obj.FindChild("Name").GetComponent<UI.Label>();
				name_label.text = "なし";
				UI.Label param_label = parent_obj.FindChild("Param").GetComponent<UI.Label>();
				param_label.text = string.Empty;
				UI.Label skill_line_label_0 = parent_obj.FindChild("Line0").GetComponent<UI.Label>();
				skill_line_label_0.text = string.Empty;
				UI.Label skill_line_label_1 = parent_obj.FindChild("Line1").GetComponent<UI.Label>();
				skill_line_label_1.text = string.Empty;
				Lib.SpriteRend icon_spr = parent_obj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon_spr.visible = false;
				UI.Button btn = parent_obj.FindChild("Button").GetComponent<UI.Button>();
				btn.touchable = false;
			}
		}

		// アクセサリ表示
		private void _DispAccessory(string objName, ushort accessoryID)
		{
			// Same panel layout as _DispWeapon, but an accessory has a single skill, so only Line0
			// is used and Line1 is always cleared.
			Transform parent_obj = m_PopUp.transform.FindChild ("PopUp").FindChild(objName);
			
			if(accessoryID != ZenbeZo.ZenbeZoManager.NON_ITEM_ID)
			{
				ZenbeZo.stAccessoryData accessory = ZenbeZo.ZenbeZoManager.GetAccessoryData(accessoryID);
				ushort skill_id = ZenbeZo.ZenbeZoManager.GetSkillID(accessory.skill);
				
				//{表示
				//{名前
				UI.Label name_label = parent_obj.FindChild("Name").GetComponent<UI.Label>();
				name_label.text = ZenbeZo.ZenbeZoManager.GetName(accessoryID);
				//}
				//{パラメータ
				UI.Label param_label = parent_obj.FindChild("Param").GetComponent<UI.Label>();
				param_label.text = ZenbeZo.ZenbeZoManager.GetExplain(accessoryID);
				//}
				//{スキル
				UI.Label skill_line_label_0 = parent_obj.FindChild("Line0").GetComponent<UI.Label>();
				// A missing skill shows the grey "no skill" text. A drawback skill is shown in
				// red.
				if(skill_id != ZenbeZo.ZenbeZoManager.NON_ITEM_ID)
				{
					ZenbeZo.stSkillData skill_data = ZenbeZo.ZenbeZoManager.GetSkillData(skill_id);
					skill_line_label_0.text = ZenbeZo.ZenbeZoManager.GetExplain(skill_id);
					if(skill_data.isDemerit == true)
					{
						skill_line_label_0.color = Color.red;
					}
					else
					{
						skill_line_label_0.color = Color.white;
					}
				}
				else
				{
					skill_line_label_0.text = "スキルなし";
					skill_line_label_0.color = Color.gray;
				}
				UI.Label skill_line_label_1 = parent_obj.FindChild("Line1").GetComponent<UI.Label>();
				skill_line_label_1.text = string.Empty;
				//}
				//{アイコン
				Lib.SpriteRend icon_spr = parent_obj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon_spr.visible = true;
				string icon_filename = Storage.ItemStorage.GetItemFileName(accessoryID);
				string icon_spritename = Storage.ItemStorage.GetItemSpriteName(accessoryID);
				icon_spr.LoadMultiple(icon_filename, icon_spritename, -1);
				//}
				//{ボタン
				UI.Button btn = parent_obj.FindChild("Button").GetComponent<UI.Button>();
				btn.touchable = true;
				//}
			}
			else
			{
				// なし描画
				UI.Label name_label = parent_obj.FindChild("Name").GetComponent<UI.Label>();
				name_label.text = "なし";
				UI.Label param_label = parent_obj.FindChild("Param").GetComponent<UI.Label>();
				param_label.text = string.Empty;
				UI.Label skill_line_label_0 = parent_obj.FindChild("Line0").GetComponent<UI.Label>();
				skill_line_label_0.text = string.Empty;
				UI.Label skill_line_label_1 = parent_obj.FindChild("Line1").GetComponent<UI.Label>();
				skill_line_label_1.text = string.Empty;
				Lib.SpriteRend icon_spr = parent_obj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon_spr.visible = false;
				UI.Button btn = parent_obj.FindChild("Button").GetComponent<UI.Button>();
				btn.touchable = false;
			}
		}

		// 猟犬表示
		private void _DispPet(string objName, ushort petID)
		{
			// Same as _DispWeapon, but reads pet data. A pet has two skill slots with the same
			// red, white and grey rules.
			Transform parent_obj = m_PopUp.transform.FindChild ("PopUp").FindChild(objName);
			
			if(petID != ZenbeZo.ZenbeZoManager.NON_ITEM_ID)
			{
				ZenbeZo.stPetData pet = ZenbeZo.ZenbeZoManager.GetPetData(petID);
				ushort skill_0_id = ZenbeZo.ZenbeZoManager.GetSkillID(pet.skill[0]);
				ushort skill_1_id = ZenbeZo.ZenbeZoManager.GetSkillID(pet.skill[1]);
				
				//{表示
				//{名前
				UI.Label name_label = parent_obj.FindChild("Name").GetComponent<UI.Label>();
				name_label.text = ZenbeZo.ZenbeZoManager.GetName(petID);
				//}
				//{パラメータ
				UI.Label param_label = parent_obj.FindChild("Param").GetComponent<UI.Label>();
				param_label.text = ZenbeZo.ZenbeZoManager.GetExplain(petID);
				//}
				//{スキル
				UI.Label skill_line_label_0 = parent_obj.FindChild("Line0").GetComponent<UI.Label>();
				UI.Label skill_line_label_1 = parent_obj.FindChild("Line1").GetComponent<UI.Label>();
				// When only the second skill exists, it is shown on Line0.
				if(skill_0_id != ZenbeZo.ZenbeZoManager.NON_ITEM_ID
				   && skill_1_id != ZenbeZo.ZenbeZoManager.NON_ITEM_ID)
				{
					ZenbeZo.stSkillData skill_data_0 = ZenbeZo.ZenbeZoManager.GetSkillData(skill_0_id);
					ZenbeZo.stSkillData skill_data_1 = ZenbeZo.ZenbeZoManager.GetSkillData(skill_1_id);
					skill_line_label_0.text = ZenbeZo.ZenbeZoManager.GetExplain(skill_0_id);
					if(skill_data_0.isDemerit == true)
					{
						skill_line_label_0.color = Color.red;
					}
					else
					{
						skill_line_label_0.color = Color.white;
					}
					skill_line_label_1.text = ZenbeZo.ZenbeZoManager.GetExplain(skill_1_id);
					if(skill_data_1.isDemerit == true)
					{
						skill_line_label_1.color = Color.red;
					}
					else
					{
						skill_line_label_1.color = Color.white;
					}
				}
				else if(skill_0_id != ZenbeZo.ZenbeZoManager.NON_ITEM_ID)
				{
					ZenbeZo.stSkillData skill_data_0 = ZenbeZo.ZenbeZoManager.GetSkillData(skill_0_id);
					skill_line_label_0.text = ZenbeZo.ZenbeZoManager.GetExplain(skill_0_id);
					if(skill_data_0.isDemerit == true)
					{
						skill_line_label_0.color = Color.red;
					}
					else
					{
						skill_line_label_0.color = Color.white;
					}
					skill_line_label_1.text = "スキルなし";
					skill_line_label_1.color = Color.gray;
				}
				else if(skill_1_id != ZenbeZo.ZenbeZoManager.NON_ITEM_ID)
				{
					ZenbeZo.stSkillData skill_data_1 = ZenbeZo.ZenbeZoManager.GetSkillData(skill_1_id);
					skill_line_label_0.text = ZenbeZo.ZenbeZoManager.GetExplain(skill_1_id);
					if(skill_data_1.isDemerit == true)
					{
						skill_line_label_0.color = Color.red;
					}
					else
					{
						skill_line_label_0.color = Color.white;
					}
					skill_line_label_1.text = "スキルなし";
					skill_line_label_1.color = Color.gray;
				}
				else
				{
					skill_line_label_0.text = "スキルなし";
					skill_line_label_0.color = Color.gray;
					skill_line_label_1.text = "スキルなし";
					skill_line_label_1.color = Color.gray;
				}
				//}
				//{アイコン
				Lib.SpriteRend icon_spr = parent_obj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon_spr.visible = true;
				string icon_filename = Storage.ItemStorage.GetItemFileName(petID);
				string icon_spritename = Storage.ItemStorage.GetItemSpriteName(petID);
				icon_spr.LoadMultiple(icon_filename, icon_spritename, -1);
				//}
				//{ボタン
				UI.Button btn = parent_obj.FindChild("Button").GetComponent<UI.Button>();
				btn.touchable = true;
				//}
			}
			else
			{
				// なし描画
				UI.Label name_label = parent_obj.FindChild("Name").GetComponent<UI.Label>();
				name_label.text = "なし";
				UI.Label param_label = parent_obj.FindChild("Param").GetComponent<UI.Label>();
				param_label.text = string.Empty;
				UI.Label skill_line_label_0 = parent_obj.FindChild("Line0").GetComponent<UI.Label>();
				skill_line_label_0.text = string.Empty;
				UI.Label skill_line_label_1 = parent_obj.FindChild("Line1").GetComponent<UI.Label>();
				skill_line_label_1.text = string.Empty;
				Lib.SpriteRend icon_spr = parent_obj.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				icon_spr.visible = false;
				UI.Button btn = parent_obj.FindChild("Button").GetComponent<UI.Button>();
				btn.touchable = false;
			}
		}
		// カテゴリリストを作成
		private void _CreateCatList(eCategory cat)
		{
			// Always empties the list first, so a None category leaves m_CatList empty and
			// _GetMaxPage then reports one page.
			m_CatList.Clear();
			
			if(cat == eCategory.None)return;// とりあえず何も作らない、今はする必要なし
			
			// Pets come from the pet list in storage, and any pet for which IsEquippedPet is true
			// is skipped. listIdx records the pet-list index that _ExchangeEquip later passes to
			// RemovePet.
			if(cat == eCategory.EquipPet)
			{
				// 猟犬
				for(int item_idx=0; item_idx<Storage.ItemStorage.GetInstance().GetPetNum(); item_idx++)
				{
					// 装備していない猟犬をリストへ入れる
					if(Storage.ItemStorage.GetInstance().IsEquippedPet(item_idx))
					{
						//if one of the hunters currently being equipped is the same dog that's being checked by this loop, don't include it
						continue; // 装備中なら無視
					}
					
					stCatElement elem;
					elem.listIdx  = item_idx;
					elem.equipID = Storage.ItemStorage.GetInstance().GetPet(item_idx);
					m_CatList.Add(elem);
				}
			}
			else
			{
				// 武器
				for(int item_idx=0; item_idx<Storage.ItemStorage.GetInstance().GetEquipNum(); item_idx++)
				{
					// カテゴリに合った武器をリストへ入れる
					switch(cat)
					{
					//{スリングショット
					case eCategory.SlingShot:
					{
						// Weapon categories keep only equipment ids that are weapons whose type
						// matches the tab. Non-weapon ids and other weapon types are skipped.
						ushort equip_id = Storage.ItemStorage.GetInstance().GetEquipItem(item_idx);
						if(ZenbeZo.ZenbeZoManager.IsCorrectID(equip_id, ZenbeZo.eType.Weapon))
						{
							ZenbeZo.stWeaponData weapon = ZenbeZo.ZenbeZoManager.GetWeaponData(equip_id);
							if(weapon.type == ZenbeZo.eWeaponType.SlingShot)
							{
								stCatElement elem;
								elem.listIdx  = item_idx;
								elem.equipID = equip_id;
								m_CatList.Add(elem);
							}
						}
					}
					break;
					//}
						//{弓
					case eCategory.Bow:
					{
						ushort equip_id = Storage.ItemStorage.GetInstance().GetEquipItem(item_idx);
						if(ZenbeZo.ZenbeZoManager.IsCorrectID(equip_id, ZenbeZo.eType.Weapon))
						{
							ZenbeZo.stWeaponData weapon = ZenbeZo.ZenbeZoManager.GetWeaponData(equip_id);
							if(weapon.type == ZenbeZo.eWeaponType.Bow)
							{
								stCatElement elem;
								elem.listIdx  = item_idx;
								elem.equipID = equip_id;
								m_CatList.Add(elem);
							}
						}
					}
					break;
					//}
						//{銃
					case eCategory.Gun:
					{
						ushort equip_id = Storage.ItemStorage.GetInstance().GetEquipItem(item_idx);
						if(ZenbeZo.ZenbeZoManager.IsCorrectID(equip_id, ZenbeZo.eType.Weapon))
						{
							ZenbeZo.stWeaponData weapon = ZenbeZo.ZenbeZoManager.GetWeaponData(equip_id);
							if(weapon.type == ZenbeZo.eWeaponType.Gun)
							{
								stCatElement elem;
								elem.listIdx  = item_idx;
								elem.equipID = equip_id;
								m_CatList.Add(elem);
							}
						}
					}
					break;
					//}
						//{アクセサリ
					case eCategory.Accessory:
					{
						ushort equip_id = Storage.ItemStorage.GetInstance().GetEquipItem(item_idx);
						// The accessory tab keeps every accessory id without further filtering.
						if(ZenbeZo.ZenbeZoManager.IsCorrectID(equip_id, ZenbeZo.eType.Accessory))
						{
							//アクセサリは全て
							stCatElement elem;
							elem.listIdx  = item_idx;
							elem.equipID = equip_id;
							m_CatList.Add(elem);
						}
					}
					break;
					//}
					}
				}
			}
		}

		// パラメータ表示を現在の武器の値に戻す
		private void _DispParamReset()
		{
			// Passes the member's current items, so every "next" value equals the "now" value and
			// is drawn white. It is blank while nothing is selected.
			Unit.BattleParam.stAllParam member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(m_MemberIdx);
			_DispParamChange ( member.weaponID , member.accessoryID , member.petID );
		}
		// パラメータ表示を変更する
		private void _DispParamChange(ushort newWeaponID, ushort newAccessoryID, ushort newPetID)
		{
			// For HP, Atk, Hit and Eva, shows the member's current total and, when a slot is
			// selected, the total computed with the given three item ids. The party storage's cart
			// value is passed into each total.
			Unit.BattleParam.stAllParam now_member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(m_MemberIdx);
			ushort cart = Storage.ItemStorage.GetInstance().cart;
			
			//--HP--
			UI.Label hp_now_label = m_PopUp.transform.FindChild("PopUp").FindChild("Status").FindChild("HP").FindChild("Now").GetComponent<UI.Label>();
			int hp_now = now_member.GetTotalHP();
			hp_now_label.text = hp_now.ToString();
			UI.Label hp_next_label = m_PopUp.transform.FindChild("PopUp").FindChild("Status").FindChild("HP").FindChild("Next").GetComponent<UI.Label>();
			int hp_next = Unit.BattleParam.stAllParam.GetTotalHP(now_member.unitID, now_member.maxHP
			                                                     , newWeaponID, newAccessoryID, newPetID, cart);
			// The "next" number appears only while a list slot is selected. The colour below is
			// set either way.
			if(m_SelectedBtn != eButton.None)
			{
				hp_next_label.text = hp_next.ToString();
			}
			else
			{
				hp_next_label.text = string.Empty;
			}
			//>文字の色変更
			if(hp_next > hp_now )
			{
				hp_next_label.color = Color.green;
			}
			else if(hp_next < hp_now )
			{
				hp_next_label.color = Color.red;
			}
			else
			{
				//元の色に戻す
				hp_next_label.color = Color.white;
			}
			
			//--Atk--
			UI.Label atk_now_label = m_PopUp.transform.FindChild("PopUp").FindChild("Status").FindChild("Atk").FindChild("Now").GetComponent<UI.Label>();
			int atk_now = now_member.GetTotalAtk();
			atk_now_label.text = atk_now.ToString();
			UI.Label atk_next_label = m_PopUp.transform.FindChild("PopUp").FindChild("Status").FindChild("Atk").FindChild("Next").GetComponent<UI.Label>();
			// Unlike HP, the Atk, Hit and Eva totals take an extra argument, which is passed as 0.
			int atk_next = Unit.BattleParam.stAllParam.GetTotalAtk(now_member.unitID, now_member.atk, 0
			                                                       , newWeaponID, newAccessoryID, newPetID, cart);
			if(m_SelectedBtn != eButton.None)
			{
				atk_next_label.text = atk_next.ToString();
			}
			else
			{
				atk_next_label.text = string.Empty;
			}
			//>文字の色変更
			if(atk_next > atk_now )
			{
				atk_next_label.color = Color.green;
			}
			else if(atk_next < atk_now )
			{
				atk_next_label.color = Color.red;
			}
			else
			{
				//元の色に戻す
				atk_next_label.color = Color.white;
			}
			
			//--Hit--
			UI.Label hit_now_label = m_PopUp.transform.FindChild("PopUp").FindChild("Status").FindChild("Hit").FindChild("Now").GetComponent<UI.Label>();
			int hit_now = now_member.GetTotalHit();
			hit_now_label.text = hit_now.ToString();
			UI.Label hit_next_label = m_PopUp.transform.FindChild("PopUp").FindChild("Status").FindChild("Hit").FindChild("Next").GetComponent<UI.Label>();
			int hit_next = Unit.BattleParam.stAllParam.GetTotalHit(now_member.unitID, now_member.hit, 0
			                                                       , newWeaponID, newAccessoryID, newPetID, cart);
			if(m_SelectedBtn != eButton.None)
			{
				hit_next_label.text = hit_next.ToString();
			}
			else
			{
				hit_next_label.text = string.Empty;
			}
			//>文字の色変更
			if(hit_next > hit_now )
			{
				hit_next_label.color = Color.green;
			}
			else if(hit_next < hit_now )
			{
				hit_next_label.color = Color.red;
			}
			else
			{
				//元の色に戻す
				hit_next_label.color = Color.white;
			}
			
			//--Eva--
			UI.Label eva_now_label = m_PopUp.transform.FindChild("PopUp").FindChild("Status").FindChild("Eva").FindChild("Now").GetComponent<UI.Label>();
			int eva_now = now_member.GetTotalEva();
			eva_now_label.text = eva_now.ToString();
			UI.Label eva_next_label = m_PopUp.transform.FindChild("PopUp").FindChild("Status").FindChild("Eva").FindChild("Next").GetComponent<UI.Label>();
			int eva_next = Unit.BattleParam.stAllParam.GetTotalEva(now_member.unitID, now_member.eva, 0
			                                                       , newWeaponID, newAccessoryID, newPetID, cart);
			if(m_SelectedBtn != eButton.None)
			{
				eva_next_label.text = eva_next.ToString();
			}
			else
			{
				eva_next_label.text = string.Empty;
			}
			//>文字の色変更
			if(eva_next > eva_now )
			{
				eva_next_label.color = Color.green;
			}
			else if(eva_next < eva_now )
			{
				eva_next_label.color = Color.red;
			}
			else
			{
				//元の色に戻す
				eva_next_label.color = Color.white;
			}
		}


		// 持ち物の武器の更新
		private void _UpdateOwner(int memberIdx)
		{
			// Reads the member by the given index rather than m_MemberIdx, so it works during
			// Generate before that field is set.
			Unit.BattleParam.stAllParam member = Storage.PartyStorage.GetInstance().GetMemberFromIdx(memberIdx);
			
			Lib.SpriteRend face_spr = m_PopUp.transform.FindChild ("PopUp").FindChild("Owner").FindChild("Face").GetComponent<Lib.SpriteRend>();
			// The face sprite is chosen from the member's weapon and face index, which is why
			// weapon changes call this again.
			face_spr.LoadMultiple( Unit.HunterUnit.GetHunterFileName(), Unit.HunterUnit.GetHunterSpriteName(member.weaponID, member.faceIdx), -1 );
			
			UI.Label name_label = m_PopUp.transform.FindChild ("PopUp").FindChild("Owner").FindChild("Name").GetComponent<UI.Label>();
			name_label.text = ZenbeZo.ZenbeZoManager.GetName(member.unitID);
		}

		// ページ最大数の取得
		private int _GetMaxPage()
		{
			// Ceiling division by 6: 0 candidates give 0 (raised to 1 below), 6 give 1, 7 give 2
			// and 13 give 3.
			int max_page = (m_CatList.Count + EQUIP_LIST_NUM - 1) / EQUIP_LIST_NUM;
			if(max_page <= 0)
			{
				// An empty list still counts as one page, so the "1/1" label and page wrapping
				// never divide by or index with zero pages.
				max_page = 1;
			}
			return max_page;
		}

	};
};
