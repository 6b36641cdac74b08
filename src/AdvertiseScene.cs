/*
 * Ad and analytics setup for one scene. Awake starts analytics tracking and builds an iOS ad
 * client, which is kept in appCCloud for ClickAppc. Start reports a screen view named after the
 * loaded scene, activates the Android offerwall plugin through the Java bridge, and creates a
 * top-centred banner. ClickGameFeat asks the plugin for its exit popup, and didFinishGameFeatPopup
 * quits the app.
 */
using UnityEngine;

public class AdvertiseScene : MonoBehaviour
{
	AppCCloud appCCloud;

	void Awake()
	{
		// GoogleAnalyticsの初期化を行います
		SA_Singleton<AndroidGoogleAnalytics>.instance.StartTracking();
		
		appCCloud = new AppCCloud().SetMK_iOS(Common.Define.APPC_ID_IOS).Start();
	}
	
	void Start ()
	{
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(Application.loadedLevelName);

		InitGameFeat();
		SA_Singleton<AndroidAdMobController>.instance.Init(Common.Define.ADMOB_ID_ANDROID);
		GoogleMobileAdBanner	keyobj = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.BANNER);
		// The banner is shown here only if it has already loaded when it is created; this method
		// does not show it later.
		if (keyobj.IsLoaded == true) {
			keyobj.Show();
		}
	}

	void InitGameFeat()
	{
		//Activity 取得
		AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		//currentActivityインスタンスメンバを取得
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );

		AndroidJavaClass jc = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		jc.CallStatic("activateGF", activity, false, true, true);
	}

	/// <summary>
	/// Quits for any message; msg is not read.
	/// </summary>
	void didFinishGameFeatPopup(string msg)
	{
		Application.Quit();
	}

	public void ClickAppc()
	{
		//認証不要の広告ＵＩを表示する場合
		appCCloud.Ad.OpenAdView();
	}

	public void ClickGameFeat()
	{
		AndroidJavaClass jc = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");

		//Activity 取得
		AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		//currentActivityインスタンスメンバを取得
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );


		jc.CallStatic("loadExitPopupAd", activity, "GameControl");
	}

	/// <summary>
	/// Activates the plugin again each time the app resumes, but not when it pauses.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == false) {
			InitGameFeat();
		}		
	}
}
