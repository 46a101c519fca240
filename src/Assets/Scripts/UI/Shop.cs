/*
 * Runs the coin shop for five upgrade tracks, each capped at level 6, and three consumables, each
 * capped at 99. Every purchase handler follows the same steps: check the cap, look up the price in
 * GameSettings, and open the coins shop if coins run short. Otherwise it takes the coins, raises
 * the count in SessionManager, plays a sound, refreshes the display and tells MissionManager.
 * RefreshUpgrades and RefreshInventory rebuild the whole display from SessionManager state. Both
 * run on OnEnable, and each handler calls the one that matches its kind, so the display always
 * follows the session values.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour 
{
	/// <summary>
	/// One pip Image per level; the number of lit pips equals the current level.
	/// </summary>
	public Image[] MagnetUpgradeLevels;
	public Text MagnetUpgradeCostText;
	public GameObject MagnetMaxLevel;
	public GameObject MagnetUpgradeButton;

	public Image[] RageModelUpgradeLevels;
	public Text RageModeUpgradeCostText;
	public GameObject RageModeMaxLevel;
	public GameObject RageModeUpgradeButton;

	public Image[] CoinMultiplayerUpgradeLevels;
	public Text CoinMultiplayerUpgradeCostText;
	public GameObject CoinMultiplayerMaxLevel;
	public GameObject CoinMultiplayerUpgradeButton;

	public Image[] HeadStartUpgradeLevels;
	public Text HeadStartUpgradeCostText;
	public GameObject HeadStartMaxLevel;
	public GameObject HeadStartUpgradeButton;

	public Image[] ScoreBoosterUpgradeLevels;
	public Text ScoreBoosterUpgradeCostText;
	public GameObject ScoreBoosterMaxLevel;
	public GameObject ScoreBoosterUpgradeButton;

	/// <summary>
	/// Each consumable row has a count label, a buy button, a "full" marker and a price label.
	/// </summary>
	public Text HeadStartAlreadyHavetext;
	public GameObject HeadStartBuyButton;
	public GameObject HeadStartFull;
	public Text HeadStartBuyPriceText;

	public Text InstarageAlreadyHaveText;
	public GameObject InstarageBuyButton;
	public GameObject InstarageFull;
	public Text InstarageBuyPriceText;

	public Text ScoreBoosterAlreadyHaveText;
	public GameObject ScoreBoosterBuyButton;
	public GameObject ScoreBoosterFull;
	public Text ScoreBoosterBuyPriceText;

	public Sprite LevelOnSprite;
	public Sprite LevelOffSprite;

	void OnEnable()
	{
		RefreshUpgrades();
		RefreshInventory();
	}

	public void OnMagnetUpgradeClick()
	{
		// Level 6 is the cap; RefreshUpgrades hides the button at the same level.
		if (SessionManager.current.MagnetLevel >= 6) return;

		// The price is looked up with the level before the increment, so going from level 2 to 3
		// costs GetMagnetUpgradeCosts(2).
		int _upgradeCosts = GameSettings.current.GetMagnetUpgradeCosts(SessionManager.current.MagnetLevel);

		// When coins are short, nothing changes and the coins shop opens instead.
		if (SessionManager.current.Coins < _upgradeCosts)
		{
			UIManager.current.OpenCoinsShop();
			return;
		}

		// Coins are taken off before the level goes up; both values live in SessionManager.
		SessionManager.current.Coins -= _upgradeCosts;
		SessionManager.current.MagnetLevel++;

		SoundManager.current.PlayCashRegister();
		
		RefreshUpgrades();

		// Missions are told about the upgrade only after the display refresh, using the key
		// "Magnet".
		MissionManager.current.OnUpgradeBooster( "Magnet");
	}
	
	public void OnRageModeUpgradeClick()
	{
		// Same steps as the magnet upgrade; the mission key is "RageMode".
		if (SessionManager.current.RageModeLevel >= 6) return;
		
		int _upgradeCosts = GameSettings.current.GetRageModeUpgradeCosts(SessionManager.current.RageModeLevel);
		
		if (SessionManager.current.Coins < _upgradeCosts)
		{
			UIManager.current.OpenCoinsShop();
			return;
		}
		
		SessionManager.current.Coins -= _upgradeCosts;
		SessionManager.current.RageModeLevel++;
		
		SoundManager.current.PlayCashRegister();
		
		RefreshUpgrades();
		MissionManager.current.OnUpgradeBooster( "RageMode");
	}

	public void OnCoinMultiplayerUpgradeClick()
	{
		// Same steps; note that the mission key sent below is "CoinMultiplier".
		if (SessionManager.current.CoinMultiplayerLevel >= 6) return;
		
		int _upgradeCosts = GameSettings.current.GetCoinMultiplayerUpgradeCosts(SessionManager.current.CoinMultiplayerLevel);
		
		if (SessionManager.current.Coins < _upgradeCosts)
		{
			UIManager.current.OpenCoinsShop();
			return;
		}
		
		SessionManager.current.Coins -= _upgradeCosts;
		SessionManager.current.CoinMultiplayerLevel++;
		
		SoundManager.current.PlayCashRegister();
		
		RefreshUpgrades();
		MissionManager.current.OnUpgradeBooster( "CoinMultiplier");
	}

	public void OnHeadStartUpgradeClick()
	{
		// Same steps; the mission key is "HeadStart".
		if (SessionManager.current.HeadStartLevel >= 6) return;
		
		int _upgradeCosts = GameSettings.current.GetHeadStartUpgradeCosts(SessionManager.current.HeadStartLevel);
		
		if (SessionManager.current.Coins < _upgradeCosts)
		{
			UIManager.current.OpenCoinsShop();
			return;
		}
		
		SessionManager.current.Coins -= _upgradeCosts;
		SessionManager.current.HeadStartLevel++;
		
		SoundManager.current.PlayCashRegister();
		
		RefreshUpgrades();
		MissionManager.current.OnUpgradeBooster( "HeadStart");
	}

	public void OnScoreBoosterUpgradeClick()
	{
		// Same steps; the mission key is "ScoreBooster".
		if (SessionManager.current.ScoreBoosterLevel >= 6) return;
		
		int _upgradeCosts = GameSettings.current.GetScoreBoosterUpgradeCosts(SessionManager.current.ScoreBoosterLevel);
		
		if (SessionManager.current.Coins < _upgradeCosts)
		{
			UIManager.current.OpenCoinsShop();
			return;
		}
		
		SessionManager.current.Coins -= _upgradeCosts;
		SessionManager.current.ScoreBoosterLevel++;
		
		SoundManager.current.PlayCashRegister();
		
		RefreshUpgrades();
		
		MissionManager.current.OnUpgradeBooster( "ScoreBooster");
	}

	public void OnHeadStartBuyClick()
	{
		// Stock is capped at 99; RefreshInventory swaps in the "full" marker at the same count.
		if (SessionManager.current.HeadStarts >= 99) return;

		// A flat price that does not depend on how many are owned.
		int	price = GameSettings.current.HeadStartBuyPrice;

		if (SessionManager.current.Coins < price)
		{
			UIManager.current.OpenCoinsShop();
			return;
		}

		SessionManager.current.Coins -= price;
		SessionManager.current.HeadStarts++;
		
		SoundManager.current.PlayCashRegister();

		// The buy-mission key here is "Headstart", which is cased differently from the upgrade key
		// "HeadStart".
		MissionManager.current.OnBuyBooster("Headstart");

		RefreshInventory();
	}

	public void OnInstaRageBuyClick()
	{
		if (SessionManager.current.InstaRages >= 99) return;
		
		int	price = GameSettings.current.InstaRageBuyPrice;
		
		if (SessionManager.current.Coins < price)
		{
			UIManager.current.OpenCoinsShop();
			return;
		}
		
		SessionManager.current.Coins -= price;
		SessionManager.current.InstaRages++;
		
		SoundManager.current.PlayCashRegister();
		
		// This is the only buy that also updates the in-game counter through UIManager. It
		// refreshes before notifying missions, while the other two buys notify first.
		RefreshInventory();
		UIManager.current.UpdateInstarageCounterText();
		MissionManager.current.OnBuyBooster("Instarage");
	}

	public void OnScoreBoosterBuyClick()
	{
		if (SessionManager.current.ScoreBoosters >= 99) return;
		
		int	price = GameSettings.current.ScoreBoosterBuyPrice;
		
		if (SessionManager.current.Coins < price)
		{
			UIManager.current.OpenCoinsShop();
			return;
		}
		
		SessionManager.current.Coins -= price;
		SessionManager.current.ScoreBoosters++;
		
		SoundManager.current.PlayCashRegister();

		// The buy-mission key here is "Score", not "ScoreBooster".
		MissionManager.current.OnBuyBooster("Score");

		RefreshInventory();
	}
	
	//Refresh upgrades items
	void RefreshUpgrades()
	{
		for (int i = 0; i < MagnetUpgradeLevels.Length; i++)
		{
			// Index i is lit when i is at most level minus 1. For example, level 3 lights indices
			// 0, 1 and 2, and level 0 lights none.
			if (i <= SessionManager.current.MagnetLevel - 1)
			{
				MagnetUpgradeLevels[i].sprite = LevelOnSprite;
			}
			else
			{
				MagnetUpgradeLevels[i].sprite = LevelOffSprite;
			}
		}
		// The cost text is written even at max level, with level 6 passed to the cost lookup; the
		// check below then hides it.
		MagnetUpgradeCostText.text = GameSettings.current.GetMagnetUpgradeCosts(SessionManager.current.MagnetLevel).ToString("N0");
		// There is no else branch, so this method never shows the button again after reaching the
		// cap; only the initial scene state shows it.
		if (SessionManager.current.MagnetLevel >= 6)
		{
			MagnetUpgradeCostText.gameObject.SetActive(false);
			MagnetUpgradeButton.SetActive(false);
			MagnetMaxLevel.SetActive(true);
		}

		for (int i = 0; i < RageModelUpgradeLevels.Length; i++)
		{
			if (i <= SessionManager.current.RageModeLevel - 1)
			{
				RageModelUpgradeLevels[i].sprite = LevelOnSprite;
			}
			else
			{
				RageModelUpgradeLevels[i].sprite = LevelOffSprite;
			}
		}
		RageModeUpgradeCostText.text = GameSettings.current.GetRageModeUpgradeCosts(SessionManager.current.RageModeLevel).ToString("N0");
		if (SessionManager.current.RageModeLevel >= 6)
		{
			RageModeUpgradeCostText.gameObject.SetActive(false);
			RageModeUpgradeButton.SetActive(false);
			RageModeMaxLevel.SetActive(true);
		}

		for (int i = 0; i < CoinMultiplayerUpgradeLevels.Length; i++)
		{
			if (i <= SessionManager.current.CoinMultiplayerLevel - 1)
			{
				CoinMultiplayerUpgradeLevels[i].sprite = LevelOnSprite;
			}
			else
			{
				CoinMultiplayerUpgradeLevels[i].sprite = LevelOffSprite;
			}
		}
		CoinMultiplayerUpgradeCostText.text = GameSettings.current.GetCoinMultiplayerUpgradeCosts(SessionManager.current.CoinMultiplayerLevel).ToString("N0");
		if (SessionManager.current.CoinMultiplayerLevel >= 6)
		{
			CoinMultiplayerUpgradeCostText.gameObject.SetActive(false);
			CoinMultiplayerUpgradeButton.SetActive(false);
			CoinMultiplayerMaxLevel.SetActive(true);
		}

		for (int i = 0; i < HeadStartUpgradeLevels.Length; i++)
		{
			if (i <= SessionManager.current.HeadStartLevel - 1)
			{
				HeadStartUpgradeLevels[i].sprite = LevelOnSprite;
			}
			else
			{
				HeadStartUpgradeLevels[i].sprite = LevelOffSprite;
			}
		}
		HeadStartUpgradeCostText.text = GameSettings.current.GetHeadStartUpgradeCosts(SessionManager.current.HeadStartLevel).ToString("N0");
		if (SessionManager.current.HeadStartLevel >= 6)
		{
			HeadStartUpgradeCostText.gameObject.SetActive(false);
			HeadStartUpgradeButton.SetActive(false);
			HeadStartMaxLevel.SetActive(true);
		}

		for (int i = 0; i < ScoreBoosterUpgradeLevels.Length; i++)
		{
			if (i <= SessionManager.current.ScoreBoosterLevel - 1)
			{
				ScoreBoosterUpgradeLevels[i].sprite = LevelOnSprite;
			}
			else
			{
				ScoreBoosterUpgradeLevels[i].sprite = LevelOffSprite;
			}
		}
		ScoreBoosterUpgradeCostText.text = GameSettings.current.GetScoreBoosterUpgradeCosts(SessionManager.current.ScoreBoosterLevel).ToString("N0");
		if (SessionManager.current.ScoreBoosterLevel >= 6)
		{
			ScoreBoosterUpgradeCostText.gameObject.SetActive(false);
			ScoreBoosterUpgradeButton.SetActive(false);
			ScoreBoosterMaxLevel.SetActive(true);
		}
	}
	
	//Refresh inventory items
	void RefreshInventory()
	{
		// "N0" formats the price with group separators and no decimals, for example 12500 shows as
		// 12,500.
		HeadStartBuyPriceText.text = GameSettings.current.HeadStartBuyPrice.ToString("N0");
		// Uses a rich-text color tag, so the Text component needs rich text enabled to show the
		// count in yellow.
		HeadStartAlreadyHavetext.text = "You have: <color=yellow>" + SessionManager.current.HeadStarts + "</color>";
		// Unlike the upgrades, this branch has an else, so the buy button comes back if the stock
		// drops below 99.
		if (SessionManager.current.HeadStarts >= 99)
		{
			HeadStartFull.SetActive(true);
			HeadStartBuyButton.SetActive(false);
			HeadStartBuyPriceText.gameObject.SetActive(false);
		}
		else
		{
			HeadStartFull.SetActive(false);
			HeadStartBuyButton.SetActive(true);
			HeadStartBuyPriceText.gameObject.SetActive(true);
		}

		InstarageBuyPriceText.text = GameSettings.current.InstaRageBuyPrice.ToString("N0");
		InstarageAlreadyHaveText.text = "You have: <color=yellow>" + SessionManager.current.InstaRages + "</color>";
		if (SessionManager.current.InstaRages >= 99)
		{
			InstarageFull.SetActive(true);
			InstarageBuyButton.SetActive(false);
			InstarageBuyPriceText.gameObject.SetActive(false);
		}
		else
		{
			InstarageFull.SetActive(false);
			InstarageBuyButton.SetActive(true);
			InstarageBuyPriceText.gameObject.SetActive(true);
		}

		ScoreBoosterBuyPriceText.text = GameSettings.current.ScoreBoosterBuyPrice.ToString("N0");
		ScoreBoosterAlreadyHaveText.text = "You have: <color=yellow>" + SessionManager.current.ScoreBoosters + "</color>";
		if (SessionManager.current.ScoreBoosters >= 99)
		{
			ScoreBoosterFull.SetActive(true);
			ScoreBoosterBuyButton.SetActive(false);
			ScoreBoosterBuyPriceText.gameObject.SetActive(false);
		}
		else
		{
			ScoreBoosterFull.SetActive(false);
			ScoreBoosterBuyButton.SetActive(true);
			ScoreBoosterBuyPriceText.gameObject.SetActive(true);
		}
	}
}
