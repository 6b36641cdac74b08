/*
 * Shows one alert popup at a time, built from a prefab loaded from Resources, with child panels
 * for the Wait, OK, YesNo, Figure and Buy types whose Y scale is animated open and closed through
 * a Lib.Trans component. Generate either builds the popup and fills m_Now, or, when a popup is
 * already up, stores the request in m_Next and starts closing the current one. Update's step
 * machine then opens or closes the panel, and on ReadyNext either generates the queued alert or
 * destroys the popup. OnGUI writes the message into the panel's line labels once per alert. Button
 * presses reach _ButtonCallback, which reports yes or no with the current value to the caller, or
 * steps the number shown by the Figure and Buy panels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Alert
{
	public class AlertPopUp : MonoBehaviour
	{
		const float POPUP_DEFAULT_SCALE_Y = 1.0f;
		const float POPUP_SPEED_SCALE_Y = 0.1f;
		/// <summary>
		/// Number of "Line0".."LineN-1" labels OnGUI looks up under each panel, so these must match
		/// the prefab's children or the GetComponent call on the missing child throws.
		/// </summary>
		const int WAIT_ALERT_LINE_MAX = 7;
		const int OK_ALERT_LINE_MAX = 5;
		const int YESNO_ALERT_LINE_MAX = 5;
		const int FIGURE_ALERT_LINE_MAX = 3;
		const int BUY_ALERT_LINE_MAX = 3;
		/// <summary>
		/// Passed to MsgUnit.SetMsg together with the panel's label count.
		/// </summary>
		const int DEFAULT_MSG_WIDTH = 460;
		const int DEFAULT_FONT_SIZE = 30;

		/// <summary>
		/// BGOnly has no panel, so Update finds no Lib.Trans for it and Generate leaves the step at
		/// None instead of starting an open animation.
		/// </summary>
		public enum eType
		{
			None = -1,
			BGOnly,
			Wait,
			OK,
			YesNo,
			Figure,
			Buy,
		}

		/// <summary>
		/// Open runs OpenReady, OpenWait, then None. Close runs CloseReady, CloseWait, then
		/// ReadyNext, which either generates the queued alert or erases the popup and returns to
		/// None.
		/// </summary>
		private enum eStep
		{
			None = -1,
			OpenReady,
			OpenWait,
			CloseReady,
			CloseWait,
			ReadyNext,
		}

		/// <summary>
		/// _ButtonCallback casts the button's int id to this enum, so the ids must be Yes=0, No=1,
		/// Back=2, Next=3.
		/// </summary>
		private enum eButton
		{
			Yes = 0,
			No,
			Back,
			Next,
		}

		/// <summary>
		/// value is the number the user is choosing and starts at min. For Buy the price label
		/// shows price times value. An alertType of None marks an empty slot.
		/// </summary>
		private struct stAlertParam
		{
			public eType	alertType;
			public Action<bool, int>	callback;
			public string	msg;
			public int		value;
			public int		min;
			public int		max;
			public int		price;

			public static stAlertParam Default()
			{
				stAlertParam inst;
				inst.alertType	= eType.None;
				inst.callback	= null;
				inst.msg		= null;
				inst.value		= 0;
				inst.min		= 0;
				inst.max		= 0;
				inst.price      = 0;
				return inst;
			}
		}

		/// <summary>
		/// Set once a popup has been generated and cleared by Erase. While set, Generate queues
		/// requests instead of showing them.
		/// </summary>
		const uint FLAG_GENERATE = 1<<0;
		
		// public変数 ////////////////////////////////////////////////////////
		public bool isOpen{
			get { return ChkFlag(FLAG_GENERATE); }
		}


		// private変数 ////////////////////////////////////////////////////////
		GameObject			m_PopUp		= null;
		eStep				m_Step		= eStep.None;
		/// <summary>
		/// m_Now holds the alert currently shown. m_Next holds the single queued request; while it
		/// is filled, further Generate calls are dropped.
		/// </summary>
		stAlertParam		m_Now;
		stAlertParam		m_Next;
		uint				m_Flag		= 0;

		Msg.MsgUnit m_MsgUnit = new Msg.MsgUnit();

		// public メソッド ////////////////////////////////////////////////////
		public void Awake()
		{
			m_Now = stAlertParam.Default();
			m_Next = stAlertParam.Default();
			m_Step = eStep.None;
		}

		public void Update()
		{
			if (m_PopUp == null)
				return;

			// trans stays null for BGOnly. Generate and Close only give BGOnly the steps None or
			// ReadyNext, and neither of those steps reads trans.
			Lib.Trans trans = null;
			if (m_Now.alertType == eType.Wait)
			{
				trans = m_PopUp.transform.FindChild("Wait PopUp").GetComponent<Lib.Trans>();
			}
			else if (m_Now.alertType == eType.OK)
			{
				trans = m_PopUp.transform.FindChild("OK PopUp").GetComponent<Lib.Trans>();
			}
			else if (m_Now.alertType == eType.YesNo)
			{
				trans = m_PopUp.transform.FindChild("YesNo PopUp").GetComponent<Lib.Trans>();
			}
			else if (m_Now.alertType == eType.Figure)
			{
				trans = m_PopUp.transform.FindChild("Figure PopUp").GetComponent<Lib.Trans>();
			}
			else if (m_Now.alertType == eType.Buy)
			{
				trans = m_PopUp.transform.FindChild("Buy PopUp").GetComponent<Lib.Trans>();
			}

			switch (m_Step)
			{
			case eStep.None:
				break;
			// Sets the target scale and speed on the panel's Lib.Trans, then polls its isAnimated
			// flag in OpenWait until the animation ends.
			case eStep.OpenReady:
				trans.dstScaleY = POPUP_DEFAULT_SCALE_Y;
				trans.speedScaleY = POPUP_SPEED_SCALE_Y;
				Lib.Audio.GetClass().PlaySE("OpenSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
				m_Step = eStep.OpenWait;
				break;
			case eStep.OpenWait:
				if (trans.isAnimated == false)
				{
					m_Step = eStep.None;
				}
				break;
			// Negative speed with a target of 0 shrinks the panel. CloseWait then waits for the
			// animation to end before moving on to ReadyNext.
			case eStep.CloseReady:
				trans.dstScaleY = 0;
				trans.speedScaleY = -POPUP_SPEED_SCALE_Y;
				Lib.Audio.GetClass().PlaySE("CloseSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
				m_Step = eStep.CloseWait;
				break;
			case eStep.CloseWait:
				if (trans.isAnimated == false)
				{
					m_Step = eStep.ReadyNext;
				}
				break;
			case eStep.ReadyNext:
				if (m_Next.alertType != eType.None)
				{
					// The flag is cleared so that Generate takes the build branch instead of
					// queuing again. The existing popup is kept, so the prefab is not loaded a
					// second time.
					ResFlag(FLAG_GENERATE);
					eType alertType = m_Next.alertType;
					Action<bool, int> callback = m_Next.callback;
					string msg = m_Next.msg;
					int min = m_Next.min;
					int max = m_Next.max;
					int price = m_Next.price;
					// m_Next must be reset before Generate is called, because Generate returns
					// early while m_Next.alertType is not None. value is not copied, since
					// Generate sets it back to min.
					m_Next = stAlertParam.Default();
					Generate(alertType, msg, callback, min, max, price);
				}
				else
				{
					// With nothing queued, the popup object is destroyed and the step machine goes
					// idle.
					Erase();
					m_Step = eStep.None;
				}
				break;
			default:
				break;
			}
		}

		public void OnGUI()
		{
			// msg is non-null only right after Generate. Clearing it at the end means the labels
			// are written once, although OnGUI runs every GUI event.
			if (m_Now.msg == null)
				return;

			List<UI.Label> msgLabels = new List<UI.Label>();
			if (m_Now.alertType == eType.Wait)
			{
				for (int i = 0; i < WAIT_ALERT_LINE_MAX; ++i)
				{
					string line = "Line" + i;
					UI.Label msgLabel = m_PopUp.transform.FindChild("Wait PopUp").FindChild(line).GetComponent<UI.Label>();
					msgLabels.Add(msgLabel);
				}
			}
			else if (m_Now.alertType == eType.OK)
			{
				for (int i = 0; i < OK_ALERT_LINE_MAX; ++i)
				{
					string line = "Line" + i;
					UI.Label msgLabel = m_PopUp.transform.FindChild("OK PopUp").FindChild(line).GetComponent<UI.Label>();
					msgLabels.Add(msgLabel);
				}
			}
			else if (m_Now.alertType == eType.YesNo)
			{
				for (int i = 0; i < YESNO_ALERT_LINE_MAX; ++i)
				{
					string line = "Line" + i;
					UI.Label msgLabel = m_PopUp.transform.FindChild("YesNo PopUp").FindChild(line).GetComponent<UI.Label>();
					msgLabels.Add(msgLabel);
				}
			}
			else if (m_Now.alertType == eType.Figure)
			{
				for (int i = 0; i < FIGURE_ALERT_LINE_MAX; ++i)
				{
					string line = "Line" + i;
					UI.Label msgLabel = m_PopUp.transform.FindChild("Figure PopUp").FindChild(line).GetComponent<UI.Label>();
					msgLabels.Add(msgLabel);
				}
			}
			else if (m_Now.alertType == eType.Buy)
			{
				for (int i = 0; i < BUY_ALERT_LINE_MAX; ++i)
				{
					string line = "Line" + i;
					UI.Label msgLabel = m_PopUp.transform.FindChild("Buy PopUp").FindChild(line).GetComponent<UI.Label>();
					msgLabels.Add(msgLabel);
				}
			}

			// Example: an OK alert has 5 labels. If the message splits into 2 lines, Line0 and
			// Line1 get text and Line2 to Line4 are blanked. An alert type with no panel gives a
			// count of 0, so no label is written.
			m_MsgUnit.SetMsg(m_Now.msg, msgLabels.Count, DEFAULT_MSG_WIDTH, DEFAULT_FONT_SIZE);
			for (int i = 0; i < msgLabels.Count; ++i)
			{
				UI.Label msgLabel = msgLabels[i];
				if (i < m_MsgUnit.msgLine)
				{
					msgLabel.text = m_MsgUnit[i];
				}
				else
				{
					msgLabel.text = string.Empty;
				}
			}

			m_Now.msg = null;
		}

		public void Generate(eType alertType, string msg, Action<bool, int> callback = null, int min = 0, int max = 999, int price = 0)
		{
			// Only one request can wait. A second call while one is queued is ignored.
			if (m_Next.alertType != eType.None)
			{
				return;
			}

			if (ChkFlag(FLAG_GENERATE))
			{
				m_Next.alertType = alertType;
				m_Next.callback = callback;
				m_Next.msg = msg;
				m_Next.value = min;
				m_Next.min = min;
				m_Next.max = max;
				m_Next.price = price;
				// The current BGOnly alert has no panel to shrink, so the code skips straight to
				// ReadyNext.
				if (m_Now.alertType != eType.BGOnly)
				{
					m_Step = eStep.CloseReady;
				}
				else
				{
					m_Step = eStep.ReadyNext;
				}
			}
			else
			{
				if (m_PopUp == null)
				{
					// The prefab is instantiated and its buttons are wired only when no popup
					// exists. The popup is then reused for each alert until Erase.
					m_PopUp = Instantiate(Resources.Load("Alert/Prefabs/Alert")) as GameObject;
					m_PopUp.transform.localPosition = Vector3.zero;
					UI.Button okButton = m_PopUp.transform.FindChild("OK PopUp").FindChild("OK Button").GetComponent<UI.Button>();
					okButton.pushedCallback = _ButtonCallback;

					UI.Button yesButton = m_PopUp.transform.FindChild("YesNo PopUp").FindChild("Yes Button").GetComponent<UI.Button>();
					yesButton.pushedCallback = _ButtonCallback;
					UI.Button noButton = m_PopUp.transform.FindChild("YesNo PopUp").FindChild("No Button").GetComponent<UI.Button>();
					noButton.pushedCallback = _ButtonCallback;

					UI.Button yesFigureButton = m_PopUp.transform.FindChild("Figure PopUp").FindChild("Yes Button").GetComponent<UI.Button>();
					yesFigureButton.pushedCallback = _ButtonCallback;
					UI.Button noFigureButton = m_PopUp.transform.FindChild("Figure PopUp").FindChild("No Button").GetComponent<UI.Button>();
					noFigureButton.pushedCallback = _ButtonCallback;
					UI.Button backFigureButton = m_PopUp.transform.FindChild("Figure PopUp").FindChild("Back Button").GetComponent<UI.Button>();
					backFigureButton.pushedCallback = _ButtonCallback;
					UI.Button nextFigureButton = m_PopUp.transform.FindChild("Figure PopUp").FindChild("Next Button").GetComponent<UI.Button>();
					nextFigureButton.pushedCallback = _ButtonCallback;

					UI.Button yesBuyButton = m_PopUp.transform.FindChild("Buy PopUp").FindChild("Yes Button").GetComponent<UI.Button>();
					yesBuyButton.pushedCallback = _ButtonCallback;
					UI.Button noBuyButton = m_PopUp.transform.FindChild("Buy PopUp").FindChild("No Button").GetComponent<UI.Button>();
					noBuyButton.pushedCallback = _ButtonCallback;
					UI.Button backBuyButton = m_PopUp.transform.FindChild("Buy PopUp").FindChild("Back Button").GetComponent<UI.Button>();
					backBuyButton.pushedCallback = _ButtonCallback;
					UI.Button nextBuyButton = m_PopUp.transform.FindChild("Buy PopUp").FindChild("Next Button").GetComponent<UI.Button>();
					nextBuyButton.pushedCallback = _ButtonCallback;

				}

				m_Now.alertType = alertType;
				m_Now.callback = callback;
				m_Now.msg = msg;
				m_Now.value = min;
				m_Now.min = min;
				m_Now.max = max;
				m_Now.price = price;


				if (m_Now.alertType == eType.Figure)
				{
					UI.Label label = m_PopUp.transform.FindChild("Figure PopUp").FindChild("Num").GetComponent<UI.Label>();
					label.text = m_Now.value.ToString();
				}
				else if (m_Now.alertType == eType.Buy)
				{
					UI.Label label = m_PopUp.transform.FindChild("Buy PopUp").FindChild("Num").GetComponent<UI.Label>();
					label.text = m_Now.value.ToString();
					
					UI.Label label_price = m_PopUp.transform.FindChild("Buy PopUp").FindChild("Price").GetComponent<UI.Label>();
					// Example: price 120 and value 3 show "360".
					label_price.text = (m_Now.price * m_Now.value).ToString();
				}

				SetFlag(FLAG_GENERATE);

				// Every panel is collapsed to scale 0, so only the one that Update opens for the
				// new type becomes visible.
				Lib.Trans waitTrans = m_PopUp.transform.FindChild("Wait PopUp").GetComponent<Lib.Trans>();
				waitTrans.scaleY = 0;

				Lib.Trans okTrans = m_PopUp.transform.FindChild("OK PopUp").GetComponent<Lib.Trans>();
				okTrans.scaleY = 0;

				Lib.Trans yesNoTrans = m_PopUp.transform.FindChild("YesNo PopUp").GetComponent<Lib.Trans>();
				yesNoTrans.scaleY = 0;

				Lib.Trans yesFigureTrans = m_PopUp.transform.FindChild("Figure PopUp").GetComponent<Lib.Trans>();
				yesFigureTrans.scaleY = 0;

				Lib.Trans yesBuyTrans = m_PopUp.transform.FindChild("Buy PopUp").GetComponent<Lib.Trans>();
				yesBuyTrans.scaleY = 0;
				
				if (alertType != eType.BGOnly)
				{
					m_Step = eStep.OpenReady;
				}
				else
				{
					m_Step = eStep.None;
				}
			}
		}

		/// <summary>
		/// Skips the close animation and goes straight to ReadyNext, which shows the queued alert
		/// or erases the popup.
		/// </summary>
		public void Close()
		{
			m_Step = eStep.ReadyNext;
		}

		public void Erase()
		{
			Destroy(m_PopUp);
			m_PopUp = null;
			ResFlag(FLAG_GENERATE);
		}

		public bool IsAnimated()
		{
			// Returns true only when the step machine is idle (eStep.None).
			return 	(m_Step == eStep.None) ? true : false;
		}

		// ButtonのCallback実行用 ////////////////////////////////////////
		private void _ButtonCallback(int id)
		{
			// Presses during an open or close animation are ignored. After Yes or No starts the
			// close, further presses are dropped as well.
			if(IsAnimated() == false)
			{
				return;
			}
			eButton button = (eButton)id;
			switch(button)
			{
			case eButton.Yes:
					if(m_Now.callback != null)
					{
						// The callback runs before the close starts and receives the current
						// value, which for Figure and Buy is the chosen number.
						m_Now.callback(true, m_Now.value);
					}
					m_Step = eStep.CloseReady;
					break;
			case eButton.No:
					if(m_Now.callback != null)
					{
						m_Now.callback(false, m_Now.value);
					}
					m_Step = eStep.CloseReady;
					break;
			case eButton.Back:
					m_Now.value--;
					// Wraps around. Example: with min 0, max 999 and value 0, Back gives -1, which
					// is below min, so value becomes 999.
					if(m_Now.value < m_Now.min)
					{
						m_Now.value = m_Now.max;
					}
					if (m_Now.alertType == eType.Figure)
					{
						UI.Label label = m_PopUp.transform.FindChild("Figure PopUp").FindChild("Num").GetComponent<UI.Label>();
						label.text = m_Now.value.ToString();
					}
					else if (m_Now.alertType == eType.Buy)
					{
						UI.Label label = m_PopUp.transform.FindChild("Buy PopUp").FindChild("Num").GetComponent<UI.Label>();
						label.text = m_Now.value.ToString();

						UI.Label label_price = m_PopUp.transform.FindChild("Buy PopUp").FindChild("Price").GetComponent<UI.Label>();
						label_price.text = (m_Now.price * m_Now.value).ToString();
					}
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
					break;
			case eButton.Next:
				m_Now.value++;
				// Wraps the other way: with max 999, Next on 999 gives 1000, so value returns to
				// min.
				if(m_Now.value > m_Now.max)
				{
					m_Now.value = m_Now.min;
				}
				if (m_Now.alertType == eType.Figure)
				{
					UI.Label label = m_PopUp.transform.FindChild("Figure PopUp").FindChild("Num").GetComponent<UI.Label>();
					label.text = m_Now.value.ToString();
				}
				else if (m_Now.alertType == eType.Buy)
				{
					UI.Label label = m_PopUp.transform.FindChild("Buy PopUp").FindChild("Num").GetComponent<UI.Label>();
					label.text = m_Now.value.ToString();

					UI.Label label_price = m_PopUp.transform.FindChild("Buy PopUp").FindChild("Price").GetComponent<UI.Label>();
					label_price.text = (m_Now.price * m_Now.value).ToString();
				}
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
				break;

			}
		}

		/// <summary>
		/// Bit helpers over m_Flag. ResFlag clears only the given bits, while ClrFlag clears all of
		/// them.
		/// </summary>
		bool				ChkFlag(uint flag) { return (m_Flag & flag) != 0; }
		void				ClrFlag() { m_Flag = 0; }
		void				SetFlag(uint flag) { m_Flag |= flag; }
		void				ResFlag(uint flag) { m_Flag &= ~flag; }
	}
}
