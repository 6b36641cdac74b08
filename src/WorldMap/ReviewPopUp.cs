/*
 * Shows a review-request popup and runs it as a step machine that Update advances each frame.
 * Generate creates the prefab, fills its labels, wires both buttons to one handler and calls
 * _InitAnim, which sets the open step. Pressing the link button swaps a sprite, starts a
 * one-second alarm, records an event flag and saves. AnimWait then waits for the alarm before
 * posting analytics, opening the store page and closing. m_Flag records whether an instance
 * exists, and any step other than None blocks input and Close.
 */
using System;
using UnityEngine;
using UI;

using Lib;
using Analyze;

namespace WorldMap {
public class ReviewPopUp : MonoBehaviour {

	/// <summary>
	/// Values come from casting the button id given to _ButtonCallback, so Link is 0 and Cancel is
	/// 1; any other id matches no case and is ignored.
	/// </summary>
	private enum eButton {
		Link,
		Cancel,
	}

	/// <summary>
	/// None marks an idle popup; every other value makes IsAnimated return true, so button presses
	/// and Close are dropped until Update brings the step back to None.
	/// </summary>
	protected enum eStep {
		None = -1,

		OpenReady,
		OpenWait,

		CloseReady,
		CloseWait,

		AnimWait	= 100
	}

	private const float POPUP_DEFAULT_SCALE_Y = 1f;
	private const float POPUP_SPEED_SCALE_Y = 0.1f;

    private const string WAIT_ALARM = "REVIEW_EAT_WAIT";
    private const float WAIT_TIME = 1f;

	/// <summary>
	/// Bit 30 (0x40000000) is set in Generate, cleared in Erase and read by isOpen.
	/// </summary>
	protected const uint FLAG_GENERATE				= 0x01u << 30;

	protected GameObject				m_PopUp;
	protected Action<string>			m_SelectedCallback;
	
	private uint						m_Flag;
	
	protected eStep						m_Step = eStep.None;

	public Action<string> callback {
		set {
			m_SelectedCallback = value;
		}
	}

	public bool isOpen {
		get {
			return ChkFlag(FLAG_GENERATE);
		}
	}

	public void Awake() {
		m_Step = eStep.None;
	}

	public void Update() {
		switch (m_Step) {
		case eStep.None:
			break;
			
		case eStep.OpenReady: 
			{
                /// ポップアップを開くまでのスケールアニメーションをさせる
				Trans tanim = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
				// The close step drives the same child toward 0 at the negated speed, so opening
				// and closing move at the same rate.
				tanim.dstScaleY = POPUP_DEFAULT_SCALE_Y;
				tanim.speedScaleY = POPUP_SPEED_SCALE_Y;
			
				Audio.GetClass().PlaySE("OpenSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));

				m_Step = eStep.OpenWait;
			}
			break;
		
		case eStep.OpenWait:
			{
                /// ポップアップを開いた時のスケールアニメーションが終わるのを待つ
				Trans tanim = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
				// Reaching None here is what lets button presses and Close act again.
				if(tanim.isAnimated == false) {
					m_Step = eStep.None;	// Popupが正常に開いた
				}
			}
			break;

		case eStep.CloseReady:
            {
                /// ポップアップを閉じるまでのスケールアニメーションをさせる
                Trans tanim = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
                tanim.dstScaleY = 0f;
                tanim.speedScaleY = -POPUP_SPEED_SCALE_Y;
                
                Audio.GetClass().PlaySE("CloseSE", Audio.eSEChannel.All, Audio.stOption.SEDefault(false));
				
				m_Step = eStep.CloseWait;
            }
			break;
		
		case eStep.CloseWait:
			{
                /// ポップアップを閉じた時のスケールアニメーションが終わるのを待つ
				Trans tanim = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
				if(tanim.isAnimated == false) {
					// Erase runs in the same frame the close animation ends, destroying the
					// instance and clearing FLAG_GENERATE before the step returns to idle.
					Erase();
                    m_Step = eStep.None;
				}
			}
            break;
            
        case eStep.AnimWait:
            {
                /// お鍋のアニメーション後、レビューへの誘導を行う
                if (!Alarm.GetClass().IsRest(WAIT_ALARM)) 
                {
                    // The Review event is sent with a value of 0, wrapped between PostStart and
                    // PostEnd.
                    PlayerAnalyze.GetClass().PostStart();
                    PlayerAnalyze.GetClass().PostEvent(eEventType.Review, 0);
                    PlayerAnalyze.GetClass().PostEnd();
					
					Application.OpenURL(@"https://play.google.com/store/apps/details?id=jp.co.renvevia.childhunter");
                    
                    // Closing starts only after the page is requested and then follows the normal
                    // CloseReady and CloseWait path.
                    m_Step = eStep.CloseReady;
                }
            }
            break;
		}
	}

	public void Erase() {
        // Nulling the field and clearing FLAG_GENERATE make isOpen report false after the object
        // is destroyed.
        Destroy(m_PopUp);
        m_PopUp = null;
		ResFlag(FLAG_GENERATE);
	}

    // アニメーション中か？
	public bool IsAnimated() {
		return m_Step != eStep.None;
	}
	
	public void Close() {
		// A Close during opening, the alarm wait or closing is dropped, not queued.
		if(IsAnimated() == false) {
			m_Step = eStep.CloseReady;
		}
	}

	public void Generate() {
        // ---------- m_PopUp初期化
        m_PopUp = MonoBehaviour.Instantiate(Resources.Load("WorldMap/Prefabs/Review")) as GameObject;
		m_PopUp.transform.localPosition = Vector3.zero;
        SetFlag(FLAG_GENERATE);

        // ---------- Caption
        {
			Label label = m_PopUp.transform.FindChild("PopUp/Caption").GetComponent<Label>();
			label.text = "ストアレビューのお願い";
		}
		// ---------- Line0
		{
			Label label = m_PopUp.transform.FindChild("PopUp/Line0").GetComponent<Label>();
			label.text = "「マタギの鍋」をプレイしていただき";
		}
		// ---------- Line1
		{
			Label label = m_PopUp.transform.FindChild("PopUp/Line1").GetComponent<Label>();
			label.text = "誠にありがとうございます。";
		}
		// ---------- Line2		
		{
			Label label = m_PopUp.transform.FindChild("PopUp/Line2").GetComponent<Label>();
			label.text = "もしよろしければ、「GooglePlay」での";
		}
		// ---------- Line3
		{
			Label label = m_PopUp.transform.FindChild("PopUp/Line3").GetComponent<Label>();
			label.text = "レビューをお願いいたします！";
		}
		// ---------- Link Button
		{
			UI.Button button = m_PopUp.transform.FindChild("PopUp/Link Button").GetComponent<UI.Button>();
			// Both buttons share this handler; the int id it receives picks the case in
			// _ButtonCallback.
			button.pushedCallback = _ButtonCallback;
		}
		// ---------- Cancel Button
		{
			UI.Button button = m_PopUp.transform.FindChild("PopUp/Cancel Button").GetComponent<UI.Button>();
			button.pushedCallback = _ButtonCallback;
		}
        _InitAnim();
	}

	private void _ButtonCallback(int id) {
		if(IsAnimated()) {
			return;
		}
		
		eButton btn = (eButton) id;
		switch(btn) {
		case eButton.Link:
			{
				// お鍋の反応
				SpriteRend orihime = m_PopUp.transform.FindChild("PopUp/Onabe").GetComponent<SpriteRend>();
				orihime.LoadMultiple("WorldMap/Textures/ReviewPopUp", "ReviewPopUp_EndOnabe", -1);
				// お鍋の反応アニメーション後にレビューページが開くようにウェイト
				Lib.Alarm.GetClass().Set(WAIT_ALARM, WAIT_TIME);
				
                Lib.Audio.GetClass().PlaySE("EatSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
                // The event flag is set and saved before the page opens, so the saved state
                // already holds it by then.
                Storage.ProcessManager.GetInstance().SetEventFlag(Storage.ProcessManager.EVENT_REVIEW_OK);
				Storage.SaveLoad.GetInstance().Save();
				
                m_Step = eStep.AnimWait;
			}
			break;
		
		case eButton.Cancel:
			// Cancel skips analytics and the page and goes straight to the close animation.
			m_Step = eStep.CloseReady;
			break;
		}
	}
	
	private void _InitAnim() {
		Trans tanim = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
		// Starting at zero Y scale lets OpenReady grow the child up to POPUP_DEFAULT_SCALE_Y.
		tanim.scaleY = 0f;
		
		m_Step = eStep.OpenReady;
	}

	protected bool ChkFlag(uint flag) {
		// For example, with m_Flag 0x40000000 and FLAG_GENERATE, the AND is nonzero, so the result
		// is true.
		return (m_Flag & flag) != 0u;
	}
	
	protected void ClrFlag() {
		m_Flag = 0u;
	}
	
	protected void SetFlag(uint flag) {
		m_Flag |= flag;
	}
	
	protected void ResFlag(uint flag) {
		// ANDing with the complement clears only the given bits; 0x40000001 with flag 0x40000000
		// leaves 0x00000001.
		m_Flag &= ~flag;
	}
}
}
