using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// In-app store: one non-consumable product per store skin plus the no-ads product. Raises
/// OnFinishedInitializing once the store answered, so ads know whether no-ads is owned.
/// </summary>
public class JHPurchase : MonoBehaviour, IStoreListener
{
    public UnityEvent OnFinishedInitializing = new UnityEvent();

    [SerializeField] private List<JHSkinManager.SKIN> store_skins = new List<JHSkinManager.SKIN>();

    private const string NO_ADS_ID = "no_ads";
    private IStoreController store_controller;

    private void Awake()
    {
        Singleton.Instance.PurchaseManager = this;
    }

    private void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (JHSkinManager.SKIN s in store_skins)
        {
            builder.AddProduct(GetSkinId(s), ProductType.NonConsumable);
        }
        builder.AddProduct(NO_ADS_ID, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private string GetSkinId(JHSkinManager.SKIN _skin)
    {
        return "skin_" + _skin.ToString().ToLower();
    }

    private JHSampleButton[] GetSampleButtons()
    {
        // Inactive ones too: the store tabs may be hidden.
        return Singleton.Instance.CanvasManager.GetComponentsInChildren<JHSampleButton>(true);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        store_controller = controller;

        foreach (JHSampleButton sb in GetSampleButtons())
        {
            if (!store_skins.Contains(sb.skin_asset.skin))
                continue;

            Product p = controller.products.WithID(GetSkinId(sb.skin_asset.skin));
            sb.SetItemPrice(p.metadata.localizedPriceString);
            if (p.hasReceipt)
                sb.SetAsBought();
        }

        if (controller.products.WithID(NO_ADS_ID).hasReceipt)
            Singleton.Instance.AdManager.SetNoAds();

        OnFinishedInitializing.Invoke();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialize failed: " + error);
        OnFinishedInitializing.Invoke();
    }

    public void BuyNonConsumableSkin(JHSkinManager.SKIN _skin)
    {
        store_controller.InitiatePurchase(GetSkinId(_skin));
    }

    public void BuyNoAds()
    {
        store_controller.InitiatePurchase(NO_ADS_ID);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string id = e.purchasedProduct.definition.id;

        if (id == NO_ADS_ID)
        {
            Singleton.Instance.AdManager.SetNoAds();
            return PurchaseProcessingResult.Complete;
        }

        foreach (JHSampleButton sb in GetSampleButtons())
        {
            if (GetSkinId(sb.skin_asset.skin) == id)
                sb.SetAsBought();
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + (product == null ? "unknown product" : product.definition.id) + " " + reason);
    }
}
