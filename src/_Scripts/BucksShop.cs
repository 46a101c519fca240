using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BucksShop : MonoBehaviour
{
	public static BucksShop current;
	
	public Text[] BuckPrices;
	public Text[] BuckAmounts;
	
	public GameObject ConnectingWindow;
	public Text ConnectingText;
	public GameObject ShopWindow;
	
	public GameObject BucksShopButton;
	public GameObject CoinsShopButton;
	public GameObject BackButton;
	
	private bool isPurchasing;
	
	private int[] BuckShopAmounts = {6, 30, 70, 160, 450, 900};
	private float[] BuckShopUSDPrices = {0.99f, 4.99f, 9.99f, 19.99f, 49.99f, 89.99f};
	
	#region Init;
	
	void OnEnable()
	{
		current = this;
		
		if (ShopManager.current._isShopReady)
		{
			LocalizePrices();
			
			ConnectingText.gameObject.SetActive(false);
			ShopWindow.SetActive(true);
		}
		else
		{
			StartCoroutine(_ConnectShop());
		}
	}
	
	IEnumerator _ConnectShop()
	{
		ConnectingText.text = "Connecting, please wait...";
		
		ShopWindow.SetActive(false);
		ConnectingWindow.SetActive(true);
		
		BucksShopButton.SetActive(false);
		CoinsShopButton.SetActive(false);
		
		BackButton.SetActive(false);
		
		ShopManager.current.Init();
		
		float start = Time.time;
		
		while (!ShopManager.current._isShopReady && !ShopManager.current._isInitFailed && Time.time - start < 10f)
		{
			yield return null;
		}
		
		if (ShopManager.current._isShopReady)
		{
			LocalizePrices();
			
			ShopWindow.SetActive(true);
			ConnectingWindow.SetActive(false);
			
			BucksShopButton.SetActive(true);
			CoinsShopButton.SetActive(true);
		}
		else
		{
			ConnectingText.text = "Connection failed!";
		}
		
		BackButton.SetActive(true);
		
		yield return null;
	}
	
	void LocalizePrices()
	{
		for (int i = 0; i < BuckShopAmounts.Length; i++)
		{
			BuckAmounts[i].text = BuckShopAmounts[i].ToString("N0");
			
			string _price = ShopManager.current.GetLocalizedPrice(ShopManager.current._prefix + BuckShopAmounts[i] + "bucks");
			if (_price == string.Empty)
			{
				_price = "$" + BuckShopUSDPrices[i];
			}
			BuckPrices[i].text = _price;
		}
	}
	#endregion;
	
	#region Purchase;

	public void PurchaseBucks(int index)
	{
		if (isPurchasing)
			return;
		
		
		SoundManager.current.PlayTapSound();
		isPurchasing = true;
		ShopWindow.SetActive(false);
		BackButton.SetActive(false);
		CoinsShopButton.SetActive(false);
		BucksShopButton.SetActive(false);
		ConnectingText.gameObject.SetActive(true);
		ConnectingText.text = "Purchasing, please wait...";
		ConnectingWindow.SetActive(true);
		ShopManager.current.Purchase(BuckShopAmounts[index] + "bucks");
		
	}
	
	public void OnPurchaseSucceed(int _bucks)
	{
		SoundManager.current.PlayCashRegister();
		ConnectingWindow.SetActive(false);
		isPurchasing = false;
		ShopWindow.SetActive(true);
		BackButton.SetActive(true);
		CoinsShopButton.SetActive(true);
		BucksShopButton.SetActive(true);
		
		for (int i = 0; i < BuckShopAmounts.Length; i++)
		{
			if (BuckShopAmounts[i] == _bucks)
			{
				SessionManager.current.TotalPurchases += BuckShopUSDPrices[i];
			}
		}
	}
	
	public void OnPurchaseFailed(string product)
	{
		isPurchasing = false;
		ConnectingText.gameObject.SetActive(true);
		ConnectingText.text = "Purchased failed!";
		BackButton.SetActive(true);
	}
	
	#endregion;
}
