// Stands in for Unity IAP (UnityEngine.Purchasing): a billing service that answers unpaid unless a test sets it to pay.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }

	public enum InitializationFailureReason { NoProductsAvailable }

	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

	public enum PurchaseProcessingResult { Complete }

	public interface IExtensionProvider {}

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

	public class ProductDefinition
	{
		public string id { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		/// <summary>Only products with a price the host listed can be bought.</summary>
		public bool availableToPurchase { get; internal set; }
		/// <summary>After a paid purchase: JSON with Store, TransactionID and ProductId.</summary>
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal List<Product> all = new List<Product>();

		public Product WithID(string id)
		{
			return all.Find(product => product.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule
	{
		/// <summary>False: every purchase ends in PaymentDeclined. Only a test sets it.</summary>
		public static bool paying;
		/// <summary>Product id to localized price string, as the host lists them; read when the store initializes.</summary>
		public static Dictionary<string, string> prices = new Dictionary<string, string>();

		// Transaction id to product id of every paid purchase, checked by the game server stand-in.
		static Dictionary<string, string> transactions = new Dictionary<string, string>();
		static int lastTransaction;

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}

		/// <summary>Back to unpaid and forgets issued transactions; the host's prices stay.</summary>
		public static void Reset()
		{
			paying = false;
			transactions.Clear();
		}

		internal static string IssueTransaction(string productId)
		{
			string transactionId = "GPA." + (++lastTransaction).ToString("D4");
			transactions[transactionId] = productId;
			return transactionId;
		}

		internal static bool Issued(string transactionId, string productId)
		{
			string issuedProductId;
			return transactionId != null && transactions.TryGetValue(transactionId, out issuedProductId) && issuedProductId == productId;
		}
	}

	public class ConfigurationBuilder
	{
		internal List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.Add(new ProductDefinition { id = id });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Answers at once: OnInitialized, or OnInitializeFailed when the host lists none of the products.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreController controller = new StoreController(listener);
			foreach (ProductDefinition definition in builder.definitions) {
				string price;
				bool listed = StandardPurchasingModule.prices.TryGetValue(definition.id, out price);
				controller.products.all.Add(new Product {
					definition = definition,
					metadata = new ProductMetadata { localizedPriceString = listed ? price : string.Empty },
					availableToPurchase = listed
				});
			}
			if (controller.products.all.Exists(product => product.availableToPurchase)) {
				listener.OnInitialized(controller, new ExtensionProvider());
			}
			else {
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			}
		}

		class ExtensionProvider : IExtensionProvider {}

		class StoreController : IStoreController
		{
			IStoreListener listener;

			public StoreController(IStoreListener listener)
			{
				this.listener = listener;
				products = new ProductCollection();
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(Product product)
			{
				if (product == null || !product.availableToPurchase) {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				}
				else if (!StandardPurchasingModule.paying) {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
				else {
					string transactionID = StandardPurchasingModule.IssueTransaction(product.definition.id);
					product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> {
						{ "Store", "GooglePlay" },
						{ "TransactionID", transactionID },
						{ "ProductId", product.definition.id }
					});
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				}
			}
		}
	}
}
