/*
 * Shows the eggs waiting in the item storage as a paged list of eight rows per page, and on OK
 * moves every egg stack into the regular stacked items and empties the egg data. Generate builds
 * the prefab, resets the page to 0, sends all three buttons to one callback and draws page 0. Back
 * and Next redraw a neighbouring page and wrap around at either end. _CheckDisplay and _GetMaxPage
 * read the egg count from storage on every call, so each redraw follows what storage holds at that
 * moment.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pet
{
	//--------------------------------------------------------
	// 卵取得ポップアップクラス.
	//--------------------------------------------------------
	public class GetEggPopUp : Scene.PopUpBase
	{
		// 卵リストの表示数
		private const int EGG_LIST_NUM = 8;

		// 現在のページ数
		private int m_Page;

		
		//----------------------------------------------------+
		// Enums											   |
		//----------------------------------------------------+
		// ボタン種別.
		private enum eButton
		{
			/// <summary>
			/// Button ids arrive as plain ints and are cast to this enum, so the prefab buttons
			/// must send OK = 0, Back = 1 and Next = 2; None (-1) matches no case.
			/// </summary>
			None = -1,
			OK,
			Back,
			Next,
		}

	
		//----------------------------------------------------+
		// Functions									       |
		//----------------------------------------------------+
		//--------------------------------------------------------
		// 生成処理を行います.
		//--------------------------------------------------------
		public void Generate()
		{
			// プレハブを読み込み.
			m_PopUp = GameObject.Instantiate(UnityEngine.Resources.Load("Pet/Prefabs/GetEgg")) as GameObject;
			m_PopUp.transform.localPosition = Vector3.zero;

			// ページ
			m_Page = 0;
			
			// 初期化が完了しています.
			SetFlag( FLAG_GENERATE );
			
			// ボタンのイベントを登録.
			UI.Button btn = m_PopUp.transform.Find("PopUp").Find("OK Button").GetComponent<UI.Button>();
			// All three buttons share _ButtonCallback, which tells them apart only by the id each
			// button passes.
			btn.pushedCallback = _ButtonCallback;
			UI.Button btn2 = m_PopUp.transform.Find("PopUp").Find("Page").Find("Back").GetComponent<UI.Button>();
			btn2.pushedCallback = _ButtonCallback;
			UI.Button btn3 = m_PopUp.transform.Find("PopUp").Find("Page").Find("Next").GetComponent<UI.Button>();
			btn3.pushedCallback = _ButtonCallback;

			// 表示
			_CheckDisplay(m_Page);

			// アニメーション初期化.
			_InitAnim();
		}
		
		//--------------------------------------------------------
		// ボタンからのコールバック
		//--------------------------------------------------------
		private void _ButtonCallback(int id)
		{
			// アニメーション中は抜ける.
			if(IsAnimated() == true)
				return;

			// An id outside 0..2 matches no case and the press does nothing.
			switch((eButton)id)
			{
			case eButton.OK:
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault(false));
				
				// 卵取得
				int eggNum = Storage.ItemStorage.GetInstance().GetEggDataNum();
				// Each egg stack is copied into the stacked items by id and count before ClearEgg
				// runs; clearing first would make the count zero and nothing would be added.
				for(int i = 0;i < eggNum;i++)
				{
					Storage.ItemStorage.stStack stack = Storage.ItemStorage.GetInstance().GetEgg(i);
					Storage.ItemStorage.GetInstance().AddStackItem(stack.id,stack.num);
				}
				Storage.ItemStorage.GetInstance().ClearEgg();

				// The owner is notified first, and only then is the popup marked ready to close.
				m_SelectedCallback(null);
				m_Step = eStep.CloseReady; // クローズの準備完了で、外部からの削除待ち.
				break;
			case eButton.Back:
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault(false));
				int pageBack = m_Page - 1;
				// Paging wraps around: Back on page 0 goes to the last page. With no eggs the max
				// page is 0, so this stays on page 0, and the display then shows "0/0" with every row
				// empty.
				if(pageBack < 0)
					pageBack = Mathf.Max(_GetMaxPage() - 1, 0);
				_CheckDisplay(pageBack);
				break;
			case eButton.Next:
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault(false));
				int pageNext = m_Page + 1;
				// Next wraps to page 0 after the last page: with 10 eggs there are 2 pages, so
				// page 1 plus 1 is 2 and resets to 0. With no eggs the page count is 0, so Next
				// also stays on page 0.
				if(pageNext >= _GetMaxPage())
					pageNext = 0;
				_CheckDisplay(pageNext);
				break;
			}
		}
		
		//--------------------------------------------------------
		// ページ切り替え
		//--------------------------------------------------------
		public void _CheckDisplay(int page)
		{
			// m_Page is stored first because the page label and the row offset below both read it.
			m_Page = page;

			UI.Label pageNoLabel = m_PopUp.transform.Find("PopUp").Find("Page").Find("Text").GetComponent<UI.Label>();
			// The page count is rounded up: 0 eggs give 0 pages and the label shows "0/0"; 9 eggs
			// give 2 pages, and page 0 shows "1/2".
			if(_GetMaxPage() > 0)
				pageNoLabel.text = (m_Page+1).ToString() + "/" + _GetMaxPage().ToString();
			else
				pageNoLabel.text = "0/0";

			int eggNum = Storage.ItemStorage.GetInstance().GetEggDataNum();
			// Row i shows egg number page × 8 + i, so page 1 covers eggs 8 to 15.
			int offset = m_Page * EGG_LIST_NUM;
			for(int i = 0;i < EGG_LIST_NUM;i++)
			{
				string listName = "List" + i.ToString();
				int index = offset + i;
				// Rows past the last egg get a hidden icon and an empty name, so entries drawn for
				// an earlier page don't stay on screen.
				if(index < eggNum)
				{
					Lib.SpriteRend rend = m_PopUp.transform.Find("PopUp").Find(listName).Find("Icon").GetComponent<Lib.SpriteRend>();
					rend.visible = true;
					Storage.ItemStorage.stStack stack = Storage.ItemStorage.GetInstance().GetEgg(index);
					ZenbeZo.stMaterialData matData = ZenbeZo.ZenbeZoManager.GetMaterialData(stack.id);
					UI.Label nameLabel = m_PopUp.transform.Find("PopUp").Find(listName).Find("Name").GetComponent<UI.Label>();
					nameLabel.text = matData.name + " : " + stack.num.ToString() + "個";
				}
				else
				{
					Lib.SpriteRend rend = m_PopUp.transform.Find("PopUp").Find(listName).Find("Icon").GetComponent<Lib.SpriteRend>();
					rend.visible = false;
					UI.Label nameLabel = m_PopUp.transform.Find("PopUp").Find(listName).Find("Name").GetComponent<UI.Label>();
					nameLabel.text = string.Empty;
				}
			}
		}
		
		//--------------------------------------------------------
		// ページ数計算
		//--------------------------------------------------------
		private int _GetMaxPage()
		{
			// (母数 + 閾値 - 1)/閾値
			return ((Storage.ItemStorage.GetInstance().GetEggDataNum() + EGG_LIST_NUM - 1) / EGG_LIST_NUM);
		}
	}
} // namespace Pet
