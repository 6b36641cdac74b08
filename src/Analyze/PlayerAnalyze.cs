/*
 * Keeps one persistent GameObject named "PlayerAnalyze" that carries this component, and passes
 * game-side start, end, event and view notices to a Lib.Analyzer. GetInstance creates the object
 * on first use and finds it by name after that, using the static s_bCreated flag to choose the
 * path; GetClass returns the component itself. Awake builds the analyzer from ApplicationManager's
 * version and name, so that manager must be usable before the first GetInstance call.
 */
using UnityEngine;

namespace Analyze {
	public partial class PlayerAnalyze : MonoBehaviour {

		/// <summary>
		/// Shared by all static accessors. DestroyInstance resets it, so the next GetInstance
		/// builds a fresh object.
		/// </summary>
		static private bool s_bCreated = false;
		static public bool bCreated{
			get{ return s_bCreated; }
		}


		private const string TRACKING_ID = "UA-XXXXXXXX-X";	

		private Lib.Analyzer	m_Analyzer;			//ビューやイベント送信を管理するインスタンス

		//---------------------------------------------
		//インスタンス

		public PlayerAnalyze() {
		}

		public static GameObject GetInstance()
		{
			if ( s_bCreated ) {
				// The lookup depends on the object keeping the name "PlayerAnalyze"; under any
				// other name, Find returns null.
				GameObject obj1 = GameObject.Find( "PlayerAnalyze" );
				return obj1;
			}
			else {
				GameObject obj1 = new GameObject( "PlayerAnalyze" );
				// Unity runs Awake inside AddComponent, so m_Analyzer already exists when this
				// method returns.
				obj1.AddComponent< Analyze.PlayerAnalyze >();

				s_bCreated = true;
				return obj1;
			}
		}

		public static PlayerAnalyze GetClass()
		{
			PlayerAnalyze s = GetInstance().GetComponent<Analyze.PlayerAnalyze>();
			return(s);
		}

		public static void DestroyInstance()
		{
			if (s_bCreated) {
				GameObject obj1 = GameObject.Find ("PlayerAnalyze");
				Destroy (obj1);
				s_bCreated = false;
			}
		}
		
		public void Awake()
		{
			string strVer  = Common.ApplicationManager.GetInstance().appVerStr;
			string strName = Common.ApplicationManager.GetInstance().appName;
			string strTracking = TRACKING_ID;

			m_Analyzer = new Lib.Analyzer( strVer, strTracking, strName, this );
			// Keeps the object, and the analyzer it owns, alive across scene loads, which
			// s_bCreated assumes.
			DontDestroyOnLoad(this.gameObject);
		}

		//---------------------------------------------
		//						送信
		public void PostStart()
		{
			m_Analyzer.TrackingStart();
		}

		public void PostEnd()
		{
			m_Analyzer.TrackingEnd();
		}

		/// <summary>
		/// zenbeZo is read only by the boss, unit death, item and rare monster events, and str only
		/// by the string-based events. The rest read game state themselves, and an unlisted type
		/// sends nothing.
		/// </summary>
		public void PostEvent( eEventType type, ushort zenbeZo, string str = null )
		{
			Debug.Log( "GoogleAnalytics:イベント送信処理が呼ばれました" );
			switch( type )
			{
				case eEventType.GameEnd1st:
					_CheckGameEnd1st();
					break;
				case eEventType.KOBoss:
					_CheckKOBoss( zenbeZo );
					break;
				case eEventType.RebuildCart:
					_CheckRebuildCart();
					break;
				case eEventType.DieUnit:
					_CheckDieUnit( zenbeZo );
					break;
				case eEventType.WeaponType:
					_CheckWeaponType();
					break;
				case eEventType.UseItem:
					_CheckUseItem( zenbeZo );
					break;
				case eEventType.RareMonster:
					_CheckKORareMonster( zenbeZo );
					break;
				case eEventType.Ajinotomo:
					_CheckAjinotomo( str );
					break;
				case eEventType.Pet:
					_CheckPet( str );
					break;
				case eEventType.MatTicket:
					_CheckMatTicket( str );
					break;
				case eEventType.ItemCode:
					_CheckItemCode( str );
					break;
				case eEventType.Review:
					_CheckReview();
					break;
				case eEventType.Link:
					_CheckLink();
					break;
				case eEventType.OfficialSite:
					_CheckOfficialSite( str );
					break;
			}
		}

		public void PostView( eViewType type )
		{
			Debug.Log( "GoogleAnalytics:ビュー送信処理が呼ばれました" );
			// Only eViewType.Activity sends a view, named "Activity"; any other value is ignored.
			switch( type )
			{
				case eViewType.Activity:
					m_Analyzer.TrackingView( "Activity" );
					break;
			}
		}

	}
}
