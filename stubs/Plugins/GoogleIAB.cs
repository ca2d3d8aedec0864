// Stand-in for GoogleIAB, the Google Play in-app billing plug-in. There is no store here: a
// purchase is never paid, and nothing in the game hears back from it.
using UnityEngine;

public static class GoogleIAB
{
	public static void purchaseProduct(string sku)
	{
		Engine.Print("[Google billing] purchase of " + sku + ": not paid (no store here)");
	}
}
