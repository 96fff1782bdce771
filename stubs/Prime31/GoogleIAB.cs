// Stand-in for Prime31's Google Play in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): there is no store here, so every purchase answers unpaid and no receipt can be consumed.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public static class GoogleIAB
{
	/// <summary>The billing response code for "billing unavailable".</summary>
	public const int BillingUnavailable = 3;

	public static void init(string publicKey)
	{
	}

	public static void enableLogging(bool shouldEnable)
	{
	}

	public static void setAutoVerifySignatures(bool shouldVerify)
	{
	}

	public static void unbindService()
	{
	}

	/// <summary>Answers at once: no product is known and nothing was bought.</summary>
	public static void queryInventory(string[] skus)
	{
		Action<List<GooglePurchase>, List<GoogleSkuInfo>> handler = GoogleIABManager.queryInventorySucceededEvent;
		if (handler != null)
		{
			handler(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
		}
	}

	/// <summary>Answers at once that billing is unavailable: nothing is charged.</summary>
	public static void purchaseProduct(string sku, string developerPayload)
	{
		Action<string, int> handler = GoogleIABManager.purchaseFailedEvent;
		if (handler != null)
		{
			handler("Billing unavailable", BillingUnavailable);
		}
	}

	/// <summary>Nothing was bought, so every receipt fails.</summary>
	public static void consumeProduct(string receipt)
	{
		Action<string> failed = GoogleIABManager.consumePurchaseFailedEvent;
		if (failed != null)
		{
			failed("Nothing to consume");
		}
	}
}

public static class GoogleIABManager
{
	public static Action<string, int> purchaseFailedEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string> consumePurchaseFailedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;

	public static void init()
	{
	}
}

public class GooglePurchase
{
	public string productId;
	public string orderId;
	public string originalJson;
	public string signature;

	public GooglePurchase(string json)
	{
		originalJson = json;
		JObject data = JObject.Parse(json);
		productId = (string)data["productId"];
		orderId = (string)data["orderId"];
	}
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;
	public long priceAmountMicros;
	public string priceCurrencyCode;
}
