/*
 * Word-wraps one message into at most a fixed number of lines by measuring rendered pixel width,
 * then converts each line's markup to rich text. SetMsg stores the text and limits and lays them
 * out at once, and the indexer and msgLine then read the result. Width is measured through
 * GUI.skin, so SetMsg has to run inside OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Msg
{
	/// <summary>
	/// メッセージ単位(1ウィンドウ分のまとめ。多くなったら別ウィンドウに移る)
	/// </summary>
	public class MsgUnit
	{
		private string				m_Message;			// 複数行をまとめたメッセージ
		private List<string>		m_MsgLine			= new List<string>();

		private int					m_MaxLine			= 1;
		private int					m_Width				= 1;	// それぞれ1以上
		private int					m_FontSize			= 1;


		public MsgUnit()
		{
		}
		/// <summary>
		/// A null message returns without touching the previous layout; non-positive limits are
		/// raised to 1.
		/// </summary>
		public void SetMsg( string msg, int maxLine, int width, int fontSize )
		{
			if( msg == null )
			{
				return;
			}
			m_Message	= msg;

			m_MaxLine	= maxLine;
			if( m_MaxLine <= 0 )
			{
				m_MaxLine	= 1;
			}

			m_Width		= width;
			if( m_Width <= 0 )
			{
				m_Width		= 1;
			}

			m_FontSize	= fontSize;
			if( m_FontSize <= 0 )
			{
				m_FontSize	= 1;
			}

			_Arrange();
		}

		/// <summary>
		/// Tags wait in separateMsg until the next visible character is placed, so a start tag
		/// never ends a line on its own. If that character overflows, a pending end tag stays on
		/// this line and any other pending tag is pushed back to begin the next one. Text left
		/// after m_MaxLine lines is dropped.
		/// </summary>
		private void _Arrange()
		{
			m_MsgLine.Clear();
			List<char>	remainMsg		= new List<char>( m_Message );
			for( int i=0; i < m_MaxLine; i++ )
			{	// 入っているデータをみんなでわける
				if( remainMsg.Count == 0 )
				{	// 使いきったらおしまい
					break;
				}

				string		lineMsg				= string.Empty;			// 表示文字列
				string		separateMsg			= string.Empty;			// 処理用
				bool		separateFlag		= false;				// <などがあった時に立てる

				while( true )
				{
					if( remainMsg.Count == 0 )
					{	// 使い切ったらおしまい
						if( separateMsg != string.Empty )
						{
							lineMsg			+= separateMsg;
							separateMsg		 = string.Empty;
						}
						break;
					}

					if( remainMsg[0] == '\n' )
					{	// 改行だったら1行終了
						if( separateMsg != string.Empty )
						{
							lineMsg			+= separateMsg;
						}
						separateMsg			 = string.Empty;

						remainMsg.RemoveAt(0);
						break;
					}

					if( remainMsg[0] == '<' )
					{	// タグ情報
						separateMsg		+= remainMsg[0].ToString();
						separateFlag	 = true;
						remainMsg.RemoveAt(0);
					}
					else if( remainMsg[0] == '>' )
					{	// タグ情報
						separateMsg		+= remainMsg[0].ToString();
						separateFlag	 = false;
						remainMsg.RemoveAt(0);
					}
					else if( separateFlag == true )
					{	// タグ情報
						separateMsg		+= remainMsg[0].ToString();
						remainMsg.RemoveAt(0);
					}
					else
					{	// 文字列情報
						// Width is measured without tags and rounded up: with m_Width 100, a
						// candidate measuring 100.2 becomes 101 and wraps. A character wider than
						// m_Width on its own is never consumed, so each remaining line comes out
						// empty.
						string	checkLine	= lineMsg + remainMsg[0].ToString();
						string	noTagMsg	= MsgTag.GetNoTagString( checkLine );
						int	checkWidth	= ( int )System.Math.Ceiling( _GetStringWidth( noTagMsg ) );
						if( checkWidth	> m_Width )
						{	// 次の文字を入れるとオーバーだったら
							if( MsgTag.IsEndTag( separateMsg ) == true )
							{	// 終了タグだったらつなげてから表示する
								lineMsg	+= separateMsg;
								separateMsg	 = string.Empty;
							}
							else if( separateMsg != string.Empty )
							{
								remainMsg.InsertRange( 0, separateMsg );
								separateMsg	 = string.Empty;
							}
							break;
						}

						if( separateMsg != string.Empty )
						{	// つなげる情報があったら一緒に表示する
							lineMsg		 = lineMsg + separateMsg + remainMsg[0].ToString();
							separateMsg	 = string.Empty;
						}
						else
						{
							lineMsg		 = checkLine;
						}
						remainMsg.RemoveAt(0);
					}
				}

				// タグを変換して登録
				lineMsg			= MsgTag.ReplaceTag( lineMsg );
				m_MsgLine.Add( lineMsg );
			}
		}

		//------------------------------------------------------
		///	文字の大きさを取得する
		double _GetStringWidth( string target )
		{
			// The size is measured with the Box style without adding a layout element. This call
			// only works while OnGUI is running.
			GUIContent	content	= new GUIContent( target );				// 対象のコンテキストを作成
			GUIStyle	style	= GUI.skin.GetStyle("Box");				// 適応されるBoxスタイル
			style.fontSize		= m_FontSize;
			double		width	= style.CalcSize( content ).x;			// サイズ取得
			return	width;
		}

		/// <summary>
		/// Valid indexes run from 0 to msgLine - 1 of the last layout.
		/// </summary>
		public string this[ int i ]
		{
			get{ return m_MsgLine[ i ]; }
		}
		public int msgLine { get { return m_MsgLine.Count; } }
	}

}
