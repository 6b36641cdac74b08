/*
 * Stops scaled game time while the app is paused. On resume it sets Time.timeScale back to exactly
 * 1, replacing any other scale.
 */
using UnityEngine;

namespace Common
{
	/// <summary>
	/// ポーズコントロール
	/// </summary>
	public class PauseControl : MonoBehaviour
	{
		private void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus) {
				Debug.Log("applicationWillResignActive or onPause");
				Time.timeScale = 0;
			} else {
				Debug.Log("applicationDidBecomeActive or onResume");
				Time.timeScale = 1;
			}
		}
	}
}
