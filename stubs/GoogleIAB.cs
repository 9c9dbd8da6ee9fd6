// Stand-in for the Google Play billing plug-in. It answers at the next frame through GoogleIABManager's
// events: a purchase fails as not paid and an inventory query lists no purchases, unless a test's own
// call to MarkPaid has marked that product paid. Nothing else marks it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
}

public static class GoogleIAB
{
	static HashSet<string> paid = new HashSet<string>();

	/// <summary>For tests only: the store will answer that this product is paid.</summary>
	public static void MarkPaid(string productId) { paid.Add(productId); }

	internal static void Clear() { paid.Clear(); }

	public static void init(string publicKey)
	{
		Debug.Log("[billing] ready");
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("[billing] purchase of " + sku + " asked");
		Engine.Post(() =>
		{
			if (paid.Contains(sku)) GoogleIABManager.purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
			else GoogleIABManager.purchaseFailedEvent?.Invoke("Purchase of " + sku + " failed: not paid");
		});
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("[billing] inventory of " + skus.Length + " products asked");
		Engine.Post(() =>
		{
			List<GooglePurchase> purchases = new List<GooglePurchase>();
			foreach (string sku in skus)
				if (paid.Contains(sku)) purchases.Add(new GooglePurchase { productId = sku });
			GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, new List<GoogleSkuInfo>());
		});
	}
}

public static class GoogleIABManager
{
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
}
