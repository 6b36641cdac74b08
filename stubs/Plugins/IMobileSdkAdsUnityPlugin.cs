// Stand-in for the i-mobile SDK ads plug-in (full-screen ads): the ad shows nothing, it is never loaded.
public static class IMobileSdkAdsUnityPlugin
{
	public enum ImobileSdkAdsAdOrientation
	{
		PORTRAIT,
	}

	public static void registerFullScreen(string publisherID, string mediaID, string spotID)
	{
	}

	public static void start(string spotID)
	{
	}

	public static void setAdOrientation(ImobileSdkAdsAdOrientation orientation)
	{
	}

	public static void show(string spotID)
	{
	}
}
