// Stand-in for Unity IAP's store: it answers unpaid, so only products a test has put in UnityPurchasing.Bought go through.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        UserCancelled
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        internal List<Product> All = new List<Product>();

        public Product WithID(string Id)
        {
            return All.Find(Item => Item.definition.id == Id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product Item);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(System.Action<bool> Callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController Controller, IExtensionProvider Extensions);
        void OnInitializeFailed(InitializationFailureReason Error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs Args);
        void OnPurchaseFailed(Product Item, PurchaseFailureReason Reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule Module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string Id, ProductType Type)
        {
            // The type is dropped, so consumables and non-consumables act alike here, unlike Unity
            // IAP.
            Products.Add(new ProductDefinition { id = Id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static HashSet<string> Bought = new HashSet<string>();

        public static void Initialize(IStoreListener Listener, ConfigurationBuilder Builder)
        {
            Store NewStore = new Store { Listener = Listener };
            foreach (ProductDefinition Definition in Builder.Products)
            {
                NewStore.products.All.Add(new Product { definition = Definition, availableToPurchase = true });
            }
            // The listener hears at once, before Initialize returns, whereas in Unity IAP this
            // comes later and can fail.
            Listener.OnInitialized(NewStore, NewStore);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public IStoreListener Listener;

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product Item)
        {
            if (UnityPurchasing.Bought.Contains(Item.definition.id))
            {
                Debug.Log("store: " + Item.definition.id + " bought");
                // The returned result is ignored here, whereas in Unity IAP a Pending result keeps
                // the purchase open until it is confirmed.
                Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = Item });
            }
            else
            {
                Debug.Log("store: " + Item.definition.id + " not paid, cancelled");
                Listener.OnPurchaseFailed(Item, PurchaseFailureReason.UserCancelled);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(System.Action<bool> Callback)
        {
            // Consumables are restored too, whereas Apple's restore covers only non-consumables
            // and subscriptions.
            List<Product> Found = products.All.FindAll(Item => UnityPurchasing.Bought.Contains(Item.definition.id));
            Debug.Log("store: restore found " + (Found.Count == 0 ? "nothing" : string.Join(", ", Found.ConvertAll(Item => Item.definition.id))));
            foreach (Product Item in Found)
            {
                Listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = Item });
            }
            Callback(true);
        }
    }
}
