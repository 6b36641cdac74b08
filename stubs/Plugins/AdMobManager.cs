// Stand-in for the AdMob ad plug-in (banner and interstitial ads): ads show nothing and report not loaded.
public class AdMobManager
{
	private static AdMobManager s_Instance = new AdMobManager();

	public static AdMobManager instance { get { return s_Instance; } }

	// バナーを隠す. 何も表示していない.
	public void hide()
	{
	}

	// インタースティシャル広告. 読み込まれることはない.
	public bool isInterstitialLoaded { get { return false; } }

	public void showInterstitial()
	{
	}
}
