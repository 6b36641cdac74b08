/*
 * Shared constants: a four-way direction enum, identifiers passed to the ad, analytics and reward
 * SDK setup calls, and the world-space bounds of the camera view.
 */
using UnityEngine;

namespace Common
{
	/// <summary>
	/// 定数定義
	/// </summary>
	public class Define
	{
		/// <summary>
		/// パス定数
		/// </summary>
		public enum eDir
		{
			/// <summary>
			/// None (-1) means no direction. Up to Right are 0 to 3, so a loop from Start to End
			/// inclusive visits all four. Num and Max both equal the count, 4.
			/// </summary>
			None		= -1,
			Up			= 0,
			Down		= 1,
			Left		= 2,
			Right		= 3,
			Num			= 4,
			Max			= Num,
			
			Start		= Up,
			End			= Right,
		}
		//----------------------------------------------
		public const string	ADMOB_ID_ANDROID			= "YOUR_ADMOB_AD_UNIT_ID_ANDROID";
		public const string	ADMOB_ID_IOS				= "YOUR_ADMOB_AD_UNIT_ID_IOS";
		public const string NEND_INTERSTITIAL_KEY_IOS	= "YOUR_NEND_INTERSTITIAL_KEY_IOS";
		public const string NEND_INTERSTITIAL_ID_IOS	= "YOUR_NEND_INTERSTITIAL_ID_IOS";
		public const string GAMEFEAT_ID_IOS				= "YOUR_GAMEFEAT_ID_IOS";
		public const string APPC_ID_IOS					= "YOUR_APPC_MEDIA_KEY_IOS";
		public const string IMOBILE_PUBLISHER_ID_ANDROID= "YOUR_IMOBILE_PUBLISHER_ID";
		public const string IMOBILE_PUBLISHER_ID_IOS	= "YOUR_IMOBILE_PUBLISHER_ID";
		public const string IMOBILE_MEDIA_ID_ANDROID	= "YOUR_IMOBILE_MEDIA_ID_ANDROID";
		public const string IMOBILE_MEDIA_ID_IOS		= "YOUR_IMOBILE_MEDIA_ID_IOS";
		public const string IMOBILE_BANNER_ID_ANDROID	= "YOUR_IMOBILE_BANNER_ID_ANDROID";
		public const string IMOBILE_BANNER_ID_IOS		= "YOUR_IMOBILE_BANNER_ID_IOS";
		public const string IMOBILE_END_ID_ANDROID		= "YOUR_IMOBILE_END_ID_ANDROID";
		public const string IMOBILE_END_ID_IOS			= "YOUR_IMOBILE_END_ID_IOS";
		public const string IMOBILE_LIST_ID_ANDROID		= "YOUR_IMOBILE_LIST_ID_ANDROID";
		//----------------------------------------------
		public const string	GREE_SDK_SITE_ID			= "YOUR_GREE_SITE_ID";
		public const string	GREE_SDK_SITE_KEY			= "YOUR_GREE_SITE_KEY";
		public const string	GREE_SDK_CAMPAIGN_ID		= "YOUR_GREE_CAMPAIGN_ID";
		public const string	GREE_SDK_ADVERTISE_ID		= "install";
		//----------------------------------------------
		public const string	CUSTOM_URL_SCHEME			= "childhunter://greereward";
		//----------------------------------------------
		public const float LEFT_EDGE_X					= 0;	// 左端位置
		/// <summary>
		/// The view spans x 0..64 and y 0..96. So DISPLAY_WIDTH equals RIGHT_EDGE_X - LEFT_EDGE_X,
		/// and DISPLAY_HEIGHT equals TOP_EDGE_Y - BOTTOM_EDGE_Y. CircleLight divides by the same 64
		/// and 96.
		/// </summary>
		public const float RIGHT_EDGE_X					= 64;	// 右端位置
		public const float TOP_EDGE_Y					= 96;	// 上端位置
		public const float BOTTOM_EDGE_Y				= 0;	// 下端位置
		public const float DISPLAY_WIDTH				= 64;	// カメラの表示幅
		public const float DISPLAY_HEIGHT				= 96;	// カメラの表示高さ
	}
}
