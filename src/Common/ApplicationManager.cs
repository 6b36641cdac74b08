/*
 * Lazily created singleton that holds app-wide values: a fixed name, a version and a save-data
 * version. The private constructor builds and initialises one FPS helper, and a settable Apple
 * version string is stored alongside. ConvertVersionStr packs a version into an integer as
 * major*10000 + minor*100 + patch, and appVerStr turns that integer back into text.
 */
using UnityEngine;
using System;

namespace Common
{
	/// <summary>
	/// アプリケーション（アプリ）の管理
	/// </summary>
	public class ApplicationManager
	{
		//----------------------------------------------------
		private const string	APP_NAME		= "Eaters Tactics";		/* 本パッケージの本体アプリ名 */
		private const string	APP_VERSION		= "2.0.5";	/* 本パッケージの本体アプリバージョン */
		private const int		SAVE_VERSION	= 1;			/* 本パッケージのセーブバージョン */

		//----------------------------------------------------
		private ApplicationManager()
		{
			m_FPS = new Lib.FPS();
			m_FPS.Init();
		}

		//----------------------------------------------------
		public static ApplicationManager GetInstance()
		{
			// The instance is created on the first call, and later calls return the same one. The
			// public m_Instance field can also be read or replaced directly.
			if (m_Instance == null) {
				m_Instance = new ApplicationManager();
			}

			return m_Instance;
		}
		public static ApplicationManager	m_Instance		= null;

		//----------------------------------------------------
		/// <summary>
		/// バージョン文字列を数値に変換する
		/// </summary>
		public static int ConvertVersionStr(string verStr)
		{
			if (verStr == null || verStr == string.Empty) {
				return 0;
			}

			char[] cSep = {'.'};
			string[] pPartStr = verStr.Split(cSep, 3, StringSplitOptions.RemoveEmptyEntries);
			// Example: "2.0.5" gives 2*10000 + 0*100 + 5 = 20005. Minor and patch must stay below
			// 100 so that appVerStr can split this back into 2, 0 and 5.
			int ver = int.Parse(pPartStr[0]) * 10000 + int.Parse(pPartStr[1]) * 100 + int.Parse(pPartStr[2]);

			return ver;
		}

		//----------------------------------------------------
		private 		Lib.FPS			m_FPS = null;
		/// <summary>
		/// FPS管理クラスを取得する
		/// </summary>
		public Lib.FPS fpsMngr { get { return m_FPS; } }

		//------------------------------------------------
		/// <summary>
		/// アプリケーション名を取得する
		/// </summary>
		public string appName { get { return APP_NAME; } }

		/// <summary>
		/// アプリケーションバージョンを取得する
		/// </summary>
		public int appVer { get { int ver = ConvertVersionStr(APP_VERSION); return ver; } }

		/// <summary>
		/// アプリケーションバージョンを文字列で取得する
		/// </summary>
		public string appVerStr { get { int ver = appVer; int major = ver/10000; int minor = (ver%10000)/100; int med = ver%100; return "Version " + major + "." + minor + "." + med; } }

		/// <summary>
		/// セーブデータバージョンを取得する
		/// </summary>
		public int saveVer { get { return SAVE_VERSION; } }

		//------------------------------------------------
		private string			m_AppleVerStr = string.Empty;
		/// <summary>
		/// Appleバージョンを文字列で取得する
		/// </summary>
		public string appleVerStr { get { return m_AppleVerStr; } set { m_AppleVerStr = value; } }

		/// <summary>
		/// 外部評価を有効化するかを取得する
		/// </summary>
		public bool isPermitAppleGeass { get { return true; } }
	}
}
