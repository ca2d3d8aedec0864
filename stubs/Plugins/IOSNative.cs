// Stand-in for the iOS native plug-in's pop-up and payment classes (IOSNativePopUpManager,
// PaymentManagerExample). A pop-up prints its text; the payment side sets up no store, so nothing
// can be bought here.
using UnityEngine;

public static class IOSNativePopUpManager
{
	public static void showMessage(string title, string message)
	{
		Engine.Print("[iOS pop-up] " + title + ": " + message);
	}
}

public static class PaymentManagerExample
{
	public static void init()
	{
		Engine.Print("[iOS payments] no store here: nothing can be bought");
	}
}
