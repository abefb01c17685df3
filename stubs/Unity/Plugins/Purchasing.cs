// Stand-in for Unity IAP (a billing service): it initializes with the products it is given, all
// unpaid: no receipt, a purchase fails, a restore finds nothing. Only a test's own call
// (UnityPurchasing.MarkOwnedForTest) makes the store answer paid. The Obfuscator declines: no
// decoder is written.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition { id = id, type = type }); return this; }
    }

    public class ProductDefinition { public string id; public ProductType type; }
    public class ProductMetadata { public string localizedPriceString; public decimal localizedPrice; public string isoCurrencyCode; }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>
        /// Always true in this stub; in Unity IAP it reflects whether the store offers the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return receipt != null; } }
        public string receipt { get; internal set; }
        /// <summary>
        /// Never set here, so it stays null even on a paid product; Unity IAP gives each purchase
        /// the store's transaction ID.
        /// </summary>
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product[] all { get { return list.ToArray(); } }
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs { public Product purchasedProduct { get; internal set; } }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public static class UnityPurchasing
    {
        private static readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>Tests only: the store answers paid for this product from now on.</summary>
        public static void MarkOwnedForTest(string productId) { owned.Add(productId); }
        /// <summary>Tests only: every product unpaid again.</summary>
        public static void ClearOwnedForTest() { owned.Clear(); }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach (var d in builder.products)
                store.products.list.Add(new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = "$4.99", localizedPrice = 4.99m, isoCurrencyCode = "USD" }, receipt = Receipt(d.id) });
            Player.AddUpdater(() => { listener.OnInitialized(store, store); return false; });
        }

        /// <summary>
        /// Receipts here carry only Store and ProductId; Unity IAP's receipts hold Store,
        /// TransactionID and Payload.
        /// </summary>
        private static string Receipt(string id) { return owned.Contains(id) ? "{\"Store\":\"stand-in\",\"ProductId\":\"" + id + "\"}" : null; }

        private sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public Store(IStoreListener listener) { this.listener = listener; }
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }
            public void InitiatePurchase(Product product)
            {
                Player.AddUpdater(() =>
                {
                    if (product == null) return false;
                    product.receipt = Receipt(product.definition.id);
                    if (product.hasReceipt) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return false;
                });
            }
            public void RestoreTransactions(Action<bool> callback)
            {
                Player.AddUpdater(() =>
                {
                    foreach (var p in products.list.Where(p => owned.Contains(p.definition.id)))
                    {
                        p.receipt = Receipt(p.definition.id);
                        listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
                    }
                    callback?.Invoke(true);
                    return false;
                });
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        /// <summary>Declines: the stand-in writes no decoder.</summary>
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            // Unity IAP returns the decoded bytes; this stub throws on every call, whatever the
            // arguments.
            throw new NotSupportedException("The store stand-in does not decode receipt-validation data.");
        }
    }
}
