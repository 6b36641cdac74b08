// Stand-in for the GREE Ads Reward plug-in (install/action reporting): the action is sent through UnityEngine.WWW, which goes to GAME_WEB_HOST.
using UnityEngine;

public static class GreeAdsReward
{
	private const string ACTION_URL = "http://reward.gree.example/action";

	private static string s_SiteID = string.Empty;
	private static string s_SiteKey = string.Empty;

	public static void setAppInfo(string siteID, string siteKey, bool isDebug)
	{
		s_SiteID = siteID;
		s_SiteKey = siteKey;
	}

	public static void sendAction(string campaignID, string advertisement, string scheme)
	{
		WWWForm form = new WWWForm();
		form.AddField("site_id", s_SiteID);
		form.AddField("site_key", s_SiteKey);
		form.AddField("campaign_id", campaignID);
		form.AddField("advertisement", advertisement);
		form.AddField("scheme", scheme);
		new WWW(ACTION_URL, form);
	}
}
