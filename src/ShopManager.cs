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

    // The store's answer comes while the shop is open: only a reported success credits a pack.
    void OnEnable()
    {
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceeded;
    }

    void OnDisable()
    {
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceeded;
    }

    // The SKU ends in the pack's amount, as the enum does: "...100crystals" is P_100.
    void purchaseSucceeded(GooglePurchase purchase)
    {
        string amount = purchase.productId.Substring(purchase.productId.LastIndexOf('.') + 1).Replace("crystals", "");
        MakePurchase((IAPS)System.Enum.Parse(typeof(IAPS), "P_" + amount));
    }

    public void MakePurchase(IAPS purchase)
    {
        ShopMenu shop = GetComponent<ShopMenu>();
        switch (purchase)
        {
            case IAPS.P_100: shop.BuySmallPack(); break;
            case IAPS.P_500: shop.BuyMedPack(); break;
            case IAPS.P_900: shop.BuyLargePack(); break;
            case IAPS.P_1900: shop.BuyJumboPack(); break;
            case IAPS.P_6500: shop.BuyTonPack(); break;
        }
    }

    //The IAPs

    public void purchase_1()
    {
        // The purchase only starts here; the crystals are credited when the store reports it paid.
        GoogleIAB.purchaseProduct("com.telrotia.armyants.100crystals");
    }

    public void purchase_2()
    {
        GoogleIAB.purchaseProduct("com.telrotia.armyants.500crystals");
    }

    public void purchase_3()
    {
        GoogleIAB.purchaseProduct("com.telrotia.armyants.900crystals");
    }

    public void purchase_4()
    {
        GoogleIAB.purchaseProduct("com.telrotia.armyants.1900crystals");
    }

    public void purchase_5()
    {
        GoogleIAB.purchaseProduct("com.telrotia.armyants.6500crystals");
    }
}
