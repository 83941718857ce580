using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener that maps the Products enum to store SKUs and raises static events on
/// purchase results. One instance is kept across scene loads.
/// </summary>
public class BillingManager : MonoBehaviour, IStoreListener {
    public enum Products {
        Empty,
        SKU_ADMOB,
    };
    /// <summary>
    /// The bool argument is true only when the product's type is Consumable, so listeners can tell
    /// repeatable purchases from one-off unlocks.
    /// </summary>
    public static System.Action<Products, bool> OnPurchaseSucceded;
    public static System.Action<Products, bool> OnPurchaseCancelled;
    public static System.Action OnPurchaseFailure;
    /// <summary>
    /// Single source of the SKU list. InitializePurchasing registers every entry with the store,
    /// and GetProduct maps store ids back through it, so a product missing here is never offered or
    /// recognised.
    /// </summary>
    private static Dictionary<Products, ProductProperties> Products_SKU = new Dictionary<Products, ProductProperties> {
        { Products.SKU_ADMOB, new ProductProperties("admob", ProductType.NonConsumable) }
    };
    public struct ProductProperties {
        public string sku;
        public ProductType type;
        public ProductProperties(string sku, ProductType type) {
            this.sku = sku;
            this.type = type;
        }
        public override string ToString() {
            return sku + " [" + type + "]";
        }
    }
    private static string PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    bool debug_mode = false;
    /// <summary>
    /// True only after OnInitialized has stored both the controller and the extension provider.
    /// Both are static, so this state is shared by every component instance.
    /// </summary>
    public bool IsInitialized {
        get { return m_StoreController != null && m_StoreExtensionProvider != null; }
    }
    /// <summary>
    /// Linear scan by exact, case-sensitive SKU match. An unknown id yields Products.Empty, which
    /// the switch statements below ignore.
    /// </summary>
    Products GetProduct(string sku_alias) {
        foreach (KeyValuePair<Products, ProductProperties> kvp in Products_SKU) {
            ProductProperties prop = kvp.Value;
            if (prop.sku.Equals(sku_alias))
                return kvp.Key;
        }
        return Products.Empty;
    }
    /// <summary>
    /// Order follows dictionary enumeration. It only feeds product registration, where order does
    /// not matter.
    /// </summary>
    ProductProperties[] GetProductIdentifiers() {
        ProductProperties[] ids = new ProductProperties[Products_SKU.Count];
        int item_counter = 0;
        foreach (KeyValuePair<Products, ProductProperties> kvp in Products_SKU) {
            ids[item_counter++] = kvp.Value;
        }
        return ids;
    }
    bool _isInitialized;

    /// <summary>
    /// Errors are always logged; ordinary messages only when debug_mode is on.
    /// </summary>
    void DebugLog(string s, bool error = false) {
        if (debug_mode || error) {
            if (error) {
                Debug.LogError("BillingManager: " + s);
            } else {
                Debug.Log("BillingManager: " + s);
            }
        }
    }

    private static BillingManager instance;

    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Lazily finds an existing component in the scene, or creates a GameObject to host one, and
    /// marks it to survive scene loads.
    /// </summary>
    public static BillingManager Instance {
        get {
            if (instance == null) {
                BillingManager _instance = FindObjectOfType<BillingManager>();

                if (_instance == null) {
                    GameObject appVolumeNetworkGO = new GameObject("BillingManager");
                    _instance = appVolumeNetworkGO.AddComponent<BillingManager>();
                } 
                SetInstance(_instance);
            }
            return instance;
        }
    }
    static void SetInstance(BillingManager manager) {
        instance = manager;
        DontDestroyOnLoad(instance.gameObject);
    }
    void Awake() {
        SetInstance(this);

        if (instance == this) {
            return;
        }
        DebugLog("BillingManager: not allowed multiple instances", true);
    }
    void OnEnable() {
    }
    void OnDisable() {
    }

    /// <summary>
    /// debug_mode is read here, so non-error messages logged before Init are dropped.
    /// </summary>
    public void Init() {
        debug_mode = FenveFen.ProjectSettingsManager.settings.billing_manager_debug;
        InitializePurchasing();
    }

    /// <summary>
    /// Buying is asynchronous, and the result arrives through ProcessPurchase or OnPurchaseFailed.
    /// When not initialized, this call only starts initialization, so the caller must request the
    /// purchase again later.
    /// </summary>
    public void Purchase(Products product) {
        DebugLog("Trying to purchase "+product);

        if (IsInitialized) {
            ProductProperties p;
            if (Products_SKU.TryGetValue(product, out p)) {
                BuyProductID(p.sku);
            } else {
                DebugLog("Purchase " + product + " failed - no identifier found", true);
            }
            DebugLog("Purchase " + p.ToString());
        } else {
            DebugLog(product + " purchase failed, not initialized", true);
            Init();
        }
    }
    [System.Obsolete("Use Purchase(Products product) instead.")]
    public void PurchaseSubscription(Products product) {
        Purchase(product);
    }

    /// <summary>
    /// Runs for every ProcessPurchase, including restored purchases, so it can run more than once
    /// for the same SKU.
    /// </summary>
    void PurchaseSucceded(string sku) {
        DebugLog("purchaseSuccededEvent: '" + sku + "'");

        Products product = GetProduct(sku);
        switch (product) {
            case Products.SKU_ADMOB:
                ManagerGoogle.Instance.DisableAdmob();
                break;
        }
        
        if (OnPurchaseSucceded != null) {
            OnPurchaseSucceded(product, GetProductType(product) == ProductType.Consumable);
        }
    }

    void purchaseCancelled(string sku) {
        DebugLog("purchaseCanceledEvent: '" + sku + "'");

        Products product = GetProduct(sku);
        switch (product) {
            case Products.SKU_ADMOB:
                ManagerGoogle.Instance.EnableAdmob();
                break;
        }

        if (OnPurchaseCancelled != null) {
            OnPurchaseCancelled(product, GetProductType(product) == ProductType.Consumable);
        }
    }

    void PurchaseFailed() {
        if (OnPurchaseFailure != null) {
            OnPurchaseFailure();
        }
    }

    /// <summary>
    /// An unknown SKU maps to Products.Empty and so reports NonConsumable.
    /// </summary>
    public ProductType GetProductType(string sku)
    {
        Products product = GetProduct(sku);
        return GetProductType(product);
    }

    /// <summary>
    /// Defaults to NonConsumable when the product has no entry, including Products.Empty.
    /// </summary>
    public ProductType GetProductType(Products prod) {
        ProductType type = ProductType.NonConsumable;
        ProductProperties p;
        if (Products_SKU.TryGetValue(prod, out p)) {
            type = p.type;
        }
        return type;
    }


    // Unity IAP

    void InitializePurchasing()
    {
        // The controller is only set in OnInitialized. A second call made while the first
        // initialization is still pending therefore passes this check.
        if (IsInitialized) {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        ProductProperties[] ids = GetProductIdentifiers();
        DebugLog("Products enqued: " + Utils.ConvertToString(ids));
        for (int i = 0; i < ids.Length; i++) {
            string id = ids[i].sku;
            UnityEngine.Purchasing.ProductType type = ids[i].type;
            DebugLog("Adding product " + id + " as " + type);
            builder.AddProduct(id, type);
        }

        // Completes asynchronously through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized)
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                DebugLog(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                DebugLog("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase", true);
            }
        }
        else
        {
            DebugLog("BuyProductID FAIL. Not initialized.", true);
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestoreProducts()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized)
        {
            DebugLog("RestorePurchases FAIL. Not initialized.", true);
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            DebugLog("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                DebugLog("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            DebugLog("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform, true);
        }
    }


    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        DebugLog("OnInitialized: PASS");
        
        // Both must be set before IsInitialized reports true.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Nothing is retried here. The next Purchase made while uninitialized starts
        // initialization again.
        DebugLog("OnInitializeFailed InitializationFailureReason:" + error, true);
    }


    /// <summary>
    /// Rewards are granted synchronously before Complete is returned, so the store does not deliver
    /// this transaction again at the next launch.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        PurchaseSucceded(args.purchasedProduct.definition.id);
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user.

        DebugLog(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason), true);
        // Listeners learn only that an attempt failed, with no product or reason.
        PurchaseFailed();
    }
}
