// Stand-in for the WWWTimeOut download component of the NC plug-ins: it fetches through UnityEngine.WWW (which goes to GAME_WEB_HOST) and calls back only on success.
using System;
using System.Collections;
using UnityEngine;

public class WWWTimeOut : MonoBehaviour
{
	public Action<string> SuccessActionJson;
	public Action<Texture2D> SuccessActionTex;

	public void SetURL(string url)
	{
		if(url == null || url == string.Empty)
		{
			return;
		}
		StartCoroutine(_Fetch(new WWW(url)));
	}

	private IEnumerator _Fetch(WWW www)
	{
		yield return www;
		if(www.error != null)
		{
			yield break;
		}
		if(SuccessActionJson != null)
		{
			SuccessActionJson(www.text);
		}
		if(SuccessActionTex != null)
		{
			SuccessActionTex(www.texture);
		}
	}
}
