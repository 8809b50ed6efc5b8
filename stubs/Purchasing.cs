// Stand-in for Unity IAP (UnityEngine.Purchasing and its Extension/Security namespaces): a billing
// service stand-in that answers unpaid. It lists the configured products with no store price,
// declines every purchase, fails restores and receipt refreshes, and its validator refuses every receipt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
	public interface IStoreExtension { }
	public interface IStoreConfiguration { }
}

namespace UnityEngine.Purchasing.Security
{
	// What the IAP tool generates into a project; its data is hidden here, so there is nothing to decode.
	public class AppleTangle { public static byte[] Data() => new byte[0]; }

	public class IAPSecurityException : Exception { public IAPSecurityException(string m) : base(m) { } }

	public class AppleReceipt { public string appVersion, originalApplicationVersion; }

	public class AppleValidator
	{
		public AppleValidator(byte[] appleRootCertificate) { }
		public AppleReceipt Validate(byte[] receiptData) =>
			throw new IAPSecurityException("stand-in store: receipt refused (no receipt is valid here)");
	}
}

namespace UnityEngine.Purchasing
{
	using Extension;

	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }
	public enum InitializationFailureReason { }
	public enum FakeStoreUIMode { StandardUser }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
		void RefreshAppReceipt(Action<string> successCallback, Action errorCallback);
	}
	public interface IAppleConfiguration : IStoreConfiguration { string appReceipt { get; } }

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
		internal ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
	}
	// The store gives no price: the string stays empty, which the game shows as its placeholder.
	public class ProductMetadata { public string localizedPriceString { get; } = string.Empty; }
	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase => true;
		internal Product(ProductDefinition d) { definition = d; }
	}
	public class ProductCollection
	{
		public Product[] all { get; }
		internal ProductCollection(Product[] all) { this.all = all; }
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}
	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		readonly AppleStandIn apple = new AppleStandIn();
		public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (products.All(p => p.id != id)) products.Add(new ProductDefinition(id, type));
			return this;
		}
		public T Configure<T>() where T : IStoreConfiguration => apple is T t ? t : default;
	}

	// No catalog file ships with the game, so the default catalog is empty.
	public class ProductCatalog
	{
		internal readonly List<ProductDefinition> allProducts = new List<ProductDefinition>();
		public static ProductCatalog LoadDefaultCatalog() => new ProductCatalog();
	}
	public static class IAPConfigurationHelper
	{
		public static void PopulateConfigurationBuilder(ref ConfigurationBuilder builder, ProductCatalog catalog)
		{
			foreach (var d in catalog.allProducts) builder.AddProduct(d.id, d.type);
		}
	}
	public class IAPButton : MonoBehaviour { }
	public class IAPListener : MonoBehaviour { }

	// The store has no receipt and no past purchases: restore and refresh both answer failure.
	class AppleStandIn : IAppleExtensions, IAppleConfiguration
	{
		public string appReceipt => null;
		public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(false);
		public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback) => errorCallback?.Invoke();
	}

	class StoreController : IStoreController, IExtensionProvider
	{
		readonly IStoreListener listener;
		readonly AppleStandIn apple = new AppleStandIn();
		public ProductCollection products { get; }
		internal StoreController(IStoreListener l, ConfigurationBuilder b)
		{
			listener = l;
			products = new ProductCollection(b.products.Select(d => new Product(d)).ToArray());
		}
		public T GetExtension<T>() where T : IStoreExtension => apple is T t ? t : default;
		public void InitiatePurchase(Product product)
		{
			bool pay = StoreStandIn.takePay();
			if (product == null) listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
			else if (pay) listener.ProcessPurchase(new PurchaseEventArgs(product));
			else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
	}

	public static class UnityPurchasing
	{
		// Answers at once: the listener gets OnInitialized before Initialize returns.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var c = new StoreController(listener, builder);
			listener.OnInitialized(c, c);
		}
	}

	// Test-only control of the stand-in. The game and the example code must never call it.
	public static class StoreStandIn
	{
		static bool paid;
		// The NEXT InitiatePurchase delivers ProcessPurchase instead of a decline; once, then unpaid again.
		public static void payNextPurchase() => paid = true;
		internal static bool takePay() { bool p = paid; paid = false; return p; }
	}
}
