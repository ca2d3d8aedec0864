using UnityEngine;

public class ShopManager : MonoBehaviour {

    public enum IAPS
    {
        P_100,
        P_500,
        P_900,
        P_1900,
        P_6500
    }

	// Use this for initialization
	void Awake()
    {
        // Payment setup must run in Awake, before any purchase button can be pressed.
        PaymentManagerExample.init();
    }
	
	void Start ()
    {
	
	}

    public void MakePurchase(IAPS purchase)
    {

    }

    //The IAPs

    public void purchase_1()
    {
        // The purchase only starts here; the crystals are not credited in this method.
        GoogleIAB.purchaseProduct("com.telrotia.armyants.100crystals");
        // MakePurchase is empty, so the enum value currently has no effect.
        MakePurchase(IAPS.P_100);
    }

    public void purchase_2()
    {
        GoogleIAB.purchaseProduct("com.telrotia.armyants.500crystals");
        MakePurchase(IAPS.P_500);
    }

    public void purchase_3()
    {
        GoogleIAB.purchaseProduct("com.telrotia.armyants.900crystals");
        MakePurchase(IAPS.P_900);
    }

    public void purchase_4()
    {
        GoogleIAB.purchaseProduct("com.telrotia.armyants.1900crystals");
        MakePurchase(IAPS.P_1900);
    }

    public void purchase_5()
    {
        GoogleIAB.purchaseProduct("com.telrotia.armyants.6500crystals");
        MakePurchase(IAPS.P_6500);
    }
}
