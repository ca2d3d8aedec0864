// Stand-in for GoogleIAB, the Google Play in-app billing plug-in (GoogleIAB, GoogleIABManager,
// GooglePurchase). There is no store here: a purchase is never paid, unless a test's own call
// (PayNext) paid it; then the plug-in's success event reports it with its SKU, as the store would.
using System;
using UnityEngine;

public static class GoogleIAB
{
	static bool payNext;

	/// <summary>For a test only: the next purchase is paid.</summary>
	public static void PayNext() { payNext = true; }

	/// <summary>A fresh start of the app: nothing paid, no one listening.</summary>
	public static void Reset()
	{
		payNext = false;
		GoogleIABManager.purchaseSucceededEvent = null;
	}

	public static void purchaseProduct(string sku)
	{
		if (!payNext)
		{
			Engine.Print("[Google billing] purchase of " + sku + ": not paid (no store here)");
			return;
		}
		payNext = false;
		Engine.Print("[Google billing] purchase of " + sku + ": paid");
		if (GoogleIABManager.purchaseSucceededEvent != null) GoogleIABManager.purchaseSucceededEvent(new GooglePurchase { productId = sku });
	}
}

public static class GoogleIABManager
{
	public static Action<GooglePurchase> purchaseSucceededEvent;
}

public class GooglePurchase
{
	public string productId;
}
