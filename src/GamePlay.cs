/*
 * Connects the coin store screen to GameBillingManager. Awake starts billing setup. Each physics
 * step either shows the ready store, with enabled buttons and live prices, or keeps the bound
 * buttons disabled. Button handlers forward purchase requests by SKU.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour {

    public GameObject[]      objectToEnbaleOnInit;
    public GameObject[]      objectToDisableOnInit;
    public DefaultPreviewButton[] initBoundButtons;
    public GameObject        BillingPanel;
    public Text              Purchase1;
    public Text              Purchase2;
    public Text              Purchase3;

    void Awake()
    {
        GameBillingManager.init();
    }

	/// <summary>
	/// Runs every fixed step, so once billing is ready the objects, buttons and price texts are set
	/// again on each step, not just once.
	/// </summary>
	void FixedUpdate () {
	    //check if plugin is inited
	    if(GameBillingManager.isInited) {
	       foreach(GameObject obj in objectToEnbaleOnInit) {
	           obj.SetActive(true);
	       }
	    
            foreach(GameObject obj in objectToDisableOnInit) {
		       obj.SetActive(false);
	        }

            foreach (DefaultPreviewButton button in initBoundButtons)
            {
                button.EnabledButton();
            }

            // Prices are matched to labels by SKU; any other product is ignored.
            foreach (GoogleProductTemplate p in AndroidInAppPurchaseManager.instance.inventory.products)
            {
                if (p.SKU == GameBillingManager.COINS_ITEM)
                    Purchase1.text = p.price;

                else if (p.SKU == GameBillingManager.COINS_ITEM2)
                    Purchase2.text = p.price;

                else if (p.SKU == GameBillingManager.COINS_ITEM3)
                    Purchase3.text = p.price;
            }
	    } else {
            foreach (DefaultPreviewButton button in initBoundButtons)
            {
                button.DisabledButton();
            }
        }
	}


    #region Button clicks
    public void AddCoins()
    {
        GameBillingManager.purchase(GameBillingManager.COINS_ITEM);
    }

    public void AddCoins2()
    {
        GameBillingManager.purchase(GameBillingManager.COINS_ITEM2);
    }

    public void AddCoins3()
    {
        GameBillingManager.purchase(GameBillingManager.COINS_ITEM3);
    }

    public void ShowGetCoinsPanel()
    {
        BillingPanel.SetActive(true);
    }

    public void HideGetCoinsPanel()
    {
        BillingPanel.SetActive(false);
    }

    public void ManualInit()
    {
        // Once listeners have been added, init returns immediately.
        GameBillingManager.init();
    }

    #endregion

	

}
