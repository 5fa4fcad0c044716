// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that initializes with the products the game
// configures and answers every purchase unpaid (PaymentDeclined), unless a test has called
// UnityPurchasing.PayNextPurchase() first. Nothing else makes it pay.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason {
		PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
		UserCancelledPurchase, PaymentDeclined, DuplicateTransaction, Unknown
	}

	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider {
	}

	public class ProductDefinition {
		public string id { get; }
		public ProductType type { get; }

		internal ProductDefinition(string id, ProductType type) {
			this.id = id;
			this.type = type;
		}
	}

	public class Product {
		public ProductDefinition definition { get; }
		public bool availableToPurchase { get; }

		internal Product(ProductDefinition definition) {
			this.definition = definition;
			availableToPurchase = true;	// the stand-in store sells everything configured
		}
	}

	public class ProductCollection {
		readonly List<Product> all;

		internal ProductCollection(List<Product> all) {
			this.all = all;
		}

		internal int Count {
			get { return all.Count; }
		}

		public Product WithID(string id) {
			return all.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; }

		internal PurchaseEventArgs(Product product) {
			purchasedProduct = product;
		}
	}

	public class StandardPurchasingModule {
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() {
			return instance;
		}
	}

	public class ConfigurationBuilder {
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) {
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type) {
			definitions.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing {
		static bool payNextPurchase;

		// Answers on the next frame: initialized with the builder's products, or failed when there are none.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			var store = new Store(listener, new ProductCollection(builder.definitions.ConvertAll(d => new Product(d))));
			Host.Later(() => {
				if (store.products.Count == 0) {
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				} else {
					listener.OnInitialized(store, store);
				}
			});
		}

		// For tests only: the next purchase started is paid (ProcessPurchase) instead of declined.
		public static void PayNextPurchase() {
			payNextPurchase = true;
		}

		class Store : IStoreController, IExtensionProvider {
			readonly IStoreListener listener;

			public Store(IStoreListener listener, ProductCollection products) {
				this.listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; }

			/// <summary>
			/// This stub never checks for a purchase already under way. Unity IAP fails a second
			/// purchase started during one in progress with ExistingPurchasePending, but this stub
			/// answers each call on its own.
			/// </summary>
			public void InitiatePurchase(Product product) {
				bool paid = payNextPurchase;
				payNextPurchase = false;
				Host.Later(() => {
					if (paid) {
						Debug.Log("purchase paid: " + product.definition.id);
						// This stub ignores the PurchaseProcessingResult returned here. In Unity
						// IAP, a Pending result keeps the transaction open until
						// ConfirmPendingPurchase and delivers it again at the next initialization.
						listener.ProcessPurchase(new PurchaseEventArgs(product));
					} else {
						Debug.Log("purchase declined: " + product.definition.id);
						listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					}
				});
			}
		}
	}
}
