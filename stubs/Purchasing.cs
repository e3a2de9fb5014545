// Stand-in for Unity IAP (UnityEngine.Purchasing), which can't be had here. Its store knows the configured products
// and answers unpaid: every purchase ends in OnPurchaseFailed and a restore finds nothing. No call of the game
// completes a purchase; only a test's own call does, by calling the listener's ProcessPurchase as a store would.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public void AddProduct(string id, ProductType type) => products.all.Add(
            new Product { definition = new ProductDefinition { id = id, storeSpecificId = id }, availableToPurchase = true });
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new UnpaidStore(listener, builder.products);
            // The listener hears OnInitialized at once, inside Initialize; in Unity IAP it arrives
            // later, once the store answers.
            listener.OnInitialized(store, store);
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    // The store behind the stand-in: it never takes a payment.
    public class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        public UnpaidStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);

        /// <summary>
        /// Any T is answered with this store itself, so asking for an extension it does not
        /// implement throws InvalidCastException, where Unity IAP returns that extension.
        /// </summary>
        public T GetExtension<T>() => (T)(object)this;

        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }
}
