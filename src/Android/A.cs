/*
 * Verifies the installed Android app against expected signing, package and dex hash values and
 * quits when any check fails, and also handles in-app purchases. SecurityCheck reads Java objects
 * through Unity's JNI bridge and compares hex digests built by shared hashing helpers, which
 * HashGenerator also uses to log a file's SHA-1. StoreHelper runs an optional regional
 * confirmation flow before a purchase callback, keeping the pending callback in static fields
 * until it is confirmed or cancelled. StoreManagerAndroid wires Google billing events into
 * StoreIntegrationBase on Android, and StoreManagerDummy answers the same calls elsewhere with
 * fixed prices and locally built receipts.
 */
using Common.Util;
using Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Android
{
	public static class SecurityCheck
	{
		/// <summary>
		/// Computes all three results before deciding, so every check's bridge calls and file reads
		/// run even if an earlier check already failed. A single false result logs an error and
		/// quits the application. No writer is passed, so no diagnostic lines are written from
		/// here.
		/// </summary>
		public static void Check()
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass(StringTable.Get(296));
			AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject>(StringTable.Get(357));
			// Both hash checks read their path fields from the object returned here.
			AndroidJavaObject androidJavaObject = currentActivity.Call<AndroidJavaObject>(StringTable.Get(2001), new object[0]);
			bool flag = SecurityCheck.IsSignatureValid(currentActivity, null);
			bool flag2 = SecurityCheck.IsPackageHashValid(androidJavaObject, null);
			bool flag3 = SecurityCheck.IsDexHashValid(androidJavaObject, null);
			if (!flag || !flag2 || !flag3)
			{
				Debug.LogError(StringTable.Get(2038));
				Application.Quit();
			}
		}
		/// <summary>
		/// Returns true if at least one signature matches both the expected string form and the
		/// expected hash code, formatted with the table's format string. A later signature that
		/// does not match never resets the result, and an empty signature array yields false. When
		/// a writer is given, each signature's string and formatted hash are written to it.
		/// </summary>
		private static bool IsSignatureValid(AndroidJavaObject context, StreamWriter writer = null)
		{
			AndroidJavaObject packageManager = context.Call<AndroidJavaObject>(StringTable.Get(911), new object[0]);
			string packageName = context.Call<string>(StringTable.Get(882), new object[0]);
			AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>(StringTable.Get(946), new object[]
			{
				packageName,
				64
			});
			AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>(StringTable.Get(2081));
			bool result = false;
			for (int i = 0; i < signatures.Length; i++)
			{
				AndroidJavaObject signature = signatures[i];
				string text = signature.Call<string>(StringTable.Get(2102), new object[0]);
				int num = signature.Call<int>(StringTable.Get(2129), new object[0]);
				string format = StringTable.Get(2146);
				string text2 = num.ToString(format);
				if (writer != null)
				{
					writer.WriteLine(string.Concat(StringTable.Get(2149), text));
					writer.WriteLine(string.Concat(StringTable.Get(2160), text2));
				}
				if (text.Equals(StringTable.Get(2179)) && text2.Equals(StringTable.Get(5809)))
				{
					result = true;
				}
			}
			return result;
		}
		private static bool IsPackageHashValid(AndroidJavaObject applicationInfo, StreamWriter writer = null)
		{
			string appPath = applicationInfo.Get<string>(StringTable.Get(5822));
			// Reads the whole file through WWW using a URL built from the path. The empty loop
			// blocks the calling thread until the request is done, so the MD5 below is taken only
			// afterwards.
			WWW www = new WWW(string.Format(StringTable.Get(5841), appPath));
			while (!www.isDone)
			{
			}
			string text = SecurityCheck.GetMD5(www.bytes);
			if (writer != null)
			{
				writer.WriteLine(string.Concat(StringTable.Get(5896), text));
			}
			return text.Equals(StringTable.Get(5913));
		}
		/// <summary>
		/// Hashes a file found by appending a fixed name to a path read from the object, and
		/// accepts either of two expected SHA-1 digests. The using block closes the stream before
		/// the comparison. A missing file makes the FileStream constructor throw, and this method
		/// does not catch that.
		/// </summary>
		private static bool IsDexHashValid(AndroidJavaObject applicationInfo, StreamWriter writer = null)
		{
			string appPath = applicationInfo.Get<string>(StringTable.Get(5978));
			string text;
			using (FileStream fileStream = new FileStream(string.Concat(appPath, StringTable.Get(6011)), FileMode.Open, FileAccess.Read))
			{
				text = SecurityCheck.GetSHA1(fileStream);
			}
			if (writer != null)
			{
				writer.WriteLine(string.Concat(StringTable.Get(6036), text));
			}
			return text.Equals(StringTable.Get(6055)) || text.Equals(StringTable.Get(6136));
		}
		/// <summary>
		/// Appends each byte formatted with the table's format string. The digests compared above
		/// only match if this format agrees in case and width with the expected values.
		/// </summary>
		private static string ToHexString(byte[] bytes)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < bytes.Length; i++)
			{
				byte b = bytes[i];
				stringBuilder.Append(b.ToString(StringTable.Get(6217)));
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Both overloads hash the entire input in one call and share the hex conversion, so MD5
		/// and SHA-1 results have the same textual form.
		/// </summary>
		private static string ComputeHash(byte[] data, System.Security.Cryptography.HashAlgorithm algorithm)
		{
			byte[] hash = algorithm.ComputeHash(data);
			return SecurityCheck.ToHexString(hash);
		}
		private static string ComputeHash(FileStream stream, System.Security.Cryptography.HashAlgorithm algorithm)
		{
			byte[] hash = algorithm.ComputeHash(stream);
			return SecurityCheck.ToHexString(hash);
		}
		/// <summary>
		/// Each call creates a new provider instance, so no hash state is shared between calls.
		/// </summary>
		public static string GetMD5(byte[] data)
		{
			return SecurityCheck.ComputeHash(data, new System.Security.Cryptography.MD5CryptoServiceProvider());
		}
		public static string GetMD5(FileStream stream)
		{
			return SecurityCheck.ComputeHash(stream, new System.Security.Cryptography.MD5CryptoServiceProvider());
		}
		public static string GetSHA1(byte[] data)
		{
			return SecurityCheck.ComputeHash(data, new System.Security.Cryptography.SHA1CryptoServiceProvider());
		}
		public static string GetSHA1(FileStream stream)
		{
			return SecurityCheck.ComputeHash(stream, new System.Security.Cryptography.SHA1CryptoServiceProvider());
		}
	}
}

namespace Common.Store
{
	/// <summary>
	/// Holds at most one pending confirmation flow and its callback in static fields, so starting a
	/// new purchase discards any unfinished one.
	/// </summary>
	public static class StoreHelper
	{
		private static StorePurchaseFlow purchaseFlow;
		private static EventDelegate.Callback onConfirmed = null;
		public static void ConfirmPurchase(StoreItem item, EventDelegate.Callback callback)
		{
			// Clearing first means a callback saved by an earlier, abandoned flow can no longer
			// fire.
			StoreHelper.Reset();
			StoreHelper.purchaseFlow = StoreHelper.CreatePurchaseFlow();
			if (StoreHelper.purchaseFlow == null)
			{
				// When no confirmation is required, the callback runs immediately, before this
				// method returns.
				callback.Invoke();
				return;
			}
			StoreHelper.onConfirmed = callback;
			// The confirm handler ignores the sku it receives; the callback stored above is what
			// runs.
			StoreHelper.purchaseFlow.Initialize(sku => StoreHelper.OnFlowConfirmed(), StoreHelper.OnFlowCancelled, item);
			StoreHelper.purchaseFlow.StartPurchase();
		}
		/// <summary>
		/// The checks run in order, so the Japanese age verification takes precedence over the
		/// German contract confirmation. Null means no extra step is needed.
		/// </summary>
		public static StorePurchaseFlow CreatePurchaseFlow()
		{
			if (ToyUtil.IsJapaneseRegion())
			{
				return new AgeVerificationJP();
			}
			if (ContractConfirmDE.ShouldShow())
			{
				return new ContractConfirmDE();
			}
			return null;
		}
		/// <summary>
		/// Invokes the saved callback once and then clears state, so a second confirmation from the
		/// same flow does nothing.
		/// </summary>
		private static void OnFlowConfirmed()
		{
			if (StoreHelper.onConfirmed != null)
			{
				StoreHelper.onConfirmed.Invoke();
			}
			StoreHelper.Reset();
		}
		/// <summary>
		/// Cancelling only clears state, and the purchase callback is never called.
		/// </summary>
		private static void OnFlowCancelled()
		{
			StoreHelper.Reset();
		}
		private static void Reset()
		{
			StoreHelper.onConfirmed = null;
			StoreHelper.purchaseFlow = null;
		}
	}

	public class StoreManagerAndroid : StoreIntegrationBase
	{
		public static string StoreKey;
		public static StoreIntegrationBase Create()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				return new StoreManagerAndroid();
			}
			return new StoreManagerDummy();
		}
		protected override void OnInitialize()
		{
			// Each handler is added as a new delegate instance. Removal in OnTerminate still works
			// because delegates with the same target and method compare equal.
			// queryInventoryFailedEvent is added twice here and removed twice there, so the counts
			// stay balanced.
			GoogleIABManager.purchaseFailedEvent += new Action<string, int>(this.OnPurchaseFailed);
			GoogleIABManager.queryInventoryFailedEvent += new Action<string>(this.OnRequestFailed);
			GoogleIABManager.consumePurchaseFailedEvent += new Action<string>(this.OnRequestFailed);
			GoogleIABManager.queryInventorySucceededEvent += new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(this.OnQueryInventorySucceeded);
			GoogleIABManager.queryInventoryFailedEvent += new Action<string>(this.OnRequestFailed);
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += new Action<string, string>(this.OnPurchaseCompleteAwaitingVerification);
			GoogleIABManager.consumePurchaseSucceededEvent += new Action<GooglePurchase>(this.OnConsumePurchaseSucceeded);
			// Billing starts with the key from the table and with signature auto-verification
			// turned off. Purchase data and signatures reach HandlePurchase without being checked
			// here.
			GoogleIAB.init(StringTable.Get(22763));
			GoogleIAB.enableLogging(false);
			GoogleIAB.setAutoVerifySignatures(false);
			GoogleIABManager.init();
		}
		protected override void OnTerminate()
		{
			GoogleIABManager.purchaseFailedEvent -= new Action<string, int>(this.OnPurchaseFailed);
			GoogleIABManager.queryInventoryFailedEvent -= new Action<string>(this.OnRequestFailed);
			GoogleIABManager.consumePurchaseFailedEvent -= new Action<string>(this.OnRequestFailed);
			GoogleIABManager.queryInventorySucceededEvent -= new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(this.OnQueryInventorySucceeded);
			GoogleIABManager.queryInventoryFailedEvent -= new Action<string>(this.OnRequestFailed);
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= new Action<string, string>(this.OnPurchaseCompleteAwaitingVerification);
			GoogleIABManager.consumePurchaseSucceededEvent -= new Action<GooglePurchase>(this.OnConsumePurchaseSucceeded);
			GoogleIAB.unbindService();
		}
		/// <summary>
		/// Nothing is queried when CanQueryProducts is false, and in that case neither a success
		/// nor a failure event follows.
		/// </summary>
		protected override void OnRequestProducts()
		{
			if (this.CanQueryProducts())
			{
				GoogleIAB.queryInventory(this.GetProductIds());
			}
		}
		protected override void OnPurchase(StoreItem item)
		{
			GoogleIAB.purchaseProduct(item.sku, this.DeveloperPayload);
		}
		/// <summary>
		/// Only the receipt is sent for consumption, and the success and product id arguments are
		/// unused. Completion comes back through OnConsumePurchaseSucceeded, which finishes the
		/// transaction.
		/// </summary>
		protected override void OnConsume(bool success, string productId, string receipt)
		{
			GoogleIAB.consumeProduct(receipt);
		}
		/// <summary>
		/// Adds a handler that removes itself after its first run. It runs alongside the permanent
		/// OnQueryInventorySucceeded, so a restore also re-registers prices and handles the first
		/// purchase found.
		/// </summary>
		public override void RestorePurchases()
		{
			GoogleIABManager.queryInventorySucceededEvent += new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(this.OnRestoreInventorySucceeded);
			this.OnRequestProducts();
		}
		/// <summary>
		/// A non-empty list shows the purchase count in a localized message, and an empty one shows
		/// the no-purchase message.
		/// </summary>
		private void OnRestoreInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (purchases.Count > 0)
			{
				PopUpUtil.ShowInfoPopUp(LocaUtil.GetText(StringTable.Get(23549)), LocaUtil.GetText(StringTable.Get(23582), new string[]
				{
					StringTable.Get(23623),
					TextUtil.FormatInteger(purchases.Count)
				}), false);
			}
			else
			{
				PopUpUtil.ShowInfoPopUp(StringTable.Get(23549), StringTable.Get(23626), true);
			}
			GoogleIABManager.queryInventorySucceededEvent -= new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(this.OnRestoreInventorySucceeded);
		}
		private void OnPurchaseCompleteAwaitingVerification(string purchaseData, string signature)
		{
			GooglePurchase googlePurchase = new GooglePurchase(purchaseData);
			this.HandlePurchase(googlePurchase.productId, purchaseData, googlePurchase.orderId, signature);
		}
		/// <summary>
		/// Prices arrive in micro units, so 990000 becomes 0.99. Each query hands only the first
		/// returned purchase to HandlePurchase, and the request is reported complete either way.
		/// </summary>
		private void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			foreach (GoogleSkuInfo current in skus)
			{
				this.RegisterProductInfo(current.productId, current.price, (double)current.priceAmountMicros / 1000000.0, current.priceCurrencyCode, current.title);
			}
			if (purchases.Count > 0)
			{
				GooglePurchase googlePurchase = purchases[0];
				this.HandlePurchase(googlePurchase.productId, googlePurchase.originalJson, googlePurchase.orderId, googlePurchase.signature);
			}
			this.CompleteProductRequest(true, null);
		}
		private void OnConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			this.FinishTransaction();
		}
		protected override void OnReset()
		{
		}
		/// <summary>
		/// Response -1005 cancels without a popup, and -1002 finishes the transaction instead of
		/// cancelling. Any other code shows an error containing the code and message, with
		/// CancelPurchase passed as the dialog callback.
		/// </summary>
		private void OnPurchaseFailed(string error, int response)
		{
			int num = response;
			if (num != -1005)
			{
				if (num != -1002)
				{
					PopUpUtil.ShowPopUp(StringTable.Get(23663), string.Format(StringTable.Get(23690), response, error), new EventDelegate.Callback(this.CancelPurchase), string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
				}
				else
				{
					this.FinishTransaction();
				}
			}
			else
			{
				this.CancelPurchase();
			}
		}
		/// <summary>
		/// Handles inventory and consume failures by showing a generic error with no callback, so
		/// the failed request is neither retried nor completed here.
		/// </summary>
		private void OnRequestFailed(string error)
		{
			PopUpUtil.ShowPopUp(StringTable.Get(23663), StringTable.Get(23721), null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
		}
	}

	/// <summary>
	/// Answers store calls without any billing service; Create returns it on every platform other
	/// than Android.
	/// </summary>
	public class StoreManagerDummy : StoreIntegrationBase
	{
		protected override void OnInitialize()
		{
		}
		protected override void OnTerminate()
		{
		}
		protected override void OnRequestProducts()
		{
			foreach (StoreItem current in this.Items.Values)
			{
				// Every configured item gets the same fixed price and currency strings, so product
				// requests complete at once with success.
				this.RegisterProductInfo(current.sku, StringTable.Get(23758), 0.99, StringTable.Get(23783), LocaUtil.GetText(current.NameKey));
			}
			this.CompleteProductRequest(true, null);
		}
		protected override void OnPurchase(StoreItem item)
		{
			// The current tick count makes each generated order id distinct. The purchase is
			// handled immediately with a three-field JSON receipt and a null signature.
			string text = string.Format(StringTable.Get(23790), DateTime.Now.Ticks);
			JObject jObject = new JObject();
			jObject.Add(StringTable.Get(23827), StringTable.Get(23850));
			jObject.Add(StringTable.Get(23875), text);
			jObject.Add(StringTable.Get(23890), item.sku);
			this.HandlePurchase(item.sku, jObject.ToString(), text, null);
		}
		protected override void OnConsume(bool success, string productId, string receipt)
		{
		}
		public override void RestorePurchases()
		{
			PopUpUtil.ShowInfoPopUp(StringTable.Get(23549), StringTable.Get(23626), true);
		}
	}
}

/// <summary>
/// Logs the SHA-1 of a file named by the string table when the component starts, in the same hex
/// form the dex check compares against.
/// </summary>
public class HashGenerator : MonoBehaviour
{
	private void Start()
	{
		using (System.IO.FileStream fileStream = new System.IO.FileStream(StringTable.Get(1978), System.IO.FileMode.Open, System.IO.FileAccess.Read))
		{
			Common.Util.Logger.Log(Android.SecurityCheck.GetSHA1(fileStream), Common.Util.LoggerCategory.NO_CATEGORY);
		}
	}
}

public class IngameOverlay : MonoBehaviour
{
	/// <summary>
	/// Starts true and is set to true again in Start, so the overlay stays visible until Hide is
	/// called.
	/// </summary>
	private bool isVisible = true;
	private void Start()
	{
		this.isVisible = true;
	}
	/// <summary>
	/// Hide and Show change the flag together with the active state of the object that
	/// PlayerExtension.GetPlayerObject returns.
	/// </summary>
	public void Hide()
	{
		this.isVisible = false;
		PlayerExtension.GetPlayerObject(this).SetActive(false);
	}
	public void Show()
	{
		this.isVisible = true;
		PlayerExtension.GetPlayerObject(this).SetActive(true);
	}
	/// <summary>
	/// Returns early when hidden, and draws nothing when visible either.
	/// </summary>
	private void OnGUI()
	{
		if (!this.isVisible)
		{
			return;
		}
	}
}
