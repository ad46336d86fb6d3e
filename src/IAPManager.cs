/*
 * Wraps Unity IAP for a fixed list of seven consumable products. Awake registers them and starts
 * initialization on mobile platforms only. The store then calls back into OnInitialized,
 * ProcessPurchase, OnPurchaseFailed or OnInitializeFailed through IStoreListener. Products are
 * addressed by their position in productIds, so index 0 is AD_PASS and index 6 is TICKET_PACK_3.
 * BuyProduct stores one success callback and one failure callback and raises the purchase blocker.
 * The store callbacks lower the blocker and invoke whichever callbacks were stored last.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoSingleton<IAPManager>, IStoreListener
{
	public IStoreController m_Controller; //This is the unity3d Purchasing system
	private IAppleExtensions m_AppleExtensions;
	private bool m_PurchaseInProgress;
	/// <summary>
	/// Only one pair of callbacks is kept. Each BuyProduct call replaces the pair, and neither
	/// callback is cleared after it fires.
	/// </summary>
	private Action<PurchaseEventArgs> actionPurchaseSuccess;
	private Action<PurchaseFailureReason> actionPurchaseFail;

	public bool IsStoreInitialized;

	public const string AD_PASS = "ad_pass";
	public const string COIN_1 = "gum_coin_1";
	public const string COIN_2 = "gum_coin_2";
	public const string COIN_3 = "gum_coin_3";
	public const string TICKET_PACK_1 = "gum_ticket_pack_1";
	public const string TICKET_PACK_2 = "gum_ticket_pack_2";
	public const string TICKET_PACK_3 = "gum_ticket_pack_3";

	private int m_SelectedItemIndex = -1;
	public bool IOSCanMakePayments = true;

	/// <summary>
	/// The order here defines the int index that every index-based method uses, so reordering
	/// changes which product an index refers to.
	/// </summary>
	private string[] productIds = {
		AD_PASS,
		COIN_1,
		COIN_2,
		COIN_3,
		TICKET_PACK_1,
		TICKET_PACK_2,
		TICKET_PACK_3
	};
	
	public override void Awake()
	{
		base.Awake();

		// On other platforms initialization never starts. m_Controller stays null,
		// IsStoreInitialized stays false, and the price getters return their null or -1 fallbacks.
		if (Application.isMobilePlatform == false)
		{
			return;
		}

		var module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);
		
		// Read before initialization; on non-mobile platforms the field keeps its default of true.
		IOSCanMakePayments = builder.Configure<IAppleConfiguration>().canMakePayments;
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

		for (int i = 0; i < productIds.Length; i++)
		{
			// Every id, AD_PASS included, is registered as a consumable.
			builder.AddProduct(productIds[i], ProductType.Consumable);
		}

		UnityPurchasing.Initialize(this, builder);
	}

	public string GetLocalizedPriceString(int index)
	{
		if (GetProduct(index) == null)
		{
			return null;
		}

		return GetProduct(index).metadata.localizedPriceString;
	}

	public string GetCurrencyCode(int index)
	{
		if (GetProduct(index) == null)
		{
			return null;
		}
		return GetProduct(index).metadata.isoCurrencyCode;
	}

	public float GetLocalizedPrice(int index)
	{
		if (GetProduct(index) == null)
		{
			return -1f;
		}

		// The store's decimal price is narrowed to float; -1 above marks a product that cannot be
		// looked up yet.
		return (float) GetProduct(index).metadata.localizedPrice;
	}
	
	public bool GetPurchased(int index)
	{
		return GetProduct(index).hasReceipt;
	}
	
	public string GetProductId(int index)
	{
		return productIds[index];
	}
	
	/// <summary>
	/// Returns null until OnInitialized has supplied a controller, and an index outside 0 to 6
	/// throws from the array access. Example: GetProduct(4) looks up gum_ticket_pack_1.
	/// </summary>
	public Product GetProduct(int storeIdIndex)
	{
		if (m_Controller == null)
		{
			return null;
		}
		
		return m_Controller.products.WithStoreSpecificID(productIds[storeIdIndex]);
	}

	public void BuyProduct(string productId, Action<PurchaseEventArgs> success, Action<PurchaseFailureReason> fail)
	{
		MonoSingleton<EffectManager>.Instance.TurnOnPurchaseBlocker();
			
		m_PurchaseInProgress = true;
		actionPurchaseSuccess = success;
		actionPurchaseFail = fail;

		// Needs m_Controller set by OnInitialized. The result arrives later through
		// ProcessPurchase or OnPurchaseFailed, and both of those turn the blocker off.
		m_Controller.InitiatePurchase(m_Controller.products.WithStoreSpecificID(productId));
	}

	public void BuyProduct(int storeIdIndex, Action<PurchaseEventArgs> success, Action<PurchaseFailureReason> fail)
	{
		MonoSingleton<EffectManager>.Instance.TurnOnPurchaseBlocker();

		m_PurchaseInProgress = true;
		actionPurchaseSuccess = success;
		actionPurchaseFail = fail;

		m_Controller.InitiatePurchase(m_Controller.products.WithStoreSpecificID(productIds[storeIdIndex]));
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		IsStoreInitialized = true;
		m_Controller = controller;
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

		Debug.Log("Available items: " + controller.products.all.Length);
		foreach(var item in controller.products.all)
		{
			Debug.Log("item : " + item);
			if (item.availableToPurchase)
			{
				Debug.Log(string.Join(" - ", new[]
				{
					item.metadata.localizedTitle,
					item.metadata.localizedDescription,
					item.metadata.isoCurrencyCode,
					item.metadata.localizedPrice.ToString(),
					item.metadata.localizedPriceString
				}));
			}
		}

		if (m_Controller.products.all.Length > 0)
		{
			m_SelectedItemIndex = 0;
		}

		for (int n = 0; n < m_Controller.products.all.Length; n++)
		{
			Product product = m_Controller.products.all[n];
			string text = string.Format("{0} - {1} - {2}", product.metadata.localizedTitle, product.metadata.localizedPriceString, product.hasReceipt);
			Debug.Log(text);
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
		Debug.Log("Receipt: " + e.purchasedProduct.receipt);
			
		m_PurchaseInProgress = false;
		MonoSingleton<EffectManager>.Instance.TurnOffPurchaseBlocker();
			
		// The logged price comes from GamePlayManager.buyIndex, not from the purchased product, so
		// it matches this purchase only if buyIndex was set for it beforehand.
		var sendPrice = GameUtils.GetUSDPriceForLog(GamePlayManager.buyIndex);
		var transactionID = string.Empty;
		var receipt = string.Empty;
		
		// A null transaction id or receipt is sent as an empty string.
		if (e.purchasedProduct.transactionID != null) {
			transactionID = e.purchasedProduct.transactionID;
		}
		if (e.purchasedProduct.receipt != null) {
			receipt = e.purchasedProduct.receipt;
		}
			
		// The server log runs as a coroutine and is not awaited. Complete is returned in the same
		// frame, so the store closes the transaction whatever the server answers.
		StartCoroutine(MonoSingleton<GameServerLogManager>.Instance.connectGameServerForInappComplete(
			sendPrice.ToString(),
			transactionID,
			receipt
		));
			
		//We return Complete, informing IAP that the processing on our side is done and the transaction can be closed.
		if (actionPurchaseSuccess != null)
		{
			actionPurchaseSuccess(e);
		}
		
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		Debug.Log("Purchase failed: " + item.definition.id);
		Debug.Log(r);

		m_PurchaseInProgress = false;
		MonoSingleton<EffectManager>.Instance.TurnOffPurchaseBlocker();
			
		if (actionPurchaseFail != null)
		{
			actionPurchaseFail(r);
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Billing failed to initialize!");
		
		// AppNotKnown and any unlisted reason stay Unknown. PurchasingUnavailable maps to
		// PurchasingUnavailable, and NoProductsAvailable maps to ProductUnavailable.
		PurchaseFailureReason failReason = PurchaseFailureReason.Unknown;

		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			failReason = PurchaseFailureReason.PurchasingUnavailable;
			Debug.Log("Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			failReason = PurchaseFailureReason.ProductUnavailable;
			Debug.Log("No products available for purchase!");
			break;
		}

		// Forwards to the fail callback stored by the most recent BuyProduct, if there was one.
		if (actionPurchaseFail != null)
		{
			actionPurchaseFail(failReason);
		}
	}

	private bool isInitialized()
	{
		return m_Controller != null && m_AppleExtensions != null;
	}


	private void OnDeferred(Product item)
	{
		Debug.Log("Purchase deferred: " + item.definition.id);
	}
}
