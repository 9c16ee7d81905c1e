/*
 * Sets up Unity IAP with six consumable gold packs, receives the store's callbacks and credits
 * gold when a known pack is bought. Init fills the pack table, registers every id with a
 * configuration builder and starts Unity IAP, which later calls OnInitialized to keep the
 * controller and extension provider. Until that callback has run, buy and restore requests only
 * log a failure. BuyItem picks a pack by index and starts an asynchronous purchase, and the store
 * answers through ProcessPurchase or OnPurchaseFailed, both of which report the outcome through
 * the static ActionPurchased event.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
//-------------------------------------------------------
public class Purchaser : Singleton<Purchaser>, IStoreListener
{
    //-------------------------------------------------------
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;
	/// <summary>
	/// Fixed at six packs, and the array index is the index callers pass to BuyItem.
	/// </summary>
	private PurchaseItem[] m_Items = new PurchaseItem[6];
	//-------------------------------------------------------
	public Purchaser() {}
    //-------------------------------------------------------
    private void Start() {}
    private void Update() {}
    //-------------------------------------------------------
    public override void Init()
    {
        // The guard only holds once OnInitialized has stored both store objects, so a second Init
        // before that callback rebuilds the table and starts initialization again.
        if (IsInitialized())
            return;

		// Each entry pairs a store product id with the gold it grants, so buying index 2 credits
		// 14400 gold.
		m_Items[0] = new PurchaseItem("com.calverex.tripleworld.product001", 1200);
		m_Items[1] = new PurchaseItem("com.calverex.tripleworld.product002", 3960);
		m_Items[2] = new PurchaseItem("com.calverex.tripleworld.product003", 14400);
		m_Items[3] = new PurchaseItem("com.calverex.tripleworld.product004", 46800);
		m_Items[4] = new PurchaseItem("com.calverex.tripleworld.product005", 84000);
		m_Items[5] = new PurchaseItem("com.calverex.tripleworld.product006", 180000);

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Every pack is registered as Consumable, so it can be bought again and again.
        for (int i = 0; i < m_Items.Length; ++i)
            builder.AddProduct(m_Items[i].id, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }
    //-------------------------------------------------------
    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so either being null means the store
        // is not ready.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    //-------------------------------------------------------
    public Product[] GetProductAll()
    {
        // Before OnInitialized has run the controller is null, so this throws
        // NullReferenceException.
        return m_StoreController.products.all;
    }
    //-------------------------------------------------------
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("[TWLog] Purchaser - OnInitialized");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
    //-------------------------------------------------------
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("[TWLog] Purchaser -  OnInitializeFailed InitializationFailureReason:" + error);
    }

    //-------------------------------------------------------
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool isFind = false;
        for (int i = 0; i < m_Items.Length; i++)
        {
            // Ordinal comparison needs an exact, case-sensitive match of the purchased id.
            if (string.Equals(args.purchasedProduct.definition.id, m_Items[i].id, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("[TWLog] Purchaser - ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
				Product p = args.purchasedProduct;
				// The local price is passed as a double with a quantity of 1.
				AdbrixManager.GetInstance().LogEventInAppPurchasing(null, null, p.definition.id, (double)p.metadata.localizedPrice, 1, p.metadata.isoCurrencyCode, null);

                // Gold is credited and saved before the method returns Complete, which tells the
                // store the transaction is finished and need not be delivered again.
                UserInfoManager.GetInstance().IncreaseNumOfGold(m_Items[i].value);
                UserInfoManager.GetInstance().Save();

                ActionPurchased(true);
                isFind = true;
                break;
            }
        }

        // An unknown id still returns Complete, so the store drops the transaction and no gold is
        // granted.
        if(!isFind)
        { 
            Debug.Log(string.Format("[TWLog] Purchaser - ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            ActionPurchased(false);
        }
        
        return PurchaseProcessingResult.Complete;
    }

	/// <summary>
	/// Starting with an empty delegate lets the class raise the event with no subscribers without a
	/// null check.
	/// </summary>
	public static event Action<bool> ActionPurchased = delegate (bool a) { };
    //-------------------------------------------------------
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log(string.Format("[TWLog] Purchaser - OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", i.definition.storeSpecificId, p));
        ActionPurchased(false);
    }
    //-------------------------------------------------------
    public void BuyItem(int Index)
    {
        // Index must be 0 to 5 or the array access throws, and entries stay null until Init has
        // run.
        BuyProductID(m_Items[Index].id);
    }
    //-------------------------------------------------------
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // WithID gives null for an id the store does not know, and availableToPurchase is
            // false for products the store will not sell.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("[TWLog] Purchaser - Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("[TWLog] Purchaser - BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("[TWLog] Purchaser - BuyProductID FAIL. Not initialized.");
        }
    }
    //-------------------------------------------------------
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("[TWLog] Purchaser - RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore runs only on iOS and macOS players, and every other platform just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("[TWLog] Purchaser - RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<UnityEngine.Purchasing.IAppleExtensions>();
            // The callback only reports whether the restore request went through, not which items
            // came back.
            apple.RestoreTransactions((result) => {
                Debug.Log("[TWLog] Purchaser - RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("[TWLog] Purchaser - RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    //-------------------------------------------------------
    public class PurchaseItem
    {
        /// <summary>
        /// Both values are set once in the constructor and exposed read-only.
        /// </summary>
        private string _id;
        private int _value;

        public PurchaseItem(string Id, int Val)
        {
            _id = Id;
            _value = Val;
        }

        public string id { get { return _id; } }
        public int value { get { return _value; } }
    }
}
