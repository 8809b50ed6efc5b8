/*
 * Keeps the unlock state of two content bundles in an XML file under the persistent data path and
 * sells them through Unity IAP. setData loads that file, restoring a default copy from Resources
 * if loading fails, and caches both flags in static fields. If either bundle is still locked, it
 * starts store initialization, then starts the intro. Purchases and restores come back
 * asynchronously through the IStoreListener callbacks, where ProcessPurchase unlocks bundles,
 * saves the file and tells Main. A loading indicator is shown before each store request and
 * removed in the matching callback.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;


/// <summary>
/// Most members are static but reach instance, so Awake must run before setData, getBundle or
/// restoreBundle is called.
/// </summary>
public class BundleSettings : MonoBehaviour, IStoreListener {

	public static string productFullVersion = "com.briribex.fietewintersports.combibundle";
	public static string productBundle01 = "com.briribex.fietewintersports.bundle01";
	public static string productBundle02 = "com.briribex.fietewintersports.bundle02";

	public Intro intro;
	public Main main;

	public static BundleSettingData data;
	public static BundleSettings instance;

	/// <summary>
	/// Cached copies of the saved flags; getBundleStatus fills them in setData and unlockBundle
	/// sets them on purchase.
	/// </summary>
	public static bool unlockedBundle01;
	public static bool unlockedBundle02;

	/// <summary>
	/// Both stay null until OnInitialized runs; IsInitialized requires both.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	public static GameObject loadingIndicator;

	void Awake(){
		instance = this;
		print("SWITCH * IAP STORE SETTINGS!!!!!!!!!!!!!!!!");
	}


	/// <summary>
	/// Counts restore requests; it is only read in the restore log message.
	/// </summary>
	int responseCount = 0;



	/// <summary>
	/// Entry point for startup: data must be loaded before the status lookups, and the store is
	/// only initialized when something is left to buy and no controller exists yet.
	/// </summary>
	public static void setData(){
		try{
			data = loadData();
		}catch (Exception){
			resetData();
			data = loadData();
		}

		unlockedBundle01 = getBundleStatus("FieteSports_Bundle01");
		unlockedBundle02 = getBundleStatus("FieteSports_Bundle02");

		if(!unlockedBundle01 || !unlockedBundle02){
			if (m_StoreController == null){
				instance.InitializePurchasing();
			}
		}
		
		instance.intro.startIntro();
	}


	/// <summary>
	/// Also assigns the static data field itself, so data is already set when this returns.
	/// </summary>
	private static BundleSettingData loadData(){
		XmlSerializer ser = new XmlSerializer(typeof(BundleSettingData));

		Stream s = new FileStream(Path.Combine(Application.persistentDataPath, "bundleSettings.xml"), FileMode.Open);
		
		data = ser.Deserialize(s) as BundleSettingData;
		
		s.Close();

		return data;
	}

	/// <summary>
	/// Copies the bundled default XML text asset to the persistent file, overwriting it; the doc
	/// null case is not handled.
	/// </summary>
	static void resetData(){
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset doc = Resources.Load("AppContent/bundleSettings") as TextAsset;


		xmlDoc.LoadXml(doc.text);
		xmlDoc.Save(Path.Combine(Application.persistentDataPath, "bundleSettings.xml"));
	}

	/// <summary>
	/// FileMode.Create replaces the whole file with the current contents of data.
	/// </summary>
	public static void saveData(){
		XmlSerializer ser = new XmlSerializer(typeof(BundleSettingData));

		Stream s = new FileStream(Path.Combine(Application.persistentDataPath, "bundleSettings.xml"), FileMode.Create);
		ser.Serialize(s, data);
		s.Close();
	}



	/// <summary>
	/// Returns the store's localized price for bundleID 0, 1 or 2, or an empty string before
	/// initialization or for any other ID. The product is chosen by its position in products.all,
	/// not by ID: bundleID 1 reads products.all[1].
	/// </summary>
	public static string getPrice(int bundleID){

		string itemPrice =  string.Empty;
		print(m_StoreController);
		if (m_StoreController != null && bundleID == 0){ // Bundle01
			Product product = m_StoreController.products.all[0];
			itemPrice = product.metadata.localizedPriceString;
		}else if(m_StoreController != null && bundleID == 1){ // Bundle02
			Product product = m_StoreController.products.all[1];
			itemPrice =  product.metadata.localizedPriceString;
		}else if(m_StoreController != null && bundleID == 2){ // Full version
			Product product = m_StoreController.products.all[2];
			itemPrice =  product.metadata.localizedPriceString;
		}
		return itemPrice;
	}

	/// <summary>
	/// Returns false when no bundle has the name; if several match, the last one decides.
	/// </summary>
	public static bool getBundleStatus(string bundleName){
		
		bool status = false;
		foreach(Bundle bundle in data.bundles){
			if(bundle.name == bundleName){
				status = bundle.unlocked;
			}
		}

		return status;
	}

	/// <summary>
	/// Only the two known bundle names change anything; any other name still rewrites the file.
	/// Each call saves, so a full-version purchase saves twice.
	/// </summary>
	public static void unlockBundle(string bundleName){
		foreach(Bundle bundle in data.bundles){
			if(bundle.name == bundleName && bundleName == "FieteSports_Bundle01"){
				bundle.unlocked = true;
				unlockedBundle01 = true;
			}else if(bundle.name == bundleName && bundleName == "FieteSports_Bundle02"){
				bundle.unlocked = true;
				unlockedBundle02 = true;
			}
		}
		saveData();
	}	



	/// <summary>
	/// Appends to a text object named DebugLabel when one exists in the scene and does nothing
	/// otherwise.
	/// </summary>
	void log(string message){
		if(GameObject.Find("DebugLabel")){
			Text txt = GameObject.Find("DebugLabel").GetComponent<Text>();
			txt.text += "\n" + message;
		} 
	}
	
	/// <summary>
	/// Registers the two bundles and the full version as non-consumable products; the outcome
	/// arrives later in OnInitialized or OnInitializeFailed.
	/// </summary>
	public void InitializePurchasing() 
	{
		log("Initialize Purchasing");
		if (IsInitialized())
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(productBundle01, ProductType.NonConsumable);
		builder.AddProduct(productBundle02, ProductType.NonConsumable);
		builder.AddProduct(productFullVersion, ProductType.NonConsumable);

		UnityPurchasing.Initialize(this, builder);
	}


	private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


	/// <summary>
	/// Maps bundleID 0, 1, 2 to the first bundle, the second bundle and the full version; other IDs
	/// only log. The indicator shown here is removed in ProcessPurchase or OnPurchaseFailed.
	/// </summary>
	public static void getBundle(int bundleID){
		if(bundleID != 0 && bundleID != 1 && bundleID != 2){
			Debug.Log("Wrong Bundle!");
			return;
		}

		string pName = string.Empty;
		if(bundleID == 0){
			pName = productBundle01;
		}else if(bundleID == 1){
			pName = productBundle02;
		}else if(bundleID == 2){
			pName = productFullVersion;
		}
		if(pName == string.Empty){
			return;
		}

		addLoadingIndicator();

		instance.BuyProduct(pName);
	}

	/// <summary>
	/// The Unity object check keeps only one indicator alive at a time.
	/// </summary>
	public static void addLoadingIndicator(){
		if(!loadingIndicator){
			loadingIndicator = Instantiate(Resources.Load("UI/LoadingIndicator")) as GameObject;
		}
	}
	/// <summary>
	/// Destroy takes effect at the end of the frame; afterwards the Unity null check on
	/// loadingIndicator reports false, so a later add creates a new one.
	/// </summary>
	public static void destroyLoadingIndicator(){
		if(loadingIndicator){
			Destroy(loadingIndicator.gameObject);
		}
	}

	/// <summary>
	/// Restored products arrive through ProcessPurchase just like new purchases and unlock the same
	/// way.
	/// </summary>
	public static void restoreBundle(){
		addLoadingIndicator();
		instance.RestorePurchases();
	}

	private void BuyProduct(string productName)
    {
        // Buy the product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productName);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            log("BuyProductID FAIL. Not initialized.");
        }
    }

	/// <summary>
	/// Restore works only on iPhone and macOS players; every path removes the loading indicator, on
	/// Apple platforms inside the restore callback.
	/// </summary>
	public void RestorePurchases()
    {
        if (!IsInitialized())
        {
			destroyLoadingIndicator();
            log("RestorePurchases FAIL. Not initialized.");
            return;
        }
		print("RestorePurchases");
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
			{
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                log(responseCount + " RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				destroyLoadingIndicator();
            });
			responseCount++;
        }
        // Otherwise ...
        else
        {
            log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			destroyLoadingIndicator();
        }
    }


	 public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        log("On Initialized");

        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Only logs, so the controller stays null and later buy and restore calls log that purchasing
    /// is not initialized.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        log(instance.intro + " On Initialize Failed InitializationFailureReason:" + error);
    }

	/// <summary>
	/// Called for new purchases and for restored ones. Product IDs are compared ordinally; the full
	/// version unlocks both bundles, and each unlock is saved to the file and passed to Main.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        print(
                   "********************************************");
        print(
           "********************************************");
        print(
   "********************************************");
        print(
   "********************************************");
        print("ProcessPurchase: " + args.purchasedProduct.definition.id);
        print(
            "********************************************");
        print(
   "********************************************");
        print(
   "********************************************");
        print(
   "********************************************");

		// A product has been purchased by this user.
		if (string.Equals(productBundle01, args.purchasedProduct.definition.id, StringComparison.Ordinal))
        {
			log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			unlockBundle("FieteSports_Bundle01");
			instance.main.unlockBundle("FieteSports_Bundle01");	
        }			
		else if (string.Equals(productBundle02, args.purchasedProduct.definition.id, StringComparison.Ordinal))
        {
			log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			unlockBundle("FieteSports_Bundle02");
			instance.main.unlockBundle("FieteSports_Bundle02");

        }
		else if (string.Equals(productFullVersion, args.purchasedProduct.definition.id, StringComparison.Ordinal))
		{
			log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			unlockBundle("FieteSports_Bundle01");
			unlockBundle("FieteSports_Bundle02");
			instance.main.unlockBundle("FieteSports_Bundle01");	
			instance.main.unlockBundle("FieteSports_Bundle02");	
		}
        else
        {
            log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

		destroyLoadingIndicator();

		// Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

	/// <summary>
	/// Only logs and removes the indicator; no saved state changes.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		print("*** OnPurchaseFailed ***");
		destroyLoadingIndicator();
    }

}
