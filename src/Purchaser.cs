/*
 * Registers one non-consumable product with Unity IAP at Start; the store answers later through
 * OnInitialized or OnInitializeFailed. Until OnInitialized runs, storeController is null, so
 * BuyNonConsumable only logs and returns. After a purchase starts, the store calls ProcessPurchase
 * on success or OnPurchaseFailed on failure.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the donation through Unity IAP. A completed purchase marks the player as donated (no
/// more ads on retry) and saves it.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener {
	public const string productDonate = "donate";

	private IStoreController storeController;

	void Start() {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(productDonate, ProductType.NonConsumable);
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyNonConsumable() {
		// Still null before the store has answered, and it stays null if initialization failed.
		if (storeController == null) {
			Debug.Log("BuyNonConsumable failed: the store is not initialized.");
			return;
		}

		Product product = storeController.products.WithID(productDonate);
		// WithID gives null for an id the store does not hold.
		if (product != null && product.availableToPurchase) {
			Debug.Log("Purchasing product: " + product.definition.id);
			storeController.InitiatePurchase(product);
		}
		else {
			Debug.Log("BuyNonConsumable failed: " + productDonate + " is not available for purchase.");
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		Debug.Log("Purchasing initialized.");
		storeController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.Log("Purchasing failed to initialize: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
		if (e.purchasedProduct.definition.id == productDonate) {
			Debug.Log("Purchase complete: " + productDonate);
			PlayerComponent.instance.isDonated = true;
			// The flag is saved before returning Complete.
			PlayerComponent.instance.SaveNow(PlayerComponent.instance.saveFile);
		}
		else {
			Debug.Log("Purchase of an unknown product: " + e.purchasedProduct.definition.id);
		}

		// Complete is returned for known and unknown ids alike, so the store treats every purchase
		// as delivered and does not pass it here again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
		Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
	}
}
