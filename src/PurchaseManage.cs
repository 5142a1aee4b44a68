/*
 * Sets up in-app purchases with Unity IAP and reports the results to the rest of the game through
 * the event dispatcher. Initialize builds a product list from the priced weapons, the map product
 * and the no-ads product, then starts UnityPurchasing. OnInitialized stores the store controller,
 * and BuyProduct needs that controller. BuyProduct allows only one purchase at a time. The flag it
 * sets is cleared by ProcessPurchase on success or by OnPurchaseFailed on failure, and each of
 * these sends an event carrying the product id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System.Linq;
using UnityEngine.Purchasing.Security;
using System;
using UnityEngine.Analytics;

#pragma warning disable 0618
public class PurchaseManage : MonoBehaviour, IStoreListener
{
    public static PurchaseManage instance;
    private const string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
    private ConfigurationBuilder _purchaseBuild;
    private IStoreController _iStoreController;
    /// <summary>
    /// Set by BuyProduct and cleared only by the two purchase callbacks; while it is set, further
    /// purchases are refused.
    /// </summary>
    bool _purchaseInProgress = false;
    public Action<string> OnPurchaseItemSuccess;
    public Action<string> OnPurchaseItemFailed;
    /// <summary>
    /// Product type set in the inspector and applied to every product in the list.
    /// </summary>
    [SerializeField]
    ProductType _productType;

    bool _isIniting = false;
    bool _isInited = false;
    string _noAds = "no_ads";
    public string NoAdsProductId
    {
        get
        {
            return _noAds;
        }
    }
    private void Awake()
    {
        Debug.Log("PurchaseManage");
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        // The guard covers only building the configuration; UnityPurchasing.Initialize below runs
        // on every call.
        if (!_isIniting)
        {
            _isIniting = true;
            var builder = StandardPurchasingModule.Instance();
            builder.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
            _purchaseBuild = ConfigurationBuilder.Instance(builder);
            var lists = WeaponManager.Instance.weapons;
            foreach (var obj in lists)
            {
                // Only weapons with a price above zero and a product id are added, and each uses
                // its own id as its Google Play id.
                if (obj.uPrice > 0 && obj.productId != string.Empty)
                {
                    _purchaseBuild.AddProduct(obj.productId, _productType, new IDs { { obj.productId, GooglePlay.Name } });
                }
            }
            _purchaseBuild.AddProduct(GameConst.GetInstance().mapProdutId, _productType, new IDs { { GameConst.GetInstance().mapProdutId, GooglePlay.Name } });
            // The no-ads product gets no store-specific id, so its plain id is used.
            _purchaseBuild.AddProduct(NoAdsProductId, _productType);
        }
        Debug.Log(" Initialize " + _purchaseBuild.products.Count);
        UnityPurchasing.Initialize(this, _purchaseBuild);

    }
    public void BuyProduct(string productID)
    {
        if (!_isInited && productID == null)
        {
            Debug.Log("productID Is Null");
            return;
        }

        if (_purchaseInProgress == true)
        {
            Debug.Log("Please wait, purchase in progress");
            return;
        }

        // The controller stays null until OnInitialized stores it.
        if (_iStoreController == null)
        {
            Debug.LogError("Purchasing is not initialized");
            return;
        }

        // The id must match a product in the list that was built in Initialize.
        if (_iStoreController.products.WithID(productID) == null)
        {
            Debug.LogError("No product has id " + productID);
            return;
        }
        Debug.LogError("_purchaseInProgress " + productID);
        // The flag is set before the purchase starts, so a second call is refused until a store
        // callback clears it.
        _purchaseInProgress = true;
        _iStoreController.InitiatePurchase(_iStoreController.products.WithID(productID));
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Marks setup as finished and allows Initialize to build the configuration again on a
        // later call.
        _isInited = true;
        _isIniting = false;
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        _iStoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.LogError("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.LogError("No products available for purchase!");
                break;
        }
    }
    public void OnPurchaseFailed(Product productid, PurchaseFailureReason p)
    {
        Debug.LogError(productid + "     " + p);
        _purchaseInProgress = false;
        // Listeners get the id of the product that failed.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_GooglePlay_PurchaseFailed", productid.definition.id);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.LogError("PurchaseProcessingResult      " + e.purchasedProduct.definition.id);
        _purchaseInProgress = false;  //ProcessPurchase
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_GooglePlay_PurchaseSuccess", e.purchasedProduct.definition.id);
        // Records in the save data that the player has spent money.
        ArchiveData.GetInstance().SetIsCostMoney(1);
        // Returning Complete tells Unity IAP that the purchase has been handled and does not need
        // to be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    IEnumerator DelayTimeCallBack(float time, Action CallBack)
    {
        yield return new WaitForSeconds(time);
        CallBack();
    }

}
