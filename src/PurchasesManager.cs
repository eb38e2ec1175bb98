/*
 * Connects the shop to the store: Start asks once for initialization with the four products, all
 * non-consumable, and the store answers through OnInitialized or OnInitializeFailed. Until
 * OnInitialized has stored both the controller and the extensions, prices come back as the
 * placeholder and every buy is refused with a log line. A failed purchase is only logged.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using GameSparks.Api.Requests;

/// <summary>
/// Buys the shop's goods from the store. A purchase that goes through sets its purchase flag and is
/// handed to the game server, where RestoreGoods finds it later.
/// </summary>
public class PurchasesManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Both are set only in OnInitialized; IsInitialized needs both.
	/// </summary>
	private IStoreController storeController;
	private IExtensionProvider storeExtensionProvider;

	void Start()
	{
		if (!IsInitialized()) {
			InitializePurchasing();
		}
	}

	private void InitializePurchasing()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(ShopController.kProductIDRemoveAds, ProductType.NonConsumable);
		builder.AddProduct(ShopController.kProductIDShipSkinTestarossa, ProductType.NonConsumable);
		builder.AddProduct(ShopController.kProductIDShipSkinUFO, ProductType.NonConsumable);
		builder.AddProduct(ShopController.kProductIDShipSkinXWing, ProductType.NonConsumable);
		// Initialization ends later in a listener callback, not when this call returns.
		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		return storeController != null && storeExtensionProvider != null;
	}

	/// <summary>
	/// "..." is the shop's own placeholder, shown until the store is ready.
	/// </summary>
	public string GetProductPrice(string productID)
	{
		if (IsInitialized()) {
			Product product = storeController.products.WithID(productID);
			// A product the store does not know or cannot sell also gets the placeholder.
			if (product != null && product.availableToPurchase) {
				return product.metadata.localizedPriceString;
			}
		}
		return "...";
	}

	public void BuyRemoveAds()
	{
		BuyProductID(ShopController.kProductIDRemoveAds);
	}

	public void BuyShipSkinTestarossa()
	{
		BuyProductID(ShopController.kProductIDShipSkinTestarossa);
	}

	public void BuyShipSkinUFO()
	{
		BuyProductID(ShopController.kProductIDShipSkinUFO);
	}

	public void BuyShipSkinXWing()
	{
		BuyProductID(ShopController.kProductIDShipSkinXWing);
	}

	private void BuyProductID(string productID)
	{
		if (!IsInitialized()) {
			Debug.Log("Purchase not started, the store is not ready: " + productID);
			return;
		}
		Product product = storeController.products.WithID(productID);
		if (product != null && product.availableToPurchase) {
			// The outcome arrives later in ProcessPurchase or OnPurchaseFailed.
			storeController.InitiatePurchase(product);
		} else {
			Debug.Log("Purchase not started, the product is not available: " + productID);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
		storeExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Store initialization failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string productID = args.purchasedProduct.definition.id;

		// An id outside the four sets no flag, but its receipt is still sent and the purchase
		// still completed.
		if (productID == ShopController.kProductIDRemoveAds) {
			GameManager.instance.purchases.SetBool("RemoveAds", true);
		} else if (productID == ShopController.kProductIDShipSkinTestarossa) {
			GameManager.instance.purchases.SetBool("Testarossa", true);
		} else if (productID == ShopController.kProductIDShipSkinUFO) {
			GameManager.instance.purchases.SetBool("UFO", true);
		} else if (productID == ShopController.kProductIDShipSkinXWing) {
			GameManager.instance.purchases.SetBool("XWing", true);
		}

		// The server keeps the good for the signed-in player; an anonymous player's purchase stays
		// on this device only.
		new GooglePlayBuyGoodsRequest()
			.SetSignedData(args.purchasedProduct.receipt)
			.Send((response) => {
				if (response.HasErrors) {
					Debug.LogError("Error saving purchase on the server... \n "+response.Errors.JSON);
				}
			});

		// Complete is returned at once; the server's answer arrives later and is only logged when
		// it has errors.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("Purchase failed: " + product.definition.id + ", " + failureReason);
	}
}
