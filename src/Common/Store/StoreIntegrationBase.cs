using System.Collections.Generic;
using Common.ObjectManager;

namespace Common.Store
{
    /// <summary>
    /// The part every platform store shares: it keeps the products the manager asked for, hands
    /// the platform's prices and purchases to the manager and finishes a purchase once the game
    /// server has judged it. A platform store fills in the steps (OnInitialize, OnPurchase...).
    /// </summary>
    public abstract class StoreIntegrationBase : StoreIntegration
    {
        public StoreManager Manager;

        /// <summary>The products asked for, by sku.</summary>
        protected Dictionary<string, StoreItem> Items = new Dictionary<string, StoreItem>();

        /// <summary>The receipts of the purchases the platform reported, by transaction id.</summary>
        private readonly Dictionary<string, string> receipts = new Dictionary<string, string>();

        private string currentTransaction;

        protected abstract void OnInitialize();

        protected abstract void OnTerminate();

        protected abstract void OnRequestProducts();

        protected abstract void OnPurchase(StoreItem item);

        protected abstract void OnConsume(bool success, string productId, string receipt);

        protected virtual void OnReset()
        {
        }

        public abstract void RestorePurchases();

        /// <summary>The player the purchases are made for.</summary>
        protected string DeveloperPayload
        {
            get { return ObjectManagerHub.Instance.Player == null ? string.Empty : ObjectManagerHub.Instance.Player.GetId(); }
        }

        public void Initialize()
        {
            OnInitialize();
            Manager.SetAvailable(true);
        }

        public void RequestProducts(string[] skus)
        {
            Items.Clear();
            foreach (string sku in skus)
            {
                StoreItem item = Manager.FindItem(sku);
                if (item != null)
                {
                    Items[sku] = item;
                }
            }
            OnRequestProducts();
        }

        public void PurchaseProduct(string sku)
        {
            StoreItem item;
            if (Items.TryGetValue(sku, out item))
            {
                OnPurchase(item);
            }
            else
            {
                Manager.ShowError(sku);
            }
        }

        /// <summary>
        /// The game server judged the purchase: the platform consumes it, and the purchase is
        /// finished.
        /// </summary>
        public void OnPurchaseResult(bool success, string transactionId, string productId)
        {
            currentTransaction = transactionId;
            string receipt;
            receipts.TryGetValue(transactionId, out receipt);
            OnConsume(success, productId, receipt);
        }

        public void Finish()
        {
            OnTerminate();
        }

        protected bool CanQueryProducts()
        {
            return Items.Count > 0;
        }

        protected string[] GetProductIds()
        {
            return new List<string>(Items.Keys).ToArray();
        }

        protected void RegisterProductInfo(string productId, string formattedPrice, double price, string currencyCode, string title)
        {
            Manager.UpdateItem(productId, formattedPrice, price, currencyCode, title);
        }

        protected void CompleteProductRequest(bool success, string message)
        {
            Manager.SetSyncState(success, message);
        }

        /// <summary>
        /// The platform reports a purchase; the game server checks its receipt.
        /// </summary>
        protected void HandlePurchase(string productId, string receipt, string transactionId, string signature)
        {
            receipts[transactionId] = receipt;
            currentTransaction = transactionId;
            Manager.OnClosed();
            Manager.RegisterPurchase(productId, receipt, transactionId, signature);
        }

        protected void FinishTransaction()
        {
            receipts.Remove(currentTransaction);
            Manager.RemovePurchase(currentTransaction);
            Manager.OnClosed();
        }

        protected void CancelPurchase()
        {
            Manager.OnCancelled(currentTransaction);
        }
    }
}
