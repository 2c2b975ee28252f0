/*
 * Sells shop products through Unity IAP and has PlayFab check each purchase's receipt before
 * granting it. Start builds the product catalogue from game metadata and initializes the store
 * once, and PurchaseItem records the placement and starts a purchase. The store then calls
 * ProcessPurchase, which sends the receipt's inner JSON and signature to PlayFab. Only a
 * successful validation, or an already-used receipt for the product at Constants.IAPIDs[0],
 * reaches the shop controller. An Android restore sends every product that still has a receipt
 * through the same validation.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using PlayFab;
using PlayFab.ClientModels;
using Drasavo.MrGun.Utils;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Data;

public class IAPController : MonoBehaviour,IStoreListener {
    
	/// <summary>
	/// Set by PurchaseItem. It decides whether a completed purchase is reported to the coin shop.
	/// </summary>
	private IAPPlacement iapPplacement;
		
	/// <summary>
	/// These are static, so the store set up by one instance serves every later instance.
	/// </summary>
	private static IStoreController m_StoreController;          
	private static IExtensionProvider m_StoreExtensionProvider;

	/// <summary>
	/// Read once when the component object is constructed, so GameController must already have its
	/// metadata by then.
	/// </summary>
	GameMetadata metaData = GameController.SharedInstance.gameMetadata;

	/// <summary>
	/// Holds the transaction id of the last retried validation, which limits a failing transaction
	/// to one retry.
	/// </summary>
	private string previousTransactionVerificationID = string.Empty;
		
	public void PurchaseItem(string productID,IAPPlacement placement) {
		iapPplacement = placement;
		BuyProductID(productID);
	}

	void PurchaseComplete(Product product) {
		if (iapPplacement == IAPPlacement.k_coinShoProduct) {
			GameController.SharedInstance.shopController.PurchaseComleted(product.definition.id);
		} 
	}

	public string GetLocalisedPriceString(string productId) {

		if (IsInitialized()) {
			return m_StoreController.products.WithID(productId).metadata.localizedPriceString;
		}
		return string.Empty;
	}

    public void Start()
    {
        if (m_StoreController == null)
        {

            InitializePurchasing();
        }
    }
		
	/// <summary>
	/// Remove-ads items are non-consumable, so the store keeps them owned; every other item is
	/// consumable and can be bought again. UnityPurchasing.Initialize answers later through
	/// OnInitialized or OnInitializeFailed.
	/// </summary>
	public void InitializePurchasing() {

		if (IsInitialized()) {
			return;
		}

		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

		foreach (CoinShopItemData coinItem in metaData.GetAllShopItems()) {

			if (coinItem.itemType == ShopItemType.RemoveAds) {
				builder.AddProduct (coinItem.productID, UnityEngine.Purchasing.ProductType.NonConsumable);
			} else {
				builder.AddProduct (coinItem.productID, UnityEngine.Purchasing.ProductType.Consumable);
			}
		}
		UnityPurchasing.Initialize (this, builder);
	}


	private bool IsInitialized() {

		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	/// <summary>
	/// Does nothing if the store is not ready or the product is unknown or unavailable.
	/// </summary>
	void BuyProductID(string productId) {

		if (IsInitialized()) {
			Product product = m_StoreController.products.WithID(productId);

			if (product != null && product.availableToPurchase) {
				m_StoreController.InitiatePurchase(product);
			} 
		} 
	}

	/// <summary>
	/// On Apple platforms, restored transactions come back through ProcessPurchase. On Android,
	/// each product that still holds a receipt is validated again here. Other platforms do nothing.
	/// </summary>
	public void RestorePurchases() {

		if (!IsInitialized()) {
			return;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer) {

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) => { });
		} 
		else if (Application.platform == RuntimePlatform.Android)
        {
			foreach(var product in m_StoreController.products.all) {
                if (product.hasReceipt)
                {
					ProcessCompletedPurchase(product);
                }
            }

		} 
	}			


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}


	public void OnInitializeFailed(InitializationFailureReason error) {
       
	}

	/// <summary>
	/// Returning Complete tells Unity IAP the transaction is finished right away, before the
	/// PlayFab check answers. Granting happens later, in the validation callbacks.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (args.purchasedProduct != null) {
			
			if (args.purchasedProduct.hasReceipt) {
				ProcessCompletedPurchase(args.purchasedProduct);	
			}
		}

		return PurchaseProcessingResult.Complete;
	}	


    void ProcessCompletedPurchase(Product product) {
		ValidateAndroidIAP (product);
    }

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		GameController.SharedInstance.shopController.PurchaseFailed("Purchase Failed: " + failureReason.ToString ());
	}

	/// <summary>
	/// The receipt's Payload is itself JSON that holds the purchase JSON and its signature. Both
	/// are sent to PlayFab with the price in cents, and the product is passed along as custom data
	/// for the callbacks.
	/// </summary>
	private void ValidateAndroidIAP(Product product) {

        if (product.hasReceipt)
        {


            string p = product.receipt;

            RecieptAndroid reciept = JsonUtility.FromJson<RecieptAndroid>(p);

            if (reciept == null)
            {
                InvalidReciept(product);
                return;
            }

                      

            string payload = reciept.Payload;          

			var request = new ValidateGooglePlayPurchaseRequest{
				ReceiptJson = GetRecieptAndroid(product),
				Signature = GetSignatureAndroid(product),
                CurrencyCode = "USD",
                PurchasePrice = (uint)(metaData.GetCoinShopItemData(product.definition.id).price*100),
			};

			PlayFabClientAPI.ValidateGooglePlayPurchase(request, ValidateAndroidIAPSuccessCallback, ValidateAndroidIAPErrorCallback,product);
		}
        else
        {
            InvalidReciept(product);
        }
	}

    void InvalidReciept(Product product)
    {
        GameViewController.Instance.viewController.infoDialogController.Show("Purchae Failed!\n Unable to verify the purchase!");
    }

    void ValidateAndroidIAPSuccessCallback(ValidateGooglePlayPurchaseResult result) {

		Product product = (Product)result.CustomData;
		PurchaseComplete (product);
		previousTransactionVerificationID = string.Empty;

	}

	/// <summary>
	/// The four receipt error codes end in failure, except ReceiptAlreadyUsed for the product at
	/// Constants.IAPIDs[0], which is granted. Any other error retries validation once per
	/// transaction: the first failure records the transaction id and retries, and a second failure
	/// with the same id does not retry. The failure dialog shows on every path that does not grant
	/// the purchase, including while a retry is running.
	/// </summary>
	void ValidateAndroidIAPErrorCallback(PlayFabError error) {

		Product product = (Product)error.CustomData;

        if (error.Error == PlayFabErrorCode.InvalidReceipt || error.Error == PlayFabErrorCode.ReceiptAlreadyUsed ||
            error.Error==PlayFabErrorCode.InvalidParams || error.Error== PlayFabErrorCode.ReceiptCancelled)
        {
            if (error.Error == PlayFabErrorCode.ReceiptAlreadyUsed && product.definition.id == Constants.IAPIDs[0])
            {
                PurchaseComplete(product);
                previousTransactionVerificationID = string.Empty;
                return;
            }
            
        }
        else if (!previousTransactionVerificationID.Equals (product.transactionID))
        {
            //let's give it a try
            ValidateAndroidIAP (product);
            previousTransactionVerificationID = product.transactionID;
        }

		GameViewController.Instance.viewController.infoDialogController.Show("Purchae Failed!\n Unable to verify the purchase!");
	}

	string GetRecieptIOS(Product product) {

		string p = product.receipt;

		RecieptIOS recieptIOS = JsonUtility.FromJson<RecieptIOS>(p);

		if (recieptIOS == null){
			return null;
		}

		return recieptIOS.Payload;
	}

	/// <summary>
	/// Parses in two steps: first the outer Store/Payload receipt, then the Payload string into
	/// json and signature. A receipt that parses to null yields null.
	/// </summary>
	string GetRecieptAndroid(Product product) {

		string p = product.receipt;

		RecieptAndroid recieptAndroid = JsonUtility.FromJson<RecieptAndroid>(p);

		if (recieptAndroid == null) {
			return null;
		}

		string payload = recieptAndroid.Payload;

		RecieptAndroidPayload payloadObjet = JsonUtility.FromJson<RecieptAndroidPayload>(payload);

		string json = payloadObjet.json;

		return json;
	}

	string GetSignatureAndroid(Product product) {

		string p = product.receipt;

		RecieptAndroid recieptAndroid = JsonUtility.FromJson<RecieptAndroid>(p);

		if (recieptAndroid == null) {
			return null;
		}

		string payload = recieptAndroid.Payload;

		RecieptAndroidPayload payloadObjet = JsonUtility.FromJson<RecieptAndroidPayload>(payload);

		string signature = payloadObjet.signature;

		return signature;
	}
}
