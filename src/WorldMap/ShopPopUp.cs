/*
 * Shows the shop menu popup and sends button presses either to shop selection callbacks or to code
 * entry. Generate creates the prefab, wires the return button, the code button and five list
 * buttons to one handler, shows the free equipment slots and calls _InitAnim. The code button
 * opens the on-screen keyboard and sets FLAG_KEYBOARD. Update polls the keyboard until it is done,
 * and then _CheckInputCode redeems the text and reports a message through the code callback. While
 * the keyboard flag is set or IsAnimated is true, button presses are ignored.
 */
using System;
using UnityEngine;
using UI;

using Scene;
using Lib;
using Common;

namespace WorldMap {
public class ShopPopUp : PopUpBase {

	/// <summary>
	/// Values come from casting the button id, from Return at 0 to RMTShop at 6; ids outside that
	/// range match no case.
	/// </summary>
	private enum eButton {
		Return,
		Code,
		Pub,
		RepairShop,
		RecycleShop,
		PartsShop,
		RMTShop
	}

	/// <summary>
	/// The number of list buttons wired in Generate, looked up as List0 through List4.
	/// </summary>
	private const int BUTTON_NUM	= 5;

	/// <summary>
	/// Bit 0 is set while a keyboard opened from the code button is pending and cleared once Update
	/// sees it done.
	/// </summary>
	protected const uint FLAG_KEYBOARD				= 0x01u <<  0;
	
	private TouchScreenKeyboard			m_Keyboard;
	protected Action<string>			m_CodeCallback;
	
	private string						m_CodeStr	= String.Empty;

	public Action<string> codeCallback {
		set {
			m_CodeCallback = value;
		}
	}

	public override void Update() {
		// The flag is cleared and the reference dropped before _CheckInputCode runs, so the
		// buttons accept input again after entry.
		if(ChkFlag(FLAG_KEYBOARD)) {
			if(m_Keyboard.done) {
				ResFlag(FLAG_KEYBOARD);
				m_CodeStr = m_Keyboard.text;
				m_Keyboard = null;
				
				_CheckInputCode();
			}
		}
		
		base.Update();
	}

	public void Generate(bool isInputCodeEnable) {
        // ---------- m_PopUp初期化
        m_PopUp = MonoBehaviour.Instantiate(Resources.Load("WorldMap/Prefabs/Shop")) as GameObject;
		m_PopUp.transform.localPosition = Vector3.zero;
        SetFlag(FLAG_GENERATE);

        // ---------- Return Button
        {
			UI.Button button = m_PopUp.transform.FindChild("PopUp/Return Button").GetComponent<UI.Button>();
			button.pushedCallback = _ButtonCallback;
		}
		// ---------- Code Button
		{
			UI.Button button = m_PopUp.transform.FindChild("PopUp/Code Button").GetComponent<UI.Button>();
			button.pushedCallback = _ButtonCallback;
			// The code button is left in place but made untouchable when the caller disables code
			// entry or isPermitAppleGeass is false.
			if(isInputCodeEnable == false
            || ApplicationManager.GetInstance().isPermitAppleGeass == false) {
				button.touchable = false;
			}
		}
		// ---------- ItemShop
		for(int i=0; i<BUTTON_NUM; ++i) {
			string name = "List" + i;
			
			UI.Button button = m_PopUp.transform.FindChild("PopUp/" + name + "/Button").GetComponent<UI.Button>();
			button.pushedCallback = _ButtonCallback;
		}
		// The free-slot count in List2 is filled in when the popup opens and refreshed again only
		// after a successful redeem.
		_UpdateEmptyBag();

		_InitAnim();
	}

	private void _ButtonCallback(int id) {
		if(IsAnimated()) {
			return;
		}
		if(ChkFlag(FLAG_KEYBOARD)) {
			return;
		}

		eButton btn = (eButton) id;
		switch(btn) {
		case eButton.Return:
			Audio.GetClass().PlaySE("CancelSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
			m_Step = eStep.CloseReady;
			break;
		
		case eButton.Code:
			Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
			// The keyboard opens only when it is supported and not already shown; otherwise the
			// press just plays the sound.
			if(TouchScreenKeyboard.isSupported && TouchScreenKeyboard.visible == false) {
				m_CodeStr = String.Empty;
				// Opens with empty text and the default layout; the four false arguments turn off
				// autocorrection, multiline, secure and alert modes.
				m_Keyboard = TouchScreenKeyboard.Open(m_CodeStr, TouchScreenKeyboardType.Default, false, false, false, false, String.Empty);
				SetFlag(FLAG_KEYBOARD);
			}
			break;

		case eButton.Pub:
            Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
			// m_SelectedCallback must be set before a shop button is pressed; the shop name is
			// passed to it, for example "Pub" for id 2.
			m_SelectedCallback("Pub");
			break;
		
		case eButton.RepairShop:
			Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
            m_SelectedCallback("RepairShop");
			break;
		
		case eButton.RecycleShop:
			Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
            m_SelectedCallback("RecycleShop");
			break;
		
		case eButton.PartsShop:
			Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
            m_SelectedCallback("PartsShop");
			break;
		
		case eButton.RMTShop:
			Audio.GetClass().PlaySE("DecideSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
            m_SelectedCallback("RMTShop");
			break;
		}
	}

	private void _CheckInputCode() {
		// An empty entry is dropped with no callback.
		if(m_CodeStr != String.Empty) {
			// Only None leads to the gain message, the slot refresh and a save; error values other
			// than the three handled below produce no message.
			CodeInput.eError ret = CodeInput.CheckAndPresent(m_CodeStr);
			if(ret == CodeInput.eError.None) {
				// エラーなし
				string message = CodeInput.GetGainMessage(m_CodeStr);
				m_CodeCallback(message);
				
				// Refreshing before saving updates the List2 count to the free slots left after
				// the redeemed items are added.
				_UpdateEmptyBag();
				Storage.SaveLoad.GetInstance().Save();
			}
			else if(ret == CodeInput.eError.Overflow) {
				// 所持装備がいっぱい
				string message = "\n特典アイテムを持ちきれません。\n装備やアイテムの整理をして\n再度お試しください。";
				m_CodeCallback(message);
			}
			else if(ret == CodeInput.eError.Used) {
				// コードが使用済みのため
				string message = "\nそのアイテムコードは\n既に使用しています。";
				m_CodeCallback(message);
			}
			else if(ret == CodeInput.eError.MissCode) {
				// コード番号が違うため
				string message = "\nコードが間違っています。\nご確認の上、\n改めてお試しください。";
				m_CodeCallback(message);
			}
		}
	}
	
	/// <summary>
	/// Shows the remaining equipment slots in List2, so the player can see room before redeeming
	/// rewards that may fail with Overflow.
	/// </summary>
	private void _UpdateEmptyBag() {
		Label label = m_PopUp.transform.FindChild("PopUp/List2/Space").GetComponent<Label>();
		int num = Storage.ItemStorage.GetInstance().GetRestTotalEquipNum();
		label.text = num.ToString();
	}
}
}
