/*
 * Sells one subscription product through Unity IAP. Start builds a purchasing configuration
 * holding only that product and initializes purchasing with this object as the listener; the store
 * then calls OnInitialized or OnInitializeFailed. isSubs is first set from the product's receipt
 * when initialization succeeds, and ProcessPurchase turns it on after a purchase. The static
 * actions let other scripts react to these events. BuyPackage, RestorePurchases and GetTextPrice
 * do nothing, or give an empty price, until OnInitialized has stored the controller and
 * extensions.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// The store subscription: initializes the store, tells whether the user is subscribed, shows the
/// offer panel, buys and restores.
/// </summary>
public class IapManager : Singleton<IapManager>, IStoreListener
{
    [SerializeField] private Transform spawnHolder;
    [SerializeField] private GameObject iapInfoPanelPrefab;

    internal bool isSubs;

    /// <summary>
    /// Static, so subscribers attach without an instance; each is invoked with ?. so having no
    /// subscriber is fine.
    /// </summary>
    public static UnityAction iapInitializeDone;
    public static UnityAction iapInitializeFail;
    public static UnityAction iapDone;

    private IStoreController storeController;
    private IExtensionProvider storeExtensions;
    private GameObject infoPanel;

    /// <summary>
    /// iOS and Mac sell the Apple product, every other platform the Android one.
    /// </summary>
    private string ProductId
    {
        get
        {
            if (DeviceIdHelper.DevicePlatform == DevicePlatforms.IOS || DeviceIdHelper.DevicePlatform == DevicePlatforms.Mac)
                return CaltarelConstants.iapIosName;
            return CaltarelConstants.iapAndroidName;
        }
    }

    private void Start()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // ProductId is read again here and in every later lookup, so the same platform-specific id
        // is used throughout.
        builder.AddProduct(ProductId, ProductType.Subscription);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
        // A receipt for the product means the subscription is already paid.
        var product = controller.products.WithID(ProductId);
        isSubs = product != null && product.hasReceipt;
        Debug.Log("<color=green>IAP Initialized, Subs: " + isSubs + "</color>");
        iapInitializeDone?.Invoke();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("<color=red>IAP Initialize Failed: " + error + "</color>");
        iapInitializeFail?.Invoke();
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
    {
        // A purchase of any other product id also returns Complete but leaves isSubs and iapDone
        // untouched.
        if (purchaseEvent.purchasedProduct.definition.id == ProductId)
        {
            isSubs = true;
            iapDone?.Invoke();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("<color=red>Purchase Failed: " + failureReason + "</color>");
    }

    public void IapInfo()
    {
        // Only one panel exists at a time; Unity compares a destroyed object equal to null, so
        // once DestroyInfoPanel's Destroy has taken effect a new panel is made.
        if (infoPanel == null) infoPanel = Instantiate(iapInfoPanelPrefab, spawnHolder);
    }

    public void DestroyInfoPanel()
    {
        Destroy(infoPanel);
    }

    public void BuyPackage()
    {
        if (storeController != null) storeController.InitiatePurchase(ProductId);
    }

    public void RestorePurchases()
    {
        // The callback only logs the result; isSubs changes only if the store then delivers the
        // purchase through ProcessPurchase.
        if (storeExtensions != null)
            storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("<color=yellow>Restore: " + result + "</color>"));
    }

    public string GetTextPrice()
    {
        // Before initialization, or when the store has no such product, the price text is an empty
        // string.
        var product = storeController == null ? null : storeController.products.WithID(ProductId);
        return product == null ? "" : product.metadata.localizedPriceString;
    }
}
