/*
 * Runs the Android in-app purchase flow for three coin packs. init registers listeners once and
 * loads the store. After a successful setup it retrieves product details, marks the store ready
 * and consumes any pack still owned. A successful purchase only requests a consume; a successful
 * consume grants coins and notes into MyGameData, saves them and refreshes the header coin text.
 * All state is static, so every caller shares it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnionAssets.FLE;

public class GameBillingManager : MonoBehaviour {

	public const string COINS_ITEM 	    = "coin_10000";
    public const string COINS_ITEM2     = "coins_50000";
    public const string COINS_ITEM3     = "coin_500000";


	/// <summary>
	/// Guards init so repeated calls from GamePlay.Awake or ManualInit neither register duplicate
	/// handlers nor reload the store.
	/// </summary>
	private static bool ListnersAdded = false;
	private static bool _isInited = false;

	
	public static void init() {
		
		if(ListnersAdded)
			return;
		
		AndroidInAppPurchaseManager.instance.addEventListener(AndroidInAppPurchaseManager.ON_PRODUCT_PURCHASED, OnProductPurchased);
		AndroidInAppPurchaseManager.instance.addEventListener(AndroidInAppPurchaseManager.ON_PRODUCT_CONSUMED, OnProductConsumed);	
		AndroidInAppPurchaseManager.instance.addEventListener(AndroidInAppPurchaseManager.ON_BILLING_SETUP_FINISHED, OnBillingConnected);	
		
		AndroidInAppPurchaseManager.instance.loadStore();
		

		
		ListnersAdded = true;
	}
	
	public static void purchase(string SKU) {
		AndroidInAppPurchaseManager.instance.purchase(SKU);
	}

	public static void consume(string SKU) {
		AndroidInAppPurchaseManager.instance.consume(SKU);
	}
	
	/// <summary>
	/// Nothing is granted here; the reward waits for the consumed event, so each pack pays out only
	/// after its consume succeeds.
	/// </summary>
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {

			switch(purchase.SKU) {
                case COINS_ITEM:
                    //Give user the coins
				consume(COINS_ITEM);
				break;
            case COINS_ITEM2:
				//Give user the coins2
				consume(COINS_ITEM2);
				break;	
            case COINS_ITEM3:
				//Give user the coins3
				consume(COINS_ITEM3);
				break;	
		}

	}

    private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
    {
        MyGameData.control.pmade = 1;
        switch (purchase.SKU)
        {
            case COINS_ITEM:
                //Give user the coins
                MyGameData.control.Load();
                // pmade is set again after Load, so the saved value is 1 even if Load replaces it.
                MyGameData.control.pmade = 1;
                // 10000 × 100 adds 1,000,000 coins; pack 2 adds 2,000,000 and pack 3 adds
                // 5,000,000.
                MyGameData.control.coins = MyGameData.control.coins + 10000 * 100;
                MyGameData.control.notes = MyGameData.control.notes + 1000;
                MyGameData.control.Save();
                break;
            case COINS_ITEM2:
                //Give user the coins2
                MyGameData.control.Load();
                MyGameData.control.pmade = 1;
                MyGameData.control.coins = MyGameData.control.coins + 50000 * 40;
                MyGameData.control.notes = MyGameData.control.notes + 2000;
                MyGameData.control.Save();
                break;
            case COINS_ITEM3:
                //Give user the coins3
                MyGameData.control.Load();
                MyGameData.control.pmade = 1;
                MyGameData.control.coins = MyGameData.control.coins + 500000 * 10;
                MyGameData.control.notes = MyGameData.control.notes + 5000;
                MyGameData.control.Save();
                break;
        }

        // Looks up the coin label by hierarchy path each time; the "#" format writes the number
        // without separators.
        Text TextObj = GameObject.Find("Canvas/HeaderBar/CoinText").GetComponent<Text>();
        if (TextObj)
            TextObj.text = MyGameData.control.coins.ToString("#");
    }
	
	
	private static void OnProductPurchased(CEvent e) {
		BillingResult result = e.data as BillingResult;	
		
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
		} else {
			AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message);
		}
		
		Debug.Log ("Purchased Responce: " + result.response.ToString() + " " + result.message);
	}
	
	
	private static void OnProductConsumed(CEvent e) {
		BillingResult result = e.data as BillingResult;	
		
		
		if(result.isSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		} else {
			AndroidMessage.Create("Product Cousume Failed", result.response.ToString() + " " + result.message);
		}
		
		Debug.Log ("Cousume Responce: " + result.response.ToString() + " " + result.message);
	}
	
	
	
	private static void OnBillingConnected(CEvent e) {
		BillingResult result = e.data as BillingResult;	
		// The setup listener is removed first so this handler runs only once.
		AndroidInAppPurchaseManager.instance.removeEventListener (AndroidInAppPurchaseManager.ON_BILLING_SETUP_FINISHED, OnBillingConnected);
		if(result.isSuccess) {		
			// The listener is attached before retrieveProducDetails so the finish event is not
			// missed.
			AndroidInAppPurchaseManager.instance.addEventListener (AndroidInAppPurchaseManager.ON_RETRIEVE_PRODUC_FINISHED, OnRetrieveProductsFinised);	
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();		
		}
		
		Debug.Log ("Connection Responce: " + result.response.ToString() + " " + result.message);
	}
	
	
	private static void OnRetrieveProductsFinised(CEvent e) {
		BillingResult result = e.data as BillingResult;	
		AndroidInAppPurchaseManager.instance.removeEventListener (AndroidInAppPurchaseManager.ON_RETRIEVE_PRODUC_FINISHED, OnRetrieveProductsFinised);	
		
		if(result.isSuccess) {
			UpdateStoreData();
            // Set only after UpdateStoreData, so GamePlay shows the store after leftover packs
            // have been sent for consumption. It stays false if setup or retrieval fails.
            _isInited = true;
		} else {
			Debug.Log ("Connection Responce: " + result.response.ToString() + " " + result.message);
		}
	}

	public static bool isInited {
		get {
			return _isInited;
		}
	}
	
	private static void UpdateStoreData() {

		foreach(GoogleProductTemplate p in AndroidInAppPurchaseManager.instance.inventory.products) {
				Debug.Log("Loaded product: " + p.title);
			}
			
            // A pack still owned was never consumed, so consuming it now pays it out through
            // OnProductConsumed.
            if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased (COINS_ITEM)) 
                consume (COINS_ITEM);

            if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(COINS_ITEM2)) 
                consume (COINS_ITEM2);

            if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(COINS_ITEM3)) 
                consume (COINS_ITEM3);


	}
}
