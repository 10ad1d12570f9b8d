/*
 * Registers the product list with Unity IAP as non-consumables, keeps the controller and
 * extensions handed back on initialization, and passes each processed purchase to
 * Shop.OnBuyProduct. Buying and restoring use those stored objects, so they need OnInitialized to
 * have run first; before that both are null.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace IAP
{
    public class InAppManager : MonoBehaviour, IStoreListener
    {
        public static InAppManager Instance;

        string[] Products = { "com.example.footballhop.noads" };

        IStoreController Controller;
        IExtensionProvider Extensions;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            ConfigurationBuilder Builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            for (int i = 0; i < Products.Length; i++)
                Builder.AddProduct(Products[i], ProductType.NonConsumable);

            UnityPurchasing.Initialize(this, Builder);
        }

        public void BuyNonConsumable(int Index)
        {
            // Index selects from Products; with one entry only 0 is in range.
            Controller.InitiatePurchase(Controller.products.WithID(Products[Index]));
        }

        public void RestorePurchases()
        {
            Extensions.GetExtension<IAppleExtensions>().RestoreTransactions(Result => Debug.Log("Restore purchases: " + Result));
        }

        public void OnInitialized(IStoreController Controller, IExtensionProvider Extensions)
        {
            this.Controller = Controller;
            this.Extensions = Extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason Reason)
        {
            Debug.Log("Store initialization failed: " + Reason);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs Args)
        {
            Shop.Instance.OnBuyProduct(Args);
            // Returning Complete tells Unity IAP the purchase is finished, so it is not delivered
            // again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product FailedProduct, PurchaseFailureReason Reason)
        {
            Debug.Log("Purchase failed: " + FailedProduct.definition.id + " " + Reason);
        }
    }
}
