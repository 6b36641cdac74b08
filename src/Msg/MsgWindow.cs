/*
 * Plays queued messages one at a time with a typewriter effect into registered UI labels. AddMsg
 * queues text and starts drawing. Each Update advances a fractional character count and stores the
 * visible prefix from MsgTag.GetTargetMsg in m_DrawMsg. The next OnGUI wraps it with MsgUnit
 * across the labels and clears it. A fully shown message is held by an alarm before the queue head
 * is removed and the next starts.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Msg
{
	/// <summary>
	/// メッセージウィンドウ
	/// </summary>
	public class MsgWindow : MonoBehaviour
	{
		public		const float			DEFAULT_MSG_SPEED	= 0.5f;
		private		const int			DEFAULT_MSG_WIDTH	= 560;
		private		const int			DEFAULT_FONT_SIZE	= 28;

		private		const string		WAIT_NEXT_ALARM_NAME	= "WAIT_NEXT_MSG";
		private		const float			WAIT_NEXT_TIME_NOTIME	= 0.0f;
		private		const float			WAIT_NEXT_TIME_NORMAL	= 1.0f;

		/// <summary>
		/// None is idle, Draw reveals characters, Wait holds a fully shown message until its alarm
		/// runs out.
		/// </summary>
		private enum eStep
		{
			None = -1,
			Draw = 0,
			Wait,
		};

		private enum eWait
		{
			None = -1,
			NoTime = 0,
			Fast,
			Normal,
			Slow,

			Num,
		};

		private struct stMsgContent
		{
			public		string	msg;
			public		eWait	wait;
		};

		/// <summary>
		/// While this bit is set in m_Flag, AddMsg drops the queue head before adding the new
		/// message.
		/// </summary>
		private		const uint	FLAG_OVERWRITE_MODE	= ( 1 << 0 );

		private		string							m_DrawMsg;
		/// <summary>
		/// Fractional count of visible characters, reset to 0 for each new message and floored in
		/// Update.
		/// </summary>
		private		float							m_MsgLiteralNum;
		private		eStep							m_Step					= eStep.None;
		private		List<stMsgContent>				m_MsgList				= new List<stMsgContent>();
		private		uint							m_Flag;

		private		List<UI.Label>					m_LabelList		= new List<UI.Label>();
		private		MsgUnit							m_MsgDivide		= new MsgUnit();

		private		float							m_MsgSpeed		= DEFAULT_MSG_SPEED;
		private		int								m_MsgWidth		= DEFAULT_MSG_WIDTH;
		private		int								m_FontSize		= DEFAULT_FONT_SIZE;

		//----------------------------------------------------
		public void Awake()
		{

		}

		//----------------------------------------------------
		public void Update()
		{
			if( m_MsgList.Count == 0 )
			{	// 空になったから
				return;
			}

			switch( m_Step )
			{
				case eStep.Draw:
					{	// 描画中
						string	noTagString		= MsgTag.GetNoTagString( m_MsgList[0].msg );

						m_MsgLiteralNum			+= Lib.FPS.Value( m_MsgSpeed );
						
						int		literalNum		= ( int )System.Math.Floor( m_MsgLiteralNum );
						if( literalNum >= noTagString.Length )
						{
							literalNum		= noTagString.Length;

							// A NoTime message, or any speed above the default, moves on with a
							// zero wait; otherwise the message stays for WAIT_NEXT_TIME_NORMAL.
							if( m_MsgList[0].wait == eWait.NoTime )
							{
								Lib.Alarm.GetClass().Set( WAIT_NEXT_ALARM_NAME, WAIT_NEXT_TIME_NOTIME );
							}
							else
							if( m_MsgSpeed > DEFAULT_MSG_SPEED )
							{	// 早く送る場合はアラームなし
								Lib.Alarm.GetClass().Set( WAIT_NEXT_ALARM_NAME, WAIT_NEXT_TIME_NOTIME );
							}
							else
							{
								Lib.Alarm.GetClass().Set( WAIT_NEXT_ALARM_NAME, WAIT_NEXT_TIME_NORMAL );
							}
							m_Step	= eStep.Wait;
						}

						m_DrawMsg		= MsgTag.GetTargetMsg( m_MsgList[0].msg, literalNum );
					}
					break;

				case eStep.Wait:
					{	// 自動で次に進む
						if( Lib.Alarm.GetClass().IsRest( WAIT_NEXT_ALARM_NAME ) == false )
						{
							// Only the head is removed; an empty queue returns to idle, otherwise
							// drawing restarts from 0 for the next entry.
							m_MsgList.RemoveAt(0);

							m_MsgLiteralNum	= 0.0f;

							if( m_MsgList.Count == 0 )
							{	// 全部終わったので待機状態へ
								m_Step		= eStep.None;
							}
							else
							{	// 次の文字列を表示
								m_Step		= eStep.Draw;
							}
						}
					}
					break;
			}
		}

		//----------------------------------------------------
		public void OnGUI()
		{
			// m_DrawMsg is set only by Update or a clear, so layout runs once per new text rather
			// than on every GUI event, and labels keep their text while waiting.
			if( m_DrawMsg == null )
			{	// 未設定で描画がかかる対策
				return;
			}

			// Layout is done here because MsgUnit measures with GUI.skin; the label count is the
			// line limit, and labels past the last line are blanked.
			m_MsgDivide.SetMsg( m_DrawMsg, m_LabelList.Count, m_MsgWidth, m_FontSize );
			for( int i=0; i < m_LabelList.Count; i++ )
			{
				UI.Label	label	= m_LabelList[i];
				if( i < m_MsgDivide.msgLine )
				{
					label.text	= m_MsgDivide[i];
				}
				else
				{	// 空にする
					label.text	= string.Empty;
				}
			}

			m_DrawMsg	= null;
		}

		//----------------------------------------------------
		public void ClearMsg()
		{
			m_MsgList.Clear();
			// An empty string rather than null makes the next OnGUI blank every label.
			m_DrawMsg		= string.Empty;
			m_Step			= eStep.None;
			m_MsgLiteralNum	= 0.0f;
		}

		//----------------------------------------------------
		public bool isDraw			// 何か描画中か
		{
			get
			{
				// Stays true during Wait, since a message leaves the queue only when its alarm
				// ends.
				return		m_MsgList.Count > 0 ? true : false;
			}
		}

		//----------------------------------------------------
		public void AddMsg( string msg, bool isNoTime = false )
		{
			if( ChkFlag( FLAG_OVERWRITE_MODE ) == true )
			{	// 割り込みは強制的に消す
				_CancelMsg();
			}

			stMsgContent	content;
			content.msg		= msg;
			if( isNoTime == true )
			{
				content.wait	= eWait.NoTime;
			}
			else
			{
				content.wait	= eWait.Normal;
			}

			m_MsgList.Add( content );

			if( m_Step == eStep.None )
			{	// 描画待ち状態だったら描画に移る
				m_Step		= eStep.Draw;
			}
		}

		//----------------------------------------------------
		public void CancelMsg()
		{
			_CancelMsg();
		}

		//----------------------------------------------------
		public float msgSpeed
		{
			get{ return m_MsgSpeed; }
			set{ m_MsgSpeed	= value; }
		}

		//----------------------------------------------------
		public int msgWidth
		{
			get{ return m_MsgWidth; }
			set{ m_MsgWidth	= value; }
		}
		
		//----------------------------------------------------
		public int fontSize
		{
			get{ return m_FontSize; }
			set{ m_FontSize	= value; }
		}

		//----------------------------------------------------
		// @brief	表示領域をクリアする
		public void ClearDrawLabel()
		{
			m_LabelList.Clear();
		}
		
		//----------------------------------------------------
		// @brief	表示するラベルを追加する
		public void AddDrawLabel( UI.Label label )
		{
			m_LabelList.Add( label );
		}

		//----------------------------------------------------
		public void _CancelMsg()
		{
			// Removes only the head; entries left behind wait with the step at None until the next
			// AddMsg restarts drawing.
			m_Step			= eStep.None;
			if( m_MsgList.Count > 0 )
			{
				m_MsgList.RemoveAt(0);
			}
			m_DrawMsg		= string.Empty;

			m_MsgLiteralNum	= 0.0f;
		}


		#region	フラグ操作
		private bool ChkFlag( uint flag )
		{
			return	( m_Flag & flag ) != 0 ? true : false;
		}
		private void ClrFlag()
		{
			m_Flag = 0;
		}
		private void SetFlag( uint flag )
		{
			m_Flag |= flag;
		}
		private void ResFlag( uint flag )
		{
			m_Flag &= ~flag;
		}
		#endregion

	}
}
