/*
 * Coordinates in-app purchases between a platform store integration, the game server and the game.
 * A server response fills a sku-keyed item dictionary, and the integration is then asked for
 * product details for those skus. When the integration reports sync through SetSyncState, stored
 * purchases are sent to the server for validation. Purchases are keyed by transaction id from
 * registration until RemovePurchase, and their status moves from NEW to SENT to VALIDATED or
 * FAILED. A busy state combines stored purchases, unloaded items and an in-progress flag, and is
 * pushed to listeners through ReadyChanged.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Server;
using Common.Util;
using Common.Shop;
using Common.ObjectManager;
using Helpers;

namespace Common.Store
{
    /// <summary>
    /// A store transaction held until the server answers; Status is its only mutable field, and
    /// StoreManager changes it as validation proceeds.
    /// </summary>
    public class StorePurchase
    {
        public StorePurchaseStatus Status;

        public readonly string ProductId;
        public readonly string TransactionId;
        public readonly string Receipt;
        public readonly string ExtraData;
        
        public StorePurchase(string productId, string transactionId, string receipt, string extraData)
        {
            ProductId = productId;
            TransactionId = transactionId;
            Receipt = receipt;
            ExtraData = extraData;
        }
        
        /// <summary>
        /// Builds the validation payload from the receipt, the item's price and currency, and
        /// ExtraData only when it is not null; logs and returns null when the purchase's product id
        /// differs from the item's sku.
        /// </summary>
        public JObject BuildRequest(StoreItem item)
        {
            if (ProductId != item.sku)
            {
                Logger.LogError(StringTable.GetString2(29749) + ProductId + StringTable.GetString2(29786) + item.sku, LoggerCategory.STORE);
                return null;
            }
            
            JObject result = new JObject();
            result.Add(StringTable.GetString2(29795), Receipt);
            result.Add(StringTable.GetString2(10627), item.priceDouble);
            result.Add(StringTable.GetString2(29810), item.priceCurrency);
            if (ExtraData != null)
                result.Add(StringTable.GetString2(29837), ExtraData);
            
            return result;
        }
    }

    /// <summary>
    /// Handles the interactions between the store integration, the game server and the game.
    /// </summary>
    public class StoreManager
    {
        #region variables and private setter / getter
        
        /// <summary>
        /// Obtained from the factory with this manager passed in, so the integration calls back
        /// into the public methods below.
        /// </summary>
        private readonly StoreIntegration _integration;

        // all items received from the server, keyed by sku
        private Dictionary<string, StoreItem> _itemsDict = new Dictionary<string, StoreItem>();

        /// <summary>
        /// Keyed by transaction id; locking this dictionary guards AddPurchase, RemovePurchase,
        /// ProcessPendingPurchases and the validation callback.
        /// </summary>
        private Dictionary<string, StorePurchase> _purchases = new Dictionary<string, StorePurchase>();

        /// <summary>
        /// Skus of discovery starter packs whose validation granted the item; GetAvailableItems
        /// leaves them out of the list it returns.
        /// </summary>
        private HashSet<string> _discoveredAvailableStarterPackKeys = new HashSet<string>();

        public Action<List<StoreItem>> ItemsChanged;

        /// <summary>
        /// Receives the current IsStorePaymentRunning value whenever NotifyReadyChanged runs.
        /// </summary>
        public Action<bool> ReadyChanged;

        /// <summary>
        /// Receives the itemId of an item whose validation included a daily limit id above zero.
        /// </summary>
        public Action<int> ItemGranted;
        
        /// <summary>
        /// Holds the last conversion rate the server sent; a response without one keeps the
        /// previous value.
        /// </summary>
        public string priceConversionRateString { get; private set; }

        private bool _areItemsLoaded;

        private bool _hasBillingAccount;

        /// <summary>
        /// Taken from each parsed server response and sent back with the next store request.
        /// </summary>
        private int _syncVersion;

        /// <summary>
        /// Set while a purchase or Finish is in progress on the integration; cleared by
        /// OnCancelled, OnClosed, ShowError, Reset and ClearRestorePending.
        /// </summary>
        private bool _payoutProcessing;
        
        /// <summary>
        /// True while any purchase is stored whatever its status, while items are not loaded, or
        /// while the processing flag is set; a single FAILED purchase keeps it true until
        /// RemovePurchase drops it.
        /// </summary>
        public bool IsStorePaymentRunning
        {
            get
            {
                return ((_purchases.Count > 0) 
                        || _areItemsLoaded == false
                        || _payoutProcessing);
            }
        }
        
        public bool AreItemsLoaded
        {
            get
            {
                return _areItemsLoaded;
            }
        }

        public bool HasBillingAccount
        {
            get
            {
                return _hasBillingAccount;
            }
        }

        #endregion
        
        public StoreManager()
        {
            _integration = StoreIntegrationFactory.GetStoreIntegration(this);
        } 
        
        #region Calls from StoreIntegration

        /// <summary>
        /// Runs the same parsing as the response to the request sent by RefreshStore.
        /// </summary>
        public void ApplyServerData(JObject response) {

            ParseFromEGS(response);
        }

        /// <summary>
        /// Clears items and flags only; stored purchases and the billing flag stay as they are.
        /// </summary>
        public void Reset()
        {
            _itemsDict.Clear();
            _areItemsLoaded = false;
            _payoutProcessing = false;
        }

        /// <summary>
        /// Requests the store items from the server, or shows why this is not possible right now
        /// </summary>
        public void RefreshStore()
        {
            // Without a billing account only the popup is shown and no request is sent.
            if (_hasBillingAccount == false)
            {
                ShowPopup(StringTable.GetString2(27969), true);
                return;
            }
						
            // With purchases stored, the item list is not requested: a FAILED purchase shows a
            // popup, otherwise pending purchases are resent and an info popup shown.
            if (_purchases.Count > 0)
            {
                if (DoesStorePurchaseFailedExist())
                {
                    ShowPopup(StringTable.GetString2(27639), true);
                }
                else
                {
                    ProcessPendingPurchases();
                    ShowPopup(StringTable.GetString2(28012), true);
                }

            } 
            else
            {
                // Marks items unloaded first, so IsStorePaymentRunning stays true until the
                // integration later reports sync.
                _areItemsLoaded = false;
                var data = new JObject();
                data.Add(StringTable.GetString2(6779), _syncVersion);
                var request = GameServer.Send(StringTable.GetString2(28071), data, ParseFromEGS, RequestType.Normal, ServerCallbackHolder.Value);
            }
        }
        
        /// <summary>
        /// Returns every stored item except discovery starter packs already granted, in dictionary
        /// enumeration order.
        /// </summary>
        public System.Collections.Generic.List<StoreItem> GetAvailableItems()
        {
            System.Collections.Generic.List<StoreItem> result = new System.Collections.Generic.List<StoreItem>();
            
            foreach (var item in _itemsDict.Values)
            {
                if (_discoveredAvailableStarterPackKeys.Contains(item.sku))
                {
                    continue;
                }
                
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Logs and returns null for an unknown sku, so each caller has to check for null.
        /// </summary>
        public StoreItem FindItem(string sku)
        {
            if (_itemsDict.ContainsKey(sku))
            {
                return _itemsDict[sku];
            }
            
            Logger.LogError(StringTable.GetString2(28969) + sku, LoggerCategory.STORE);
            return null;
        }
			
        #endregion
        #region Sync with DB

        /// <summary>
        /// For an unknown product nothing is sent and the status stays unchanged, so a NEW purchase
        /// is tried again on the next ProcessPendingPurchases pass.
        /// </summary>
        private void SendItemValidation(StorePurchase purchase)
        {
            StoreItem item = FindItem(purchase.ProductId);
            
            if (item != null)
            {
                JObject validationData = purchase.BuildRequest(item);
                Request response = GameServer.Send(StringTable.GetString2(28322), validationData, OnResponseFromServer_validateItem, RequestType.Normal, ServerCallbackHolder.Value);
                // Marked SENT right after dispatch so later passes do not send it twice.
                purchase.Status = StorePurchaseStatus.SENT;
            }
        }

        /// <summary>
        /// Sets the purchase status dependent on the validation result received from the server
        /// </summary>
        /// <param name="data"></param>
        private void OnResponseFromServer_validateItem(JObject data)
        {
            string key = data.Value<string>(StringTable.GetString2(28347));
            string state = data.Value<string>(StringTable.GetString2(28364));
            Logger.Log(StringTable.GetString2(28403) + key + StringTable.GetString2(28476) + state, LoggerCategory.STORE);
            
            // A key that matches no stored purchase is logged and otherwise ignored.
            lock (_purchases) {
                if (_purchases.ContainsKey(key)) {

                    StorePurchase purchase = _purchases[key];
                    StoreItem item = FindItem(purchase.ProductId);
                    // Three states are recognized: the first grants the item, the second validates
                    // without granting, the third fails; any other state is logged and the status
                    // is left as is.
                    if (state == StringTable.GetString2(28483))
                    {
                        _purchases[key].Status = StorePurchaseStatus.VALIDATED;

                        // Only a daily limit id above zero triggers the limit update, metrics,
                        // starter pack popup, ItemGranted and discovery handling; with zero only
                        // the status and the integration result change.
                        int dailyLimitId = data.Value<int>(StringTable.GetString2(28522));
                        if (dailyLimitId > 0)
                        {
                            ObjectManagerHub.Instance.ShopManager.SetShopLimitStatus(dailyLimitId);
                            ObjectManagerHub.Instance.MetricsTracker.TrackValueEvent(item.sku, key, item.priceDouble, dailyLimitId, item.priceCurrency);
                            
                            if (ShopUtil.IsStarterPack(item))
                            {
                                PopUpUtil.ShowPopUp(StringTable.GetString2(28547),
                                                    StringTable.GetString2(28590),
                                                    null,
                                                    string.Empty,
                                                    DIALOG_TYPE.GENERIC_POPUP_DIALOG,
                                                    PopUpUtil.ButtonType.Ok,
                                                    true,
                                                    true,
                                                    null,
                                                    0);
                            }

                            if (ItemGranted != null)
                            {
                                ItemGranted(item.itemId);
                            }
                            
                            // A discovery starter pack sku is recorded once, then listeners get
                            // the refreshed list, which now hides it.
                            if (item.discoveryStarterPack)
                            {
                                if (!(_discoveredAvailableStarterPackKeys.Contains(item.sku)))
                                {
                                    bool discoveryWasAdded = _discoveredAvailableStarterPackKeys.Add(item.sku);
                                    
                                    if (ItemsChanged != null)
                                    {
                                        ItemsChanged(GetAvailableItems());
                                    }
                                }
                            }
                        }

                        // Reports success to the integration; the purchase stays in the dictionary
                        // until RemovePurchase is called.
                        _integration.OnPurchaseResult(true, key, purchase.ProductId);
                    }
                    else if (state == StringTable.GetString2(28494))
                    {
                        _purchases[key].Status = StorePurchaseStatus.VALIDATED;
                        _integration.OnPurchaseResult(true, key, purchase.ProductId);
                    }
                    else if (state == StringTable.GetString2(28509))
                    {
                        // A FAILED purchase stays stored, so BuyItem refuses and RefreshStore
                        // shows a popup instead of reloading until it is removed; the integration
                        // gets no result call here.
                        _purchases[key].Status = StorePurchaseStatus.FAILED;
                        ShowPopup(StringTable.GetString2(27639), true);
                    }
                    else
                    {
                        Logger.LogError(StringTable.GetString2(28629) + state, LoggerCategory.STORE);
                    }

                } else {
                    Logger.LogError(StringTable.GetString2(28765), LoggerCategory.NO_CATEGORY);
                }
            }

        }
        
        #endregion

        #region Store Manager Core Logic
        /// <summary>
        /// Call this function whenever you're ready to buy an item
        /// </summary>
        /// <param name="item"></param>
        public void BuyItem(StoreItem item)
        {
            // Starts the confirmation flow only when nothing is busy; otherwise the request is
            // just logged.
            if (!IsStorePaymentRunning)
                StorePurchaseFlow.Purchase(item, OnPurchaseConfirmed, ActionHolder.Value);
            else
                Logger.Log(StringTable.GetString2(28122), LoggerCategory.STORE);
        }

        /// <summary>
        /// Called by the purchase flow with the confirmed sku; sets the processing flag before the
        /// integration starts, and OnCancelled, OnClosed or ShowError clear it.
        /// </summary>
        private void OnPurchaseConfirmed(string a_SKU)
        {
            SetProgressOngoangStatus(true);
            _integration.PurchaseProduct(a_SKU);
        }

        /// <summary>
        /// Asks the platform store for the purchases it still holds; they come back as purchases.
        /// </summary>
        public void RestoreProducts()
        {
            _integration.RestorePurchases();
        }

        public void Open()
        {
            // Sets the processing flag before calling Finish so listeners see the store busy
            // during it.
            SetProgressOngoangStatus(true);

            _integration.Finish();
        }

        /// <summary>
        /// A transaction id already stored is ignored, so a repeated delivery keeps the first
        /// receipt and status.
        /// </summary>
        public void AddPurchase(string productId, string receipt, string transactionId, string extraData)
        {
            lock (_purchases)
            {
                if (!_purchases.ContainsKey(transactionId))
                {
                    _purchases.Add(transactionId, new StorePurchase(productId, transactionId, receipt, extraData));
                }
            }
        }

        public void RegisterPurchase(string productId, string receipt, string transactionId, string extraData)
        {
            Logger.Log(StringTable.GetString2(29369) + transactionId, LoggerCategory.STORE);
            AddPurchase(productId, receipt, transactionId, extraData);

            // Before items are loaded the purchase is only stored; SetSyncState(true) later sends
            // it.
            if (_areItemsLoaded)
            {
                ProcessPendingPurchases();
            }
        }

        /// <summary>
        /// sends all pending purchases to the server for validation
        /// </summary>
        public void ProcessPendingPurchases()
        {
            // Listeners are told the busy state before validation starts, outside the lock.
            NotifyReadyChanged();
            
            lock (_purchases)
            {
                if (_areItemsLoaded)
                {
                    Logger.Log(StringTable.GetString2(29101) + _purchases.Count + StringTable.GetString2(29168), LoggerCategory.STORE);
                    
					StorePurchase purchase;
                    // Sends only NEW purchases; SENT, VALIDATED and FAILED ones are skipped on
                    // every pass.
                    var enumerator = _purchases.Values.GetEnumerator();
                    while(enumerator.MoveNext())
                    {
                        purchase = enumerator.Current;
                        if (purchase.Status == StorePurchaseStatus.NEW)
                        {
                            SendItemValidation(purchase);
                        }
                    }
                }
                else
                {
                    Logger.Log(StringTable.GetString2(29197), LoggerCategory.STORE);
                }
            }
        }

        /// <summary>
        /// Drops a purchase by transaction id, notifies listeners, and once the dictionary is empty
        /// refreshes the store; with two stored, removing one leaves a count of one and no refresh.
        /// </summary>
        public void RemovePurchase(string key)
        {
            lock (_purchases)
            {
                if (_purchases.ContainsKey(key))
                {
                    _purchases.Remove(key);
                }
                else
                {
                    Logger.LogError(StringTable.GetString2(29503), LoggerCategory.NO_CATEGORY);
                }
            }

            NotifyReadyChanged();

            if (_purchases.Count == 0)
            {
                RefreshStore();
            }
        }

        /// <summary>
        /// True as soon as any stored purchase has FAILED status.
        /// </summary>
        private bool DoesStorePurchaseFailedExist()
        {
            foreach (StorePurchase purchase in _purchases.Values)
            {
                if (purchase.Status == StorePurchaseStatus.FAILED)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Sets the processing flag and pushes the resulting busy state to listeners.
        /// </summary>
        private void SetProgressOngoangStatus(bool _Status)
        {
            _payoutProcessing = _Status;
            NotifyReadyChanged();
        }

        private void NotifyReadyChanged()
        {
            if (ReadyChanged != null)
            {
                ReadyChanged(IsStorePaymentRunning);
            }
        }

        private void ParseFromEGS(JObject response)
        {
            string conversionRate;
            
            // The sync version is read on every response; the conversion rate and item list are
            // applied only when present.
            _syncVersion = (int)response[StringTable.GetString2(6779)];

            conversionRate = response.Value<string>(StringTable.GetString2(28272));
            if (conversionRate != null)
                priceConversionRateString = conversionRate;

            // The dictionary is replaced only when the response carries an item array; otherwise
            // the old items stay, and a repeated sku keeps its last entry.
            if (response.Value<JArray>(StringTable.GetString2(28299)) != null) {
                List<StoreItemData> data = response.Value<JArray>(StringTable.GetString2(28299)).ToObject<List<StoreItemData>>();
                _itemsDict.Clear();
				StoreItemData cData;
				var enumerator = data.GetEnumerator();
                while(enumerator.MoveNext())
                {
					cData = enumerator.Current;
					_itemsDict[cData.sku] = new StoreItem(cData);
                }
            }
            
            // With billing, every sku is handed to the integration for platform product details;
            // its answer arrives later through UpdateItem and SetSyncState.
            if (_hasBillingAccount)
            {
                _integration.RequestProducts(GetAllSKUKeysFromFetchedItems());
            }
            else
            {
                ShowPopup(StringTable.GetString2(27969), true);
            }
        }

        /// <summary>
        /// Collects the skus in dictionary enumeration order.
        /// </summary>
        private string[] GetAllSKUKeysFromFetchedItems() {
            
            List<string> result = new List<string>();
            foreach (StoreItem item in _itemsDict.Values) {
                result.Add(item.sku);
            }
            
            return result.ToArray();
        }

        /// <summary>
        /// Clears the processing flag without notifying ReadyChanged listeners.
        /// </summary>
        public void ClearRestorePending()
        {
            _payoutProcessing = false;
        }

        public void OnCancelled(string message)
        {
            SetProgressOngoangStatus(false);
        }

        public void ShowError(string message)
        {
            SetProgressOngoangStatus(false);
            ShowPopup(message, true);
        }

        public void OnClosed()
        {
            SetProgressOngoangStatus(false);
        }

        /// <summary>
        /// A synced report marks items loaded, pushes the list and sends pending purchases; an
        /// unsynced one shows the message and leaves items unloaded.
        /// </summary>
        public void SetSyncState(bool synced, string message)
        {
            Logger.Log(StringTable.GetString2(29430) + synced + StringTable.GetString2(7165) + message, LoggerCategory.STORE);

            _areItemsLoaded = synced;

            if (synced)
            {
                if (ItemsChanged != null)
                {
                    ItemsChanged(GetAvailableItems());
                }

                ProcessPendingPurchases();
            }
            else
            {
                ShowPopup(message, true);
            }
        }

        /// <summary>
        /// Copies the platform's price values onto the item with this sku; an unknown sku is logged
        /// by FindItem and nothing changes.
        /// </summary>
        public void UpdateItem(string sku, string formattedValue, double value, string description, string currency)
        {
            StoreItem item = FindItem(sku);
            if (item != null)
            {
                item.priceFormatted = formattedValue;
                item.priceCurrency = description;
                item.priceDouble = value;
                item.priceSymbol = currency;
            }
        }
        
        #endregion
        
        #region GET & SET

        /// <summary>
        /// Read by RefreshStore and the response parser to decide between requesting items and
        /// showing a popup.
        /// </summary>
        public void SetAvailable(bool available)
        {
            _hasBillingAccount = available;
        }

        #endregion
        
        #region Messages Helper Methods

        public void ShowPopup(string a_Message, bool a_Show = true)
        {
            // Each message is logged as an error, then shown in a generic popup with an OK button.
            Logger.LogError(StringTable.GetString2(29681) + a_Message, LoggerCategory.STORE);

            PopUpUtil.ShowPopUp( StringTable.GetString2(29722),
                                 a_Message,
                                 null,
                                 string.Empty,
                                 DIALOG_TYPE.GENERIC_POPUP_DIALOG,
                                 PopUpUtil.ButtonType.Ok,
                                 true,
                                 true,
                                 null,
                                 0);
        }

        #endregion
    }
}
