/*
 * Converts the small color markup used in message text for display, using TAG_LIST as the table
 * all methods share. GetTargetMsg cuts a tagged message to its first N visible characters and
 * keeps the tags balanced, so a typewriter effect can show a growing prefix. GetNoTagString strips
 * the listed tags so that length and width can be measured. ReplaceTag turns them into Unity
 * rich-text color tags as the last step before a label.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Msg
{
	/// <summary>
	/// メッセージタグ
	/// </summary>
	public class MsgTag
	{
		private struct stConvert
		{
			public string	originStartStr;
			public string	originEndStr;
			public string	htmlStartStr;
			public string	htmlEndStr;
			public stConvert( string originStart, string originEnd, string htmlStart, string htmlEnd )
			{
				originStartStr	= originStart;
				originEndStr	= originEnd;
				htmlStartStr	= htmlStart;
				htmlEndStr		= htmlEnd;
			}
		}

		/// <summary>
		/// GetTargetMsg's closing step looks up a start tag here to append its end tag, so a tag
		/// missing from this table is left unclosed.
		/// </summary>
		private static stConvert[]	TAG_LIST = {
			new stConvert( "<red>"     , "</red>"		, "<color=red>"     , "</color>" ),
			new stConvert( "<green>"   , "</green>"		, "<color=lime>"    , "</color>" ),
			new stConvert( "<blue>"    , "</blue>"		, "<color=cyan>"    , "</color>" ),
			new stConvert( "<yellow>"  , "</yellow>"	, "<color=orange>"  , "</color>" ),
		};

		//--------------------------------------------------------
		/// <summary>
		/// メッセージが先頭からliteralNum文字進んでいた時の内容を返す
		/// </summary>
		public static string GetTargetMsg( string originMsg, int literalNum )
		{
			// ○○○<hoge>を<Tag>に変換したnoTag
			char[]		separateChar	= { '<', '>' };
			// Every <...> span counts as a tag, not only those in TAG_LIST; a message starting
			// with a tag yields an empty first piece, e.g. "<red>ab" splits to "", "red", "ab".
			string[]	noTag			= originMsg.Split( separateChar );

			// <hoge>に使われていない文字列と<Tag>に表示する文字列を取得しリスト化する
			List<stTagSeparator>	seList	= new List<stTagSeparator>();
			// Each pass consumes one text piece and the tag after it: i advances once inside the
			// loop and once in the loop's own step.
			for( int i=0; i < noTag.Length; i++ )
			{
				stTagSeparator	element;
				element.mainStr	= noTag[i];
				i++;
				if( i >= noTag.Length )
				{
					element.tagStr	= string.Empty;
					seList.Add(element);
					break;
				}
				element.tagStr	= "<" + noTag[i] + ">";
				seList.Add(element);
			}


			// Trace for "ab<red>cd</red>e" with literalNum 3: the pieces are (ab,<red>),
			// (cd,</red>), (e,none); ab fits whole leaving 1, then cd is cut to c with its end tag
			// kept, giving "ab<red>c</red>".
			int		remainNum	= literalNum;				// 残りの表示数
			string	targetStr	= string.Empty;				// 表示する文字
			string	lastTag		= null;						// 最終表示タグ

			for( int i=0; i < seList.Count; i++ )
			{
				stTagSeparator e	= seList[i];
				if( remainNum > e.mainStr.Length )
				{
					targetStr			+= e.mainStr + e.tagStr;
					remainNum			-= e.mainStr.Length;
					lastTag				 = e.tagStr;
				}
				else if( remainNum == e.mainStr.Length )
				{
					// When the count ends exactly at a piece boundary, a following start tag is
					// dropped so no empty span opens, but an end tag is kept.
					if( IsEndTag( e.tagStr ) == true )
					{
						targetStr		+= e.mainStr + e.tagStr;
						lastTag			 = e.tagStr;
					}
					else
					{
						targetStr		+= e.mainStr;
					}
					remainNum			 = 0;
					break;
				}
				else
				{
					if( IsEndTag( e.tagStr ) == true )
					{
						targetStr		+= e.mainStr.Substring( 0, remainNum ) + e.tagStr;
						lastTag			 = e.tagStr;
					}
					else
					{
						targetStr		+= e.mainStr.Substring( 0, remainNum );
					}
					remainNum			 = 0;
					break;
				}
			}

			// A start tag stays open when the cut falls in a piece with no closing tag after it,
			// e.g. "x<red>ab" at 2 gives "x<red>a", so the matching end tag is appended.
			if( IsStartTag( lastTag ) == true )
			{
				for( int i=0; i < TAG_LIST.Length; i++ )
				{
					if( lastTag == TAG_LIST[i].originStartStr )
					{
						targetStr		+= TAG_LIST[i].originEndStr;
						break;
					}
				}
			}

			return	targetStr;
		}

		//--------------------------------------------------------
		/// <summary>
		/// タグを置き換える
		/// </summary>
		public static string ReplaceTag( string mainStr )
		{
			for( int i=0; i < TAG_LIST.Length; i++ )
			{
				mainStr	= mainStr.Replace( TAG_LIST[i].originStartStr	, TAG_LIST[i].htmlStartStr );
				mainStr	= mainStr.Replace( TAG_LIST[i].originEndStr		, TAG_LIST[i].htmlEndStr );
			}
			return	mainStr;
		}

		//--------------------------------------------------------
		/// <summary>
		/// <Red>の表記を消す
		/// </summary>
		public static string GetNoTagString( string targetMsg )
		{
			for( int i=0; i < TAG_LIST.Length; i++ )
			{
				targetMsg	= targetMsg.Replace( TAG_LIST[i].originStartStr, System.String.Empty );
				targetMsg	= targetMsg.Replace( TAG_LIST[i].originEndStr,   System.String.Empty );
			}
			return	targetMsg;
		}

		/// <summary>
		/// Only the second character is checked, so any string of two or more characters without
		/// '/' there counts as a start tag; null and one-character strings are neither.
		/// </summary>
		public static bool IsStartTag( string tagStr )
		{
			if( tagStr == null || tagStr.Length < 2 )
			{
				return	false;
			}
			if( tagStr[1] == '/' )
			{
				return	false;
			}
			return	true;
		}

		public static bool IsEndTag( string tagStr )
		{
			if( tagStr == null || tagStr.Length < 2 )
			{
				return	false;
			}
			if( tagStr[1] == '/' )
			{
				return	true;
			}
			return	false;
		}

		private struct stTagSeparator
		{
			public string	mainStr;
			public string	tagStr;
		}
	}
}
