// Stand-in for Prime31's Google Play in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): there is no store here, so every purchase answers unpaid; only a test's own call to GoogleIABManager.purchaseSucceeded completes one.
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
		GoogleIABManager.Raise(GoogleIABManager.queryInventorySucceededEvent, new List<GooglePurchase>(), new List<GoogleSkuInfo>());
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

	/// <summary>Consumes a purchase that a test completed; any other receipt fails.</summary>
	public static void consumeProduct(string receipt)
	{
		GooglePurchase purchase;
		if (receipt != null && GoogleIABManager.completed.TryGetValue(receipt, out purchase))
		{
			GoogleIABManager.completed.Remove(receipt);
			Action<GooglePurchase> succeeded = GoogleIABManager.consumePurchaseSucceededEvent;
			if (succeeded != null)
			{
				succeeded(purchase);
			}
			return;
		}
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

	internal static readonly Dictionary<string, GooglePurchase> completed = new Dictionary<string, GooglePurchase>();

	public static void init()
	{
	}

	/// <summary>
	/// For tests only: the store's answer to a paid purchase (the purchase JSON and its signature).
	/// </summary>
	public static void purchaseSucceeded(string purchaseData, string signature)
	{
		completed[purchaseData] = new GooglePurchase(purchaseData) { signature = signature };
		Action<string, string> handler = purchaseCompleteAwaitingVerificationEvent;
		if (handler != null)
		{
			handler(purchaseData, signature);
		}
	}

	internal static void Raise(Action<List<GooglePurchase>, List<GoogleSkuInfo>> handler, List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (handler != null)
		{
			handler(purchases, skus);
		}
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
