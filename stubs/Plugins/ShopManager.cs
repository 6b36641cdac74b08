// Stand-in for the Simple IAP System plug-in (SIS.ShopManager, SIS.IAPItem) and the store's billing: a purchase answers unpaid (the failure callback)
// unless a test has set ShopManager.answerPaid. The answer goes to the loaded scene as its listener did: the waiting alert (AlertPopUp) is closed
// and the scene's EndPurchaseCallback(bool paid, int value) is called.
using System.Reflection;
using UnityEngine;

namespace SIS
{
	public class ShopManager
	{
		// テスト専用: true の間だけ購入が支払い済みと答える.
		public static bool answerPaid = false;

		public static IAPItem GetIAPItem(string productID)
		{
			return new IAPItem();
		}
	}

	public class IAPItem
	{
		public void Purchase()
		{
			bool paid = ShopManager.answerPaid;

			GameObject scene = GameObject.Find(Application.loadedLevelName);
			if(scene == null)
			{
				return;
			}
			Component alert = scene.GetComponent("AlertPopUp");
			if(alert != null)
			{
				alert.GetType().GetMethod("Close").Invoke(alert, null);
			}
			Component listener = scene.GetComponent(Application.loadedLevelName + "Scene");
			if(listener != null)
			{
				MethodInfo callback = listener.GetType().GetMethod("EndPurchaseCallback");
				if(callback != null)
				{
					callback.Invoke(listener, new object[] { paid, 0 });
				}
			}
		}
	}
}
