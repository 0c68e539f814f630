// Stand-in for the Android native plug-in's in-app billing (Google Play store): no store and no payment
// here, so every purchase is refused as unpaid unless a test approved that SKU with ApproveForTest.
// Events are dispatched synchronously, inside the call that causes them.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;

namespace UnionAssets.FLE {
	public class CEvent {
		public string name;
		public object data;
		public CEvent(string name, object data) { this.name = name; this.data = data; }
	}
}

public class SA_Singleton<T> where T : class, new() {
	static T _instance;
	public static T instance { get { return _instance ?? (_instance = new T()); } }
}

public class BillingResult {
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;
	public bool isSuccess { get { return response == 0; } }
	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null) {
		this.response = response; this.message = message; this.purchase = purchase;
	}
}

public class GoogleProductTemplate { public string SKU, title, price; }

public class GooglePurchaseTemplate { public string SKU; }

public class AndroidInventory {
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	internal List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
	public bool IsProductPurchased(string SKU) { return purchases.Exists(p => p.SKU == SKU); }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	public const string ON_PRODUCT_PURCHASED = "on_product_purchased";
	public const string ON_PRODUCT_CONSUMED = "on_product_consumed";
	public const string ON_BILLING_SETUP_FINISHED = "on_billing_setup_finished";
	public const string ON_RETRIEVE_PRODUC_FINISHED = "on_retrieve_produc_finished";
	// Billing response codes used here: 0 OK, 6 ERROR, 8 ITEM_NOT_OWNED.
	const int OK = 0, ERROR = 6, NOT_OWNED = 8;

	static readonly HashSet<string> approved = new HashSet<string>();
	readonly Dictionary<string, Action<CEvent>> listeners = new Dictionary<string, Action<CEvent>>();
	public AndroidInventory inventory = new AndroidInventory();

	// Test-only: lets purchases of this SKU succeed until it is consumed.
	public static void ApproveForTest(string sku) { approved.Add(sku); }

	public void addEventListener(string name, Action<CEvent> handler) {
		Action<CEvent> d; listeners.TryGetValue(name, out d); listeners[name] = d + handler;
	}
	public void removeEventListener(string name, Action<CEvent> handler) {
		Action<CEvent> d; if (listeners.TryGetValue(name, out d)) listeners[name] = d - handler;
	}
	void Dispatch(string name, BillingResult result) {
		Action<CEvent> d; if (listeners.TryGetValue(name, out d) && d != null) d(new CEvent(name, result));
	}

	public void loadStore() { Dispatch(ON_BILLING_SETUP_FINISHED, new BillingResult(OK, "Setup successful.")); }
	public void retrieveProducDetails() { Dispatch(ON_RETRIEVE_PRODUC_FINISHED, new BillingResult(OK, "Inventory refresh done.")); }

	public void purchase(string SKU) {
		if (!approved.Contains(SKU)) {
			Dispatch(ON_PRODUCT_PURCHASED, new BillingResult(ERROR, "Purchase of " + SKU + " refused: unpaid (no payment service)."));
			return;
		}
		GooglePurchaseTemplate p = new GooglePurchaseTemplate { SKU = SKU };
		inventory.purchases.Add(p);
		Dispatch(ON_PRODUCT_PURCHASED, new BillingResult(OK, "Purchase successful.", p));
	}

	public void consume(string SKU) {
		GooglePurchaseTemplate p = inventory.purchases.Find(x => x.SKU == SKU);
		if (p == null) {
			Dispatch(ON_PRODUCT_CONSUMED, new BillingResult(NOT_OWNED, "Item " + SKU + " not owned."));
			return;
		}
		inventory.purchases.Remove(p);
		approved.Remove(SKU);
		Dispatch(ON_PRODUCT_CONSUMED, new BillingResult(OK, "Consume successful.", p));
	}
}
