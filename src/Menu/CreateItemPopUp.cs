/*
 * Shows a popup that crafts an item in batches of CREATE_NUM, each batch using one unit of the
 * item's material and CREATE_COST money. Generate instantiates the prefab, routes its four buttons
 * to _ButtonCallback and fills the labels; Minus and Plus step m_Num by CREATE_NUM, wrapping
 * between 0 and _GetCreateMaxNum, and every change is redrawn by _CheckCreateNumDisplay. Yes
 * crafts through _CreateItem when m_Num is above zero and passes its message to
 * m_SelectedCallback; No passes null; both set m_Step to CloseReady.
 */
using UnityEngine;
using ZenbeZo;
using Lib;
using Storage;
using UI;

namespace Menu
{
	public class CreateItemPopUp : Scene.PopUpBase
	{
		// ----------------------------------
		// Enum
		// ----------------------------------
		private enum eButton{
			/// <summary>
			/// _ButtonCallback casts the reported int id straight to this enum, so Minus through No
			/// must stay 0 to 3 to match the ids the buttons send.
			/// </summary>
			None = -1,
			
			Minus,
			Plus,
			Yes,
			No,
		};

		// ----------------------------------
		// public
		// ----------------------------------

		// ----------------------------------
		// private
		// ----------------------------------
		public const int CREATE_NUM = 3;
		public const int CREATE_COST = 5;

		private ushort m_ItemID;
		private int m_Num;



		// ----------------------------------
		// function
		// ----------------------------------
		public CreateItemPopUp ()
		{

		}

		/// <summary>
		/// An item ID that fails IsCorrectID returns before anything is instantiated, so no popup
		/// appears and FLAG_GENERATE stays unset.
		/// </summary>
		public void Generate(ushort itemID)
		{
			if(ZenbeZoManager.IsCorrectID(itemID, eType.Item) == false){
				return;
			};
			
			m_PopUp = Resources.Load("Menu/PartsShop/Prefabs/CreateItem") as GameObject;
			m_PopUp = GameObject.Instantiate(m_PopUp);
			m_PopUp.transform.localPosition = Vector3.zero;
			
			this.SetFlag(FLAG_GENERATE);
			
			m_ItemID = itemID;
			m_Num = 0;
			
			// ボタンの割り振り
			UI.Button minusButton = m_PopUp.transform.FindChild("PopUp").FindChild("Minus Button").GetComponent<UI.Button>();
			minusButton.pushedCallback = this._ButtonCallback;
			
			UI.Button plusButton = m_PopUp.transform.FindChild("PopUp").FindChild("Plus Button").GetComponent<UI.Button>();
			plusButton.pushedCallback = this._ButtonCallback;
			
			UI.Button yesButton = m_PopUp.transform.FindChild("PopUp").FindChild("Yes Button").GetComponent<UI.Button>();
			yesButton.pushedCallback = this._ButtonCallback;
			
			UI.Button noButton = m_PopUp.transform.FindChild("PopUp").FindChild("No Button").GetComponent<UI.Button>();
			noButton.pushedCallback = this._ButtonCallback;
			
			stItemData itemData = ZenbeZoManager.GetItemData(m_ItemID);
			ushort matID =  ZenbeZoManager.GetMaterialID(itemData.createMat);
			string matName = ZenbeZoManager.GetName(matID);
			int matNum = ItemStorage.GetInstance().GetStackItemNum(matID);
			
			UI.Label matLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Material").FindChild("Name").GetComponent<UI.Label>();
			matLabel.text = matName;
			
			UI.Label matNumLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Material").FindChild("Num").GetComponent<UI.Label>();
			matNumLabel.text = matNum.ToString();
			
			string createdName = ZenbeZoManager.GetName(m_ItemID);
			int createdNum = ItemStorage.GetInstance().GetStackItemNum(m_ItemID);
			
			Lib.SpriteRend itemSR = m_PopUp.transform.FindChild("PopUp").FindChild("Target").FindChild("Icon").GetComponent<Lib.SpriteRend>();
			string fileName = ItemStorage.GetItemFileName(m_ItemID);
			string spriteName = ItemStorage.GetItemSpriteName(m_ItemID);
			itemSR.LoadMultiple(fileName, spriteName, -1);
			
			UI.Label itemLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Target").FindChild("Name").GetComponent<UI.Label>();
			itemLabel.text = createdName;
			
			UI.Label itemNumLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Target").FindChild("Num").GetComponent<UI.Label>();
			itemNumLabel.text = createdNum.ToString();
			
			this._CheckCreateNumDisplay();
			
			this._InitAnim();
		}

		private void _ButtonCallback(int id)
		{
			// Presses are ignored while IsAnimated reports true.
			if(this.IsAnimated()){
				return;
			}
			
			eButton button = (eButton)id;
			switch(button){
			case eButton.Minus:
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
				// Wraps at both ends: from 0, Minus gives -3 and jumps to the maximum (say 12),
				// while Plus from 12 gives 15 and returns to 0. With a maximum of 0 both buttons
				// leave m_Num at 0.
				m_Num -= CREATE_NUM;
				if(m_Num < 0){
					m_Num = this._GetCreateMaxNum();
				}	
				this._CheckCreateNumDisplay();
				break;
				
			case eButton.Plus:
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
				m_Num += CREATE_NUM;
				if(m_Num > this._GetCreateMaxNum()){
					m_Num = 0;
				}
				this._CheckCreateNumDisplay();
				break;
				
			case eButton.Yes:
				// With m_Num at 0 Yes does nothing: no sound, no callback, and the popup stays
				// open.
				if(m_Num > 0){
					string str = this._CreateItem();
					m_SelectedCallback (str);
					m_Step = eStep.CloseReady;
				}
				break;
				
			case eButton.No:
				Lib.Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
				m_SelectedCallback (null);
				m_Step = eStep.CloseReady;
				break;
			}
		}

		/// <summary>
		/// Takes materials, money and adds items in one go: m_Num 12 uses 4 materials and 20 money
		/// and adds 12 items. It does not check stock itself and relies on m_Num never exceeding
		/// _GetCreateMaxNum.
		/// </summary>
		public string _CreateItem()
		{
			stItemData itemData = ZenbeZoManager.GetItemData(m_ItemID);
			int sourceMatNum = this._GetSourceMatNum();
			ushort matID =  ZenbeZoManager.GetMaterialID(itemData.createMat);
			
			ItemStorage.GetInstance().AddStackItem(matID, -sourceMatNum);
			int sourceMoney = CREATE_COST * sourceMatNum;
			ItemStorage.GetInstance().EarnMoney(-sourceMoney);
			ItemStorage.GetInstance().AddStackItem(m_ItemID, m_Num);
			
			string itemName = ZenbeZoManager.GetName(m_ItemID);
			string str = "\n\n" + itemName +"　を　"+ m_Num + "個\n作成しました。";
			
			Lib.Audio.GetClass().PlaySE("BuySE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());

			return str;
		}

		/// <summary>
		/// Called from Generate and after every change to m_Num, keeping count, materials needed
		/// and total price in step.
		/// </summary>
		private void _CheckCreateNumDisplay()
		{
			UI.Label numLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Num Text").GetComponent<UI.Label>();
			numLabel.text = m_Num.ToString();
			
			int matNum = this._GetSourceMatNum();
			UI.Label matNumLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Total Material").FindChild("Num").GetComponent<UI.Label>();
			matNumLabel.text = matNum.ToString();
			
			int totalPrice = CREATE_COST * matNum;
			UI.Label priceLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Total Price").FindChild("Value").GetComponent<UI.Label>();
			priceLabel.text = totalPrice.ToString();
		}
		
		/// <summary>
		/// Returns the smallest of three limits, each a multiple of CREATE_NUM: room below the 999
		/// cap (holding 20 gives 979/3*3 = 978), materials times 3 (7 give 21), and whole batches
		/// affordable (money 23 gives 23/5*3 = 12). Here the result is 12.
		/// </summary>
		private int _GetCreateMaxNum()
		{
			stItemData itemData = ZenbeZoManager.GetItemData(m_ItemID);
			
			// 上限数999
			int limitNum = (999 - ItemStorage.GetInstance().GetStackItemNum(m_ItemID)) / CREATE_NUM * CREATE_NUM;
			
			// 原料からの生産数
			ushort matID =  ZenbeZoManager.GetMaterialID(itemData.createMat);
			int sourceNum = ItemStorage.GetInstance().GetStackItemNum(matID) * CREATE_NUM;
			
			// 所持金
			int gen = ItemStorage.GetInstance().GetMoney() / CREATE_COST * CREATE_NUM;
			
			// 一番少ない値を制作可能数とする
			if(limitNum <= sourceNum && limitNum <= gen){
				return limitNum;
			}else if(sourceNum <= limitNum && sourceNum <= gen){
				return sourceNum;
			}else{
				return gen;
			}
		}
		
		/// <summary>
		/// Rounds up to whole batches: 12 gives (12+2)/3 = 4, 0 gives 0. Since m_Num only moves in
		/// steps of CREATE_NUM, this equals m_Num/CREATE_NUM.
		/// </summary>
		private int _GetSourceMatNum()
		{
			// 原料個数
			return (m_Num + CREATE_NUM-1) / CREATE_NUM;
		}
	}
}
