/*
 * Shows one news item in a pop-up that runs its own animation and closes it on request. Generate
 * instantiates the prefab, records the item's ID and link, and wires the close and link buttons.
 * It also sets the title, stores the message for OnGUI to lay out once over four label lines, and
 * starts an image download whose texture is fitted into a 560 by 400 area. It then flattens the
 * panel and sets the step to OpenReady. Update drives the panel's Y scale through opening and
 * closing; when closing finishes it destroys the pop-up and invokes the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;
using NC.InfoPopup;
using Msg;
using Lib;

namespace WorldMap
{
	public class NewsBoardPopUp : MonoBehaviour
	{
		/// <summary>
		/// None means idle; IsAnimated treats every other step as an animation in progress, so
		/// button presses are dropped.
		/// </summary>
		private enum eStep
		{
			None = -1,
			OpenReady,
			OpenWait,
			CloseReady,
			CloseWait,
		}

		/// <summary>
		/// Follows the int ids passed to _ButtonCallback: 0 closes and 1 opens the link.
		/// </summary>
		private enum eButton
		{
			Close,
			Link,
		}

		private const float POPUP_DEFAULT_SCALE_Y = 1.0f;		//ポップアップの倍率Y表示倍率
		private const float POPUP_SPEED_SCALE_Y = 0.1f;			//ポップアップの倍率Yのアニメ速度

		private const int EXPLAIN_MSG_LINE_NUM = 4;				//メッセージの行数
		private const int EXPLAIN_MSG_WIDTH = 580;				//改行する幅(最大)
		private const int EXPLAIN_MSG_FONT_SIZE = 24;			//フォントサイズ

		/// <summary>
		/// Bounds, in sprite units, that GetSpriteForTex2d fits the downloaded image into.
		/// </summary>
		private const float IMAGE_MAX_LENGTH_V = 400.0f;
		private const float IMAGE_MAX_LENGTH_H = 560.0f;

		private const uint FLAG_GENERATE	= 1 << 0;			//生成済み

		private WWWTimeOut					m_WWW;	            //画像取得

		private string						m_LinkURL;

		private GameObject					m_PopUp;
		private eStep						m_Step = eStep.None;

		/// <summary>
		/// Stays -1 until Generate stores the shown item's ID through dispID.
		/// </summary>
		private int							m_DispID = -1;
		/// <summary>
		/// Non-null only between Generate and the next OnGUI, which lays it out once and clears it.
		/// </summary>
		private string						m_DrawMsg;
		private MsgUnit						m_MsgDivide = new MsgUnit();

		private System.Action				m_SelectedCallback;

		private uint						m_Flag;

		public void Awake()
		{
			m_Step = eStep.None;
		}

		public void Update()
		{
			switch(m_Step)
			{
			case eStep.None:
				break;

			case eStep.OpenReady:
				{
					Trans popup = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
					// Generate left scaleY at 0; this sets the target to 1 with speed 0.1 so the
					// panel grows open.
					popup.dstScaleY = POPUP_DEFAULT_SCALE_Y;
					popup.speedScaleY = POPUP_SPEED_SCALE_Y;
					Audio.GetClass().PlaySE("OpenSE");
					m_Step = eStep.OpenWait;
				}
				break;

			case eStep.OpenWait:
				{
					Trans popup = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
					if(false == popup.isAnimated)
					{
						m_Step = eStep.None;
					}
				}
				break;

			case eStep.CloseReady:
				{
					Trans popup = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
					popup.dstScaleY = 0.0f;
					// The negative speed shrinks the panel back toward 0.
					popup.speedScaleY = -POPUP_SPEED_SCALE_Y;
					Audio.GetClass().PlaySE("CloseSE");
					m_Step = eStep.CloseWait;
				}
				break;

			case eStep.CloseWait:
				{
					Trans popup = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
					if(false == popup.isAnimated)
					{
						// Erase runs before the callback, so isOpen is already false when the
						// callback runs; the callback must be assigned before the close finishes.
						Erase();
						m_Step = eStep.None;
						m_SelectedCallback();
					}
				}
				break;
			}
		}

		public void OnGUI()
		{
			if (m_DrawMsg == null)
				return;

			List<UI.Label> message_label_list = new List<UI.Label>();

			//ラベル格納
			for (int loop = 0; loop < EXPLAIN_MSG_LINE_NUM; ++loop)
			{
				string name = "Line" + loop.ToString();
				// Expects child labels Line0 to Line3 under PopUp/Text.
				Label label = m_PopUp.transform.FindChild("PopUp").FindChild("Text").FindChild(name).GetComponent<Label>();

				message_label_list.Add(label);
			}
	
			//メッセージ整理
			m_MsgDivide.SetMsg(m_DrawMsg, EXPLAIN_MSG_LINE_NUM, EXPLAIN_MSG_WIDTH, EXPLAIN_MSG_FONT_SIZE);
			
			//文字設定
			for (int loop = 0; loop < message_label_list.Count; ++loop)
			{
				Label label = message_label_list[loop];
					
				// Lines past the split message's line count are blanked, so no text from a longer
				// earlier message can remain.
				if (loop < m_MsgDivide.msgLine)
				{
					label.text = m_MsgDivide[loop];
				}
				else
				{
					label.text = string.Empty;
				}
			}

			m_DrawMsg = null;
		}

		public void Generate(int infoID, NC.InfoPopup.NewsData news)
		{
			//ポップアップ生成
			{
				m_PopUp = Object.Instantiate(Resources.Load("External/Prefabs/NCNewsPopUp")) as GameObject;
				m_PopUp.transform.localPosition = Vector3.zero;
				SetFlag(FLAG_GENERATE);
			}

			//表示するお知らせのIDを保持
			dispID = infoID;

			m_LinkURL = news.MoveUrl;

			//戻るボタン
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("Close Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;
			}

			//リンクボタン
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("ScreenShot Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;

				// A null or empty link makes the link button untouchable.
				if(m_LinkURL == null || m_LinkURL == string.Empty)
				{
					button.touchable = false;
				}
			}

			//タイトル文字
			{
				Label titleLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Title").GetComponent<Label>();
				titleLabel.text = news.Title;
			}

			//文字
			m_DrawMsg = news.Message;

			//画像
			{
				m_WWW = m_PopUp.transform.FindChild("PopUp").GetComponent<WWWTimeOut>();
				m_WWW.SuccessActionJson = null;
				// On a successful download the sprite is applied only if the ScreenShot child has
				// a SpriteRenderer.
				m_WWW.SuccessActionTex = (tex2d) =>
				{
					Sprite sprite = GetSpriteForTex2d(tex2d);
					
					SpriteRenderer spriteRenderer = m_PopUp.transform.FindChild("PopUp").FindChild("ScreenShot").GetComponent<SpriteRenderer>();
					
					if (spriteRenderer != null)
						spriteRenderer.sprite = sprite;
				};
				
				m_WWW.SetURL(news.ImageUrl);
			}

			//ポップアップを伸ばす演出
			{
				Trans popup = m_PopUp.transform.FindChild("PopUp").GetComponent<Trans>();
				// Starts flat so that the OpenReady step can grow it.
				popup.scaleY = 0.0f;
			}

			m_Step = eStep.OpenReady;
		}

		public void Erase()
		{
			// Also clears the generated flag, which isOpen reports.
			Object.Destroy(m_PopUp);
			m_PopUp = null;
			ResFlag(FLAG_GENERATE);
		}

		public bool IsAnimated()
		{
			if(m_Step != eStep.None)
			{
				return true;
			}
			return false;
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
			case eButton.Close:
				m_Step = eStep.CloseReady;
				Audio.GetClass().PlaySE("DecideSE");
				break;
			case eButton.Link:
				Audio.GetClass().PlaySE("DecideSE");
				Application.OpenURL(m_LinkURL);
				break;
			default:
				break;
			}
		}

		private static Sprite GetSpriteForTex2d(Texture2D tex2d)
		{
			float len_v = (float)tex2d.height / IMAGE_MAX_LENGTH_V;
			float len_h = (float)tex2d.width  / IMAGE_MAX_LENGTH_H;

			// Uses the larger of the two ratios as pixels per unit. E.g. 1120x400 gives width
			// ratio 2 and height ratio 1, so 2 pixels per unit shows it at 560x200 units; 280x200
			// gives 0.5 and is enlarged to 560x400.
			float resize = (len_v <= len_h) ? len_h : len_v;

			return Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f), resize);
		}

		private bool ChkFlag(uint flag)
		{
			return ((m_Flag & flag) != 0) ? true : false; 
		}

		private void ClrFlag()
		{
			m_Flag = 0;
		}

		private void SetFlag(uint flag)
		{
			m_Flag |= flag;
		}

		private void ResFlag(uint flag)
		{
			m_Flag &= ~flag;
		}

		public System.Action callback	{ set { m_SelectedCallback = value; } }

		public bool isOpen				{ get { return ChkFlag(FLAG_GENERATE); } }

		public int dispID				{ get { return m_DispID; } set { m_DispID = value; } }
	}
}
