/*
 * Starts a store purchase through a flow chosen for the current user. Purchase asks
 * CreateForCurrentRegion for a subclass and, if none applies, passes the sku straight to the
 * cancel callback. Otherwise it stores the callbacks and item and hands control to the subclass's
 * StartPurchase, which reports back through the protected notify helpers.
 */
using System;
using Common.Util;

namespace Common.Store
{
    public abstract class StorePurchaseFlow
    {
        Action<string> PurchaseCancelHandler;
        Action PurchaseCompleteHandler;
        protected StoreItem item;

        public void Initialize(Action<string> cancelCallback, Action completeCallback, StoreItem currentItem)
        {
            PurchaseCancelHandler = cancelCallback;
            PurchaseCompleteHandler = completeCallback;
            item = currentItem;
        }

        protected void NotifySuccess()
        {
            if (PurchaseCancelHandler != null)
            {
                PurchaseCancelHandler(item.sku);
            }
        }

        protected void NotifyDone()
        {
            if (PurchaseCompleteHandler != null)
            {
                PurchaseCompleteHandler();
            }
        }

        public static void Purchase(StoreItem storeItem, Action<string> cancel, Action complete)
        {
            var receiptProgram = CreateForCurrentRegion();
            if (receiptProgram == null)
            {
                cancel(storeItem.sku);
                return;
            }

            // Initialize must come first, because subclasses read item and the handlers once
            // StartPurchase runs.
            receiptProgram.Initialize(cancel, complete, storeItem);
            receiptProgram.StartPurchase();
        }

        /// <summary>
        /// The checks run in order, so a default user gets the age verification flow even when the
        /// contract confirmation would also apply; null means no extra flow is needed.
        /// </summary>
        public static StorePurchaseFlow CreateForCurrentRegion()
        {
            if (ToyUtil.IsDefaultUser())
            {
                return new AgeVerificationJP();
            }
            else if (ContractConfirmDE.ShouldShow())
            {
                return new ContractConfirmDE();
            }
            return null;
        }

        public abstract void StartPurchase();
    }
}
