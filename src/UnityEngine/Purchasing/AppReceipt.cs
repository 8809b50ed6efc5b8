/*
 * Starts Unity IAP once and, every third request, refreshes and checks the Apple app receipt. A
 * static instance loads the default product catalog, builds a purchasing configuration from it and
 * registers itself as the store listener. When initialization succeeds, the extension provider is
 * stored. count asks the Apple extension to refresh the receipt on every third call, and a
 * successful refresh runs checkReceipt, which decodes, validates and logs the receipt's original
 * application version. Purchases are left pending, and failures are only logged.
 */
namespace UnityEngine.Purchasing {
	using Security;
	using Extension;
	using System;
	using System.Collections.Generic;

	public class AppReceipt : IStoreListener
	{
		private int counter = 0; 
		private List<IAPButton> activeButtons = new List<IAPButton>();
		private ProductCatalog catalog;
		private IAPListener m_Listener; 

		protected IStoreController controller;

		protected IExtensionProvider extensions;

		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
			// Stored for refreshReceipt; until this callback runs, extensions is unset and
			// refreshReceipt cannot reach the Apple extension.
			this.extensions = extensions;
			Debug.Log (extensions);
		}

		public void count () {
			counter++;
			// Example: the first and second calls only raise counter, and the third reaches 3,
			// triggers a refresh and resets counter to 0.
			if (counter >= 3){
				refreshReceipt ();
				counter = 0;
			}
		}



		public void refreshReceipt(){
			this.extensions.GetExtension<IAppleExtensions> ().RefreshAppReceipt (
				receipt => {
					// receipt retrieved 
					Debug.Log("----- REFRESHED RECEIPT");
					// Validation runs only when a refresh succeeds.
					checkReceipt ();
				}, () => {
					// refresh failed
					Debug.Log("FAILED TO REFRESH");
				});
		}


		public void checkReceipt(){
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); 
			var appleConfig = builder.Configure<IAppleConfiguration>();
			if (!System.String.IsNullOrEmpty (appleConfig.appReceipt)) {
				try{
					// Invalid Base64, a failed validation or an empty version string all throw
					// into the catch below, which only logs.
					var receiptBytes = System.Convert.FromBase64String(appleConfig.appReceipt);
					var validator = new AppleValidator(AppleTangle.Data());

					var result = validator.Validate(receiptBytes);

					var appversion = result.appVersion;
					foreach (char c in appversion){
					}
					var originalApplicationVersion = result.originalApplicationVersion;
					foreach (char c in originalApplicationVersion){
					}

					Debug.Log("----- O-version: "+ originalApplicationVersion);

					// Only the first character is checked, so "1.2" or "0.9" match.
					if (originalApplicationVersion[0] == '1' || originalApplicationVersion[0] == '0'){
						Debug.Log("wenn schonmal da gewesen!!!");
					}
				} catch (System.Exception e){
				    Debug.Log("----- EXEPTION: " + e + ", " + e.Message);
				}
			} else {
				Debug.Log("----- Apple receipt is null");
			}


		}



		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
		{
			// Pending leaves every purchase unfinished.
			return PurchaseProcessingResult.Pending;
		}


		public void OnPurchaseFailed (Product product, PurchaseFailureReason reason) {
		}

		public void OnInitializeFailed (InitializationFailureReason error) {
			Debug.LogError (string.Format ("Purchasing failed to initialize. Reason: {0}", error.ToString()));
		}

		private AppReceipt () {

			catalog = ProductCatalog.LoadDefaultCatalog();

			var module = StandardPurchasingModule.Instance();
			module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser; 
			var builder = ConfigurationBuilder.Instance(module);

			IAPConfigurationHelper.PopulateConfigurationBuilder(ref builder, catalog);

			// This object is the listener, so OnInitialized or OnInitializeFailed is called back
			// later.
			UnityPurchasing.Initialize(this, builder);
		}

		private static System.Action dw;

		/// <summary>
		/// Creating this field runs the private constructor, so store initialization starts when
		/// the class is first used.
		/// </summary>
		private static AppReceipt instance = new AppReceipt();
	}
}
