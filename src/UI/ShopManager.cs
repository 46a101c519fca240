/*
 * Sells consumable coin and bucks packs through Unity IAP from a single persistent instance. Init
 * registers twelve product ids and a receipt validator, then starts asynchronous initialization,
 * whose result arrives in OnInitialized or OnInitializeFailed. Purchase and RestorePurchases start
 * coroutines that call Init if needed and wait until the store is ready. ProcessPurchase validates
 * the receipt on iPhone, Android and macOS players, credits SessionManager with the amount tied to
 * the product id and notifies the open shop screen, while OnPurchaseFailed only notifies that
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.Security;

public class ShopManager : MonoBehaviour, IStoreListener {
	
	
	/// <summary>
	/// Set to the first instance; any later instance destroys its own object in Awake.
	/// </summary>
	public static ShopManager current;
	
	/// <summary>
	/// Full store product ids. ProcessPurchase maps each one to its reward amount with a switch on
	/// these constants.
	/// </summary>
	public const string PURCHASE_PRODUCT_COINS_8500 = "com.elreno.rhinbo.8500coins";
	public const string PURCHASE_PRODUCT_COINS_45000 = "com.elreno.rhinbo.45000coins";
	public const string PURCHASE_PRODUCT_COINS_120000 = "com.elreno.rhinbo.120000coins";
	public const string PURCHASE_PRODUCT_COINS_250000 = "com.elreno.rhinbo.250000coins";
	public const string PURCHASE_PRODUCT_COINS_700000 = "com.elreno.rhinbo.700000coins";
	public const string PURCHASE_PRODUCT_COINS_1600000 = "com.elreno.rhinbo.1600000coins";
	
	public const string PURCHASE_PRODUCT_BUCKS_6 = "com.elreno.rhinbo.6bucks";
	public const string PURCHASE_PRODUCT_BUCKS_30 = "com.elreno.rhinbo.30bucks";
	public const string PURCHASE_PRODUCT_BUCKS_70 = "com.elreno.rhinbo.70bucks";
	public const string PURCHASE_PRODUCT_BUCKS_160 = "com.elreno.rhinbo.160bucks";
	public const string PURCHASE_PRODUCT_BUCKS_450 = "com.elreno.rhinbo.450bucks";
	public const string PURCHASE_PRODUCT_BUCKS_900 = "com.elreno.rhinbo.900bucks";
	
	private IStoreController m_Controller;
	
	private bool _isInit = false;
	/// <summary>
	/// Set only by OnInitializeFailed. Once it is true, Purchase ignores all requests.
	/// </summary>
	public bool _isInitFailed = false; // if the shop cannot init
	/// <summary>
	/// Blocks overlapping purchases; both ProcessPurchase and OnPurchaseFailed clear it.
	/// </summary>
	public bool PurchaseInProgress = false;
	
	/// <summary>
	/// Becomes true only in OnInitialized, which also sets the m_Controller and m_AppleExtensions
	/// the coroutines use.
	/// </summary>
	public bool _isShopReady;
	/// <summary>
	/// Set on both success and failure, so it marks that initialization has finished either way.
	/// </summary>
	public bool _isLoaded = false;
	
	private IAppleExtensions m_AppleExtensions;
	private CrossPlatformValidator validator;
	
	/// <summary>
	/// Purchase prepends this, so callers pass only the part of the id that follows it.
	/// </summary>
	public string _prefix = "com.elreno.rhinbo.";
	
	private void Awake(){
		if(current == null){
			current = this;
			DontDestroyOnLoad(this);
		}else{
			Destroy(gameObject);
		}
	}
	
	
	/// <summary>
	/// Runs at most once, guarded by _isInit. That flag is set as soon as initialization is
	/// requested, not when it finishes; readiness is signalled separately by _isShopReady.
	/// </summary>
	public void Init(){
		
		if(_isInit){
			return;
		}
		// Create a builder, first passing in a suite of Unity provided stores.
		var module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(GameSettings.Google_Public_Key);
		
		builder.AddProduct(PURCHASE_PRODUCT_COINS_8500, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_COINS_45000, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_COINS_120000, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_COINS_250000, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_COINS_700000, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_COINS_1600000, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_BUCKS_6, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_BUCKS_30, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_BUCKS_70, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_BUCKS_160, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_BUCKS_450, ProductType.Consumable);
		builder.AddProduct(PURCHASE_PRODUCT_BUCKS_900, ProductType.Consumable);
		
		// The validator checks receipts against the app's bundle identifier and is used only in
		// ProcessPurchase.
		validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

		
		UnityPurchasing.Initialize(this, builder);
		
		_isInit = true;
		
	}
	
	
	/// <summary>
	/// Passing the suffix of a pack id yields the full constant once _prefix is added, while
	/// passing a full id would add the prefix twice.
	/// </summary>
	public void Purchase(string product){
		if(_isInitFailed){
			return;
		}
		if(PurchaseInProgress){ return; } // don't allow new purchase to be initiated until the previous one has succeeded or failed
		PurchaseInProgress= true;
		StartCoroutine(_Purchase(_prefix + product));
	}
	private IEnumerator _Purchase(string product){
		if(!_isInit){
			Init();
		}
		// Polls once per frame until OnInitialized sets the flag.
		while(!_isShopReady){
			yield return null;
		}
		m_Controller.InitiatePurchase(product);
		
	}
	
	
	
	
	/// <summary>
	/// When shop is initialized with success
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions){
		// store controllers
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
		m_Controller = controller;
		
		m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
		
		_isShopReady = true;
		_isLoaded = true;
	}
	
	
	/// <summary>
	///  When shop failed to initialized
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error){
		
		// There is no retry; Purchase returns early from now on.
		_isInitFailed = true;
		
		Debug.Log("Billing failed to initialize!");
		switch (error){
			case InitializationFailureReason.AppNotKnown:
			Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
			break;
			case InitializationFailureReason.PurchasingUnavailable:
			// Initializing Failed
			Debug.Log("Billing disabled!");
			break;
			case InitializationFailureReason.NoProductsAvailable:
			Debug.Log("No products available for purchase!");
			break;
		}
		
		_isLoaded = true;
	}
	
	/// <summary>
	/// Looks up a product by its full id and prefixes the store's localized price with a currency
	/// symbol. USD, CAD and AUD all get "$", and GBP, EUR and JPY get their own symbols. For
	/// example, a CAD product priced 1.99 returns "$1.99". Any other currency, an unknown id, or a
	/// call before the store is ready returns an empty string.
	/// </summary>
	public string GetLocalizedPrice(string id){
		if(!_isShopReady){ return string.Empty; }
		
		string[] supportedCurrencyISO = new string[]{"USD","CAD","AUD"};
		
		foreach(Product product in m_Controller.products.all){
			if(product.definition.id == id){
				for(int i = 0; i < supportedCurrencyISO.Length; i++){
					if(supportedCurrencyISO[i] == product.metadata.isoCurrencyCode){
						return "$" + product.metadata.localizedPrice;
					}
				}
				
				if(product.metadata.isoCurrencyCode == "GBP"){
					return "£" + product.metadata.localizedPrice;
				} else if(product.metadata.isoCurrencyCode == "EUR"){
					return "€" + product.metadata.localizedPrice;
				} else if(product.metadata.isoCurrencyCode == "JPY"){
					return "¥" + product.metadata.localizedPrice;
				}
				
			}
		}
		
		return string.Empty;
	}
	
	
	
	public void RestorePurchases () {
		StartCoroutine(_RestorePurchases());
	}
	private IEnumerator _RestorePurchases(){
		if(!_isInit){
			Init();
		}
		while(!_isShopReady){
			yield return null;
		}
		// The result passed to the restore callback is ignored.
		m_AppleExtensions.RestoreTransactions(result => {
			return;
		});
		yield return null;
	}
	
	
	void OnTransactionsRestored (bool success){
		
	}
	
	private void OnDeferred(Product item) {
		Debug.Log("Purchase deferred: " + item.definition.id);
	}
	
	
	
	
	/// <summary>
	/// Returning Complete tells Unity IAP that the purchase is finished and should not be delivered
	/// again.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e){
		PurchaseInProgress = false;
		// Receipt validation runs only on these players; on any other platform the reward is
		// granted without it.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXPlayer){
			try
			{
				var result = validator.Validate(e.purchasedProduct.receipt);
				
				// For informational purposes, we list the receipt(s)
				foreach (IPurchaseReceipt productReceipt in result)
				{
					Debug.Log(productReceipt.productID);
					Debug.Log(productReceipt.purchaseDate);
					Debug.Log(productReceipt.transactionID);
					
					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					if (null != google)
					{
						Debug.Log(google.purchaseState);
					}
					
					AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
					if (null != apple)
					{
						Debug.Log(apple.originalTransactionIdentifier);
						Debug.Log(apple.cancellationDate);
						Debug.Log(apple.quantity);
					}
				}
			}
			catch (IAPSecurityException)
			{
				// A receipt that fails validation is completed with no reward, and no shop screen
				// is notified.
				return PurchaseProcessingResult.Complete;
			}
		}
		string id = e.purchasedProduct.definition.id;
		
		// Ids are routed first by substring, then by exact constant. An id containing "coins" that
		// matches no constant leaves reward at 0, so nothing is credited, but the coin shop is
		// still told of a reward of 0.
		if(id.Contains("coins")){
			int reward = 0;
			switch(id){
				case PURCHASE_PRODUCT_COINS_8500: reward = 8500; break;
				case PURCHASE_PRODUCT_COINS_45000: reward = 45000; break;
				case PURCHASE_PRODUCT_COINS_120000: reward = 120000; break;
				case PURCHASE_PRODUCT_COINS_250000: reward = 250000; break;
				case PURCHASE_PRODUCT_COINS_700000: reward = 700000; break;
				case PURCHASE_PRODUCT_COINS_1600000: reward = 1600000; break;
			}
			if(reward > 0){
				// Both the spendable balance and the running total of purchased coins go up by the
				// reward.
				SessionManager.current.Coins += reward;
				SessionManager.current.CoinsPurchased += reward;
			}
			if(CoinShop.current != null){
				CoinShop.current.OnPurchaseSucceed(reward);
			}
		} else if(id.Contains("bucks")){
			int reward = 0;
			switch(id){
				case PURCHASE_PRODUCT_BUCKS_6: reward = 6; break;
				case PURCHASE_PRODUCT_BUCKS_30: reward = 30; break;
				case PURCHASE_PRODUCT_BUCKS_70: reward = 70; break;
				case PURCHASE_PRODUCT_BUCKS_160: reward = 160; break;
				case PURCHASE_PRODUCT_BUCKS_450: reward = 450; break;
				case PURCHASE_PRODUCT_BUCKS_900: reward = 900; break;
			}
			if(reward > 0){
				SessionManager.current.Bucks += reward;
				SessionManager.current.BucksPurchased += reward;
			}
			if(BucksShop.current != null){
				BucksShop.current.OnPurchaseSucceed(reward);
			}
			
			
		}
		
		return PurchaseProcessingResult.Complete;
	}
	
	
	public void OnPurchaseFailed (Product item, PurchaseFailureReason r){
		
		PurchaseInProgress = false;
		
		// Any id without "coins" is reported to the bucks shop.
		if(item.definition.id.Contains("coins")){
			if(CoinShop.current != null){
				CoinShop.current.OnPurchaseFailed(item.definition.id);
			}
		} else {
			if(BucksShop.current != null){
				BucksShop.current.OnPurchaseFailed(item.definition.id);
			}
		}
	}
	
}
