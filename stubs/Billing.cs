// Stand-in for the in-app billing service (IGSSInAppPurchases, GSSInAppPurchases, MyStoreHandler): no store is reached,
// every purchase answers unpaid and a restore restores nothing. Only a test's own call of PurchaseSuccessful reaches a
// purchase's success branch.
using UnityEngine;

public interface IGSSInAppPurchases
{
	void PurchaseSuccessful(string Id);
	void PurchaseFailed(string Id);
}

public class GSSInAppPurchases
{
	public class SKU
	{
		public string ID;
	}

	public static GSSInAppPurchases instance = new GSSInAppPurchases();
	public SKU[] SKUS = new SKU[17];

	GSSInAppPurchases()
	{
		for (int i = 0; i < SKUS.Length; i++) SKUS[i] = new SKU { ID = "item" + i };
	}

	public static void PurchaseItem(string id, IGSSInAppPurchases listener)
	{
		Debug.Log("Billing: " + id + " not paid");
		listener.PurchaseFailed(id);
	}

	public static void restorePurchases(IGSSInAppPurchases listener)
	{
		Debug.Log("Billing: nothing to restore");
	}
}

public class MyStoreHandler
{
	public static MyStoreHandler myStoreInstance = new MyStoreHandler();

	public void initStore()
	{
		Debug.Log("Billing: store initialised");
	}
}
