/*
 * Drives a jacket shop screen: the player picks a jacket tile, sees its level, benefits and price,
 * and can buy, upgrade or equip it. SelectedJacket is the state every method shares.
 * SetSelectedItem writes it and dims the other tiles, and ArrangeDetails then rebuilds every
 * label, button and icon from it. ArrangeDetails also reads the levels, currencies and equipped
 * jacket held in SessionManager. Buying and upgrading spend Coins or Bucks depending on the jacket
 * index, then call ArrangeDetails again so the buttons match the new level. A level of 0 means the
 * jacket is not owned, and 5 or more counts as the maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class MEWindow : MonoBehaviour
{
	public Text SelectedJacketName;
	/// <summary>
	/// Marks the equipped jacket rather than the one being viewed: only Start and EquipJacket move
	/// it.
	/// </summary>
	public RectTransform SelectedTick;
	/// <summary>
	/// Tiles indexed by jacket number 0 to 9. Each tile's GameObject name is shown as the jacket
	/// name, and the same index is used for the material arrays, Hats and the price tables.
	/// </summary>
	public Image[] Jackets;
    /// <summary>
    /// Hats[i] belongs to jacket i; null entries are allowed and UpdateHat skips them.
    /// </summary>
    public GameObject[] Hats;
	public SkinnedMeshRenderer RhinboFace;
	public SkinnedMeshRenderer RhinboShirt;

	/// <summary>
	/// Index of the jacket being viewed, which can differ from SessionManager.current.CurrentJacket
	/// until EquipJacket is called.
	/// </summary>
	private int SelectedJacket;
	public GameObject BuyButton;
	public Text BuyCost;
	public GameObject UpgradeButton;
	public Text UpgradeCost;
	public GameObject EquipButton;
	public GameObject SelectedButton;
	public GameObject MaxLevel;
	/// <summary>
	/// One bar per level; bars below the current level show UpgradeOnSprite.
	/// </summary>
	public Image[] UpgradeBars;
	public Sprite UpgradeOnSprite;
	public Sprite UpgradeOffSprite;

	public GameObject BuyEffect;
	/// <summary>
	/// CoinIcons and BuckIcons are toggled in pairs by the same index while looping over
	/// BuckIcons.Length, so CoinIcons needs at least as many entries as BuckIcons.
	/// </summary>
	public GameObject[] CoinIcons;
	public GameObject[] BuckIcons;

    /// <summary>
    /// Three benefit slots: slot 0 shows a single benefit, and slots 1 and 2 show the two benefits
    /// of a combined jacket.
    /// </summary>
    public Image[] Benefits;
    public Text[] BenefitTexts;
    /// <summary>
    /// Icons by benefit kind, as RefreshIcons pairs them: 0 magnet, 1 rage mode duration, 2 head
    /// start, 3 rage mode regeneration, 4 score booster, 5 coin multiplier.
    /// </summary>
    public Sprite[] BenefitIcons;

    /// <summary>
    /// Used only for jacket 9, which shows its score multiplier bonus here instead of in a benefit
    /// slot.
    /// </summary>
    public Text ScoreMultiplierBonusText;

	// Use this for initialization
	void Start ()
	{
		// The screen opens on the equipped jacket, so the preview starts on what the player is
		// wearing.
		SelectedJacket = SessionManager.current.CurrentJacket;
		SetSelectedItem (SelectedJacket);
		// The tick is placed at the tile's anchored position plus (30, -30), so it follows the
		// tile layout wherever the tile sits.
		SelectedTick.anchoredPosition = Jackets[SelectedJacket].GetComponent<RectTransform>().anchoredPosition + new Vector2(30, -30);
		SelectedTick.gameObject.SetActive(true);
		ArrangeDetails ();

		// Shirt and face materials are looked up by jacket index in UIManager's arrays, so those
		// arrays need an entry for every jacket.
		RhinboShirt.material = UIManager.current.JacketMaterials[SelectedJacket];
		RhinboFace.material = UIManager.current.FaceMaterials[SelectedJacket];
        UpdateHat();
	}

    /// <summary>
    /// Fills the benefit slots for SelectedJacket with the bonus values SessionManager reports for
    /// its level, using one slot or two depending on the jacket index.
    /// </summary>
    void RefreshIcons()
    {
        int level = SessionManager.current.GetJacketLevel(SelectedJacket);
        // A locked jacket (level 0) shows its level-1 bonuses, so the player sees what buying it
        // would give.
        if (level == 0) level = 1;

        int magnetBonus = SessionManager.current.GetJacketMagnetBonus(SelectedJacket, level);
        int coinMultipleBonus = SessionManager.current.GetCoinMultiplierBonus(SelectedJacket, level);
        int scoreboosterbonus = SessionManager.current.GetScoreBoosterBonus(SelectedJacket, level);
        int ragemodedurationbonus = SessionManager.current.GetJacketRageModeDurationBonus(SelectedJacket, level);
        int ragemodegenerationbonus = SessionManager.current.GetJacketRageModeGenerationBonus(SelectedJacket, level);
        int headstartbonus = SessionManager.current.GetJacketHeadStartBonus(SelectedJacket, level);
        int scoreMultiplierBonus = SessionManager.current.GetScoreMultiplierBonus(SelectedJacket, level);

        // Stays true for jackets 0 to 5 and 9; jackets 6 to 8 clear it because they show two
        // benefits.
        bool onebenefit = true;
        // 0 jacket we only need one benefit icon
        if (SelectedJacket == 0)
        {
            BenefitTexts[0].text = "+" + magnetBonus + "s";
            Benefits[0].sprite = BenefitIcons[0];
        }
        // 1 jacket - Rage Mode Duration
        if (SelectedJacket == 1)
        {
            BenefitTexts[0].text = "+" + ragemodedurationbonus + "s";
            Benefits[0].sprite = BenefitIcons[1];
        }
        // 2 jacket - Head Start Duration
        if (SelectedJacket == 2)
        {
            BenefitTexts[0].text = "+" + headstartbonus + "s";
            Benefits[0].sprite = BenefitIcons[2];
        }
        // 3 jacket - Rage Mode Regeneration
        if (SelectedJacket == 3)
        {
            BenefitTexts[0].text = "+" + ragemodegenerationbonus + "%";
            Benefits[0].sprite = BenefitIcons[3];
        }
        //  4 jacket - Score Booster
        if (SelectedJacket == 4)
        {
            BenefitTexts[0].text = "+" + scoreboosterbonus + "s";
            Benefits[0].sprite = BenefitIcons[4];
        }
        // 5 jacket - Coin Multiplier
        if (SelectedJacket == 5)
        {
            BenefitTexts[0].text = "+" + coinMultipleBonus + "s";
            Benefits[0].sprite = BenefitIcons[5];
        }
        // 6 jacket - +1 Magnet + Rage Mode level duration
        if (SelectedJacket == 6)
        {
            onebenefit = false;
            BenefitTexts[1].text = "+" + magnetBonus + "s";
            Benefits[1].sprite = BenefitIcons[0];
            BenefitTexts[2].text = "+" + ragemodedurationbonus + "s";
            Benefits[2].sprite = BenefitIcons[1];
        }
        // 7 jacket - +1 Magnet level + Coin Multiplier
        if (SelectedJacket == 7)
        {
            onebenefit = false;
            BenefitTexts[1].text = "+" + magnetBonus + "s";
            Benefits[1].sprite = BenefitIcons[0];
            BenefitTexts[2].text = "+" + coinMultipleBonus + "s";
            Benefits[2].sprite = BenefitIcons[5];
        }
        // 8 jacket - +1 Score Booster + Coin Multiplier
        if (SelectedJacket == 8)
        {
            onebenefit = false;
            BenefitTexts[1].text = "+" + scoreboosterbonus + "s";
            Benefits[1].sprite = BenefitIcons[4];
            BenefitTexts[2].text = "+" + coinMultipleBonus + "s";
            Benefits[2].sprite = BenefitIcons[5];
        }

        // Slot 0 and slots 1 and 2 are shown alternately; the texts in hidden slots are left as
        // they were.
        if (onebenefit)
        {
            Benefits[0].gameObject.SetActive(true);
            Benefits[1].gameObject.SetActive(false);
            Benefits[2].gameObject.SetActive(false);
        } else
        {
            Benefits[0].gameObject.SetActive(false);
            Benefits[1].gameObject.SetActive(true);
            Benefits[2].gameObject.SetActive(true);
        }
        // Jacket 9 matches none of the branches above, so onebenefit is still true and slot 0 is
        // switched on, then hidden here. Its bonus goes to the rich-text label instead: a bonus of
        // 6 shows a large yellow "+6" above "Score Multiplier".
        if (SelectedJacket == 9)
        {
            Benefits[0].gameObject.SetActive(false);
            ScoreMultiplierBonusText.text = "<color=yellow><size=80>+" + scoreMultiplierBonus + "</size></color>\r\nScore Multiplier";
            ScoreMultiplierBonusText.gameObject.SetActive(true);
        }
        else
        {
            ScoreMultiplierBonusText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the hat whose index equals SelectedJacket; if SelectedJacket is past the end of
    /// Hats, no hat is shown.
    /// </summary>
    void UpdateHat()
    {
        for (int i = 0; i < Hats.Length; i++)
        {
            if (Hats[i] != null)
            {
                if (SelectedJacket == i)
                {
                    Hats[i].SetActive(true);
                }
                else
                {
                    Hats[i].SetActive(false);
                }
            }
        }
    }

	/// <summary>
	/// Clicking a tile changes the preview and details, but not the equipped jacket or the tick.
	/// </summary>
	public void OnJacketClick(int index)
	{
		SetSelectedItem(index);

		// Turning BuyEffect off and then on restarts it even when it is already active.
		BuyEffect.SetActive(false);
		BuyEffect.SetActive(true);
		RhinboShirt.material = UIManager.current.JacketMaterials[SelectedJacket];
		RhinboFace.material = UIManager.current.FaceMaterials[SelectedJacket];
        UpdateHat();
	}

	/// <summary>
	/// The level is read before paying, so OnJacketUpgrade receives exactly one level higher. For
	/// example, jacket 3 at level 2 costs 8000 × 3 = 24000 coins and moves to level 3.
	/// </summary>
	public void OnUpgradeClick()
	{
		int level = SessionManager.current.GetJacketLevel(SelectedJacket);

		int price = GetUpgradePrice();

        // Jackets 7 to 9 cost Bucks and all others cost Coins; if the balance is too low, the
        // matching shop opens and nothing is spent or upgraded.
        if (IsHardCurrency(SelectedJacket))
        {
            if (SessionManager.current.Bucks < price)
            {
                UIManager.current.OpenBucksShop();
                return;
            }
            else
            {
                SessionManager.current.Bucks -= price;
            }
        }
        else
        {
            if (SessionManager.current.Coins < price)
            {
                UIManager.current.OpenCoinsShop();
                return;
            }
            else
            {
                SessionManager.current.Coins -= price;
            }
        }

		SessionManager.current.OnJacketUpgrade(SelectedJacket, (level + 1));
		SoundManager.current.PlayCashRegister ();
		// The refresh updates the bars, price and buttons for the new level; reaching level 5
		// swaps the upgrade button for the max-level badge.
		ArrangeDetails();
	}

	/// <summary>
	/// Buys the selected jacket at GetBuyPrice, with the same currency rule and shop fallback as
	/// OnUpgradeClick; the jacket is unlocked but not equipped.
	/// </summary>
	public void OnBuyClick()
	{
        if (IsHardCurrency(SelectedJacket))
        {
            if (SessionManager.current.Bucks < GetBuyPrice())
            {
                UIManager.current.OpenBucksShop();
                return;
            }
            else
            {
                SessionManager.current.Bucks -= GetBuyPrice();
            }
        }
        else
        {
            if (SessionManager.current.Coins < GetBuyPrice())
            {
                UIManager.current.OpenCoinsShop();
                return;
            }
            else
            {
                SessionManager.current.Coins -= GetBuyPrice();
            }
        }

		// ArrangeDetails then reads the level again, and any nonzero level replaces the Buy button
		// with Equip or Selected.
		SessionManager.current.OnJacketUnlock(SelectedJacket);
		SoundManager.current.PlayCashRegister ();
		ArrangeDetails ();
	}

	public void EquipJacket()
	{
		// CurrentJacket is written before SetSelectedItem so that ArrangeDetails treats this
		// jacket as equipped and shows Selected instead of Equip.
		SessionManager.current.CurrentJacket = SelectedJacket;
		SetSelectedItem(SelectedJacket);
		// Moving the tick here is what marks the newly worn jacket on the grid.
		SelectedTick.anchoredPosition = Jackets[SelectedJacket].GetComponent<RectTransform>().anchoredPosition + new Vector2(30, -30);
        SelectedTick.gameObject.SetActive(true);
        ArrangeDetails ();

		BuyEffect.SetActive(false);
		BuyEffect.SetActive(true);
		RhinboShirt.material = UIManager.current.JacketMaterials[SelectedJacket];
		RhinboFace.material = UIManager.current.FaceMaterials[SelectedJacket];
        UpdateHat();
		SoundManager.current.PlayEquipJacket ();
	}

	/// <summary>
	/// Shows tile index at full opacity and every other tile at half, keeping each tile's RGB, then
	/// rebuilds the details.
	/// </summary>
	void SetSelectedItem(int index)
	{
		SelectedJacket = index;

		for (int i = 0; i < Jackets.Length; i++)
		{
			Color c = Jackets[i].color;
			if (index == i)
				c.a = 1f;
			else
				c.a = 0.5f;
			Jackets[i].color = c;
		}

		ArrangeDetails ();
	}

	/// <summary>
	/// Rebuilds the whole detail panel from SelectedJacket and SessionManager; Start, selecting,
	/// buying, upgrading and equipping all end up here.
	/// </summary>
	void ArrangeDetails()
	{
		SelectedJacketName.text = Jackets[SelectedJacket].name;
		int level = SessionManager.current.GetJacketLevel(SelectedJacket);
		// Bar i is lit when i < level; level 3 lights bars 0, 1 and 2 and leaves the rest off.
		for (int i = 0; i < UpgradeBars.Length; i++)
		{
			if (i >= level)
				UpgradeBars[i].sprite = UpgradeOffSprite;
			else
				UpgradeBars[i].sprite = UpgradeOnSprite;
		}

		// Level 0 hides both the upgrade button and the max-level badge, levels 1 to 4 show the
		// upgrade button, and 5 or more show the badge.
		if (level == 0)
		{
			UpgradeButton.SetActive(false);
			MaxLevel.SetActive(false);
		} else
		{
			if (level >= 5)
			{
				UpgradeButton.SetActive(false);
				MaxLevel.SetActive(true);
			} else
			{
				UpgradeButton.SetActive(true);
				MaxLevel.SetActive(false);
			}
		}

		// Exactly one of Buy, Equip and Selected is shown: Buy when the jacket is not owned,
		// Selected when it is the equipped jacket, Equip otherwise.
		if (level == 0)
		{
			BuyButton.SetActive(true);
			EquipButton.SetActive(false);
			SelectedButton.SetActive(false);
		} else
		{
			if (SelectedJacket == SessionManager.current.CurrentJacket)
			{
				BuyButton.SetActive(false);
				EquipButton.SetActive(false);
				SelectedButton.SetActive(true);
			} else
			{
				BuyButton.SetActive(false);
				EquipButton.SetActive(true);
				SelectedButton.SetActive(false);
			}
		}


		BuyCost.text = "x" + GetBuyPrice().ToString ();

		// Jacket 0 at level 1 upgrades for 0, which is shown as FREE instead of x0.
		if (GetUpgradePrice () == 0)
			UpgradeCost.text = "FREE";
		else
			UpgradeCost.text = "x" + GetUpgradePrice().ToString ();

        // The jacket's currency also decides which price icon each slot shows: BuckIcons for
        // jackets 7 to 9, CoinIcons otherwise.
        if (IsHardCurrency(SelectedJacket))
        {
            for (int i = 0; i < BuckIcons.Length; i++)
            {
                BuckIcons[i].SetActive(true);
                CoinIcons[i].SetActive(false);
            }
        } else
        {
            for (int i = 0; i < BuckIcons.Length; i++)
            {
                BuckIcons[i].SetActive(false);
                CoinIcons[i].SetActive(true);
            }
        }

        RefreshIcons();
    }

    /// <summary>
    /// Fixed prices by jacket index. Jackets 7 to 9 are priced in Bucks, so 15 there means 15
    /// Bucks. Jacket 0 and any index outside 1 to 9 return 0.
    /// </summary>
    int GetBuyPrice()
	{
		if (SelectedJacket == 1)
			return 2000;
		else if (SelectedJacket == 2)
			return 4000;
		else if (SelectedJacket == 3)
			return 8000;
		else if (SelectedJacket == 4)
            return 25000;
        else if (SelectedJacket == 5)
            return 50000;
        else if (SelectedJacket == 6)
            return 75000;
        else if (SelectedJacket == 7)
            return 15;
        else if (SelectedJacket == 8)
            return 30;
        else if (SelectedJacket == 9)
            return 50;

		return 0;
	}

    /// <summary>
    /// True only for indexes 7, 8 and 9; it takes an index argument, so callers can ask about any
    /// jacket, not just the selected one.
    /// </summary>
    public bool IsHardCurrency(int _jacketIndex)
    {
        if (_jacketIndex >= 7 && _jacketIndex <= 9)
            return true;
        return false;
    }

	/// <summary>
	/// Jacket 0 has its own curve: level 1 costs 0, then 2000 × level (level 2 is 4000, level 4 is
	/// 8000). Every other jacket costs its buy price × (level + 1); jacket 1 at level 1 costs 2000
	/// × 2 = 4000 coins, and jacket 8 at level 2 costs 30 × 3 = 90 Bucks.
	/// </summary>
	public int GetUpgradePrice()
	{
		int level = SessionManager.current.GetJacketLevel(SelectedJacket);

        if (SelectedJacket == 0)
        {
            if (level == 1)
                return 0;

            return (2000 * level);
        } else
        {
            return (GetBuyPrice() * (level + 1));
        }
	}

    /// <summary>
    /// Returns the entry at index level, clamped to 0..4, so an unowned jacket gets the first entry
    /// and a level-5 one the last. For example, jacket 3 at level 2 gives "Rage mode regens 30%
    /// faster".
    /// </summary>
    public string GetUpgradeDescription()
    {
        int level = Mathf.Clamp(SessionManager.current.GetJacketLevel(SelectedJacket), 0, 4);

        // Each array is numbered one above the jacket index it serves: jacket_2 is used for
        // SelectedJacket 1, and jacket_1 is the fallback for 0 and any unmatched index.
        string[] jacket_1 = new string[]
        {
            "Magnet lasts 1 second longer",
            "Magnet lasts 3 seconds longer",
            "Magnet lasts 5 seconds longer",
            "Magnet lasts 7 seconds longer",
            "Magnet lasts 10 seconds longer"
        };

        string[] jacket_2 = new string[]
        {
            "Rage Mode lasts 1 second longer",
            "Rage Mode lasts 3 seconds longer",
            "Rage Mode lasts 5 seconds longer",
            "Rage Mode lasts 7 seconds longer",
            "Rage Mode lasts 10 seconds longer"
        };

        string[] jacket_3 = new string[]
        {
            "Headstart lasts 1 second longer",
            "Headstart lasts 3 seconds longer",
            "Headstart lasts 5 seconds longer",
            "Headstart lasts 7 seconds longer",
            "Headstart lasts 10 seconds longer"
        };

        string[] jacket_4 = new string[]
        {
            "Rage mode regens 10% faster",
            "Rage mode regens 20% faster",
            "Rage mode regens 30% faster",
            "Rage mode regens 40% faster",
            "Rage mode regens 50% faster"
        };

        string[] jacket_5 = new string[]
        {
            "Score Booster lasts 1 second longer",
            "Score Booster lasts 3 seconds longer",
            "Score Booster lasts 5 seconds longer",
            "Score Booster lasts 7 seconds longer",
            "Score Booster lasts 10 seconds longer"
        };

        string[] jacket_6 = new string[]
        {
            "Coin Multiplier lasts 1 second longer",
            "Coin Multiplier lasts 3 seconds longer",
            "Coin Multiplier lasts 5 seconds longer",
            "Coin Multiplier lasts 7 seconds longer",
            "Coin Multiplier lasts 10 seconds longer"
        };

        string[] jacket_7 = new string[]
        {
            "Magnet and Rage Mode lasts 1 second longer",
            "Magnet and Rage Mode lasts 3 seconds longer",
            "Magnet and Rage Mode lasts 5 seconds longer",
            "Magnet and Rage Mode lasts 7 seconds longer",
            "Magnet and Rage Mode lasts 10 seconds longer"
        };

        string[] jacket_8 = new string[]
        {
            "Magnet and Coin Multiplier lasts 1 second longer",
            "Magnet and Coin Multiplier lasts 3 seconds longer",
            "Magnet and Coin Multiplier lasts 5 seconds longer",
            "Magnet and Coin Multiplier lasts 7 seconds longer",
            "Magnet and Coin Multiplier lasts 10 seconds longer"
        };

        string[] jacket_9 = new string[]
        {
            "Score Booster and Coin Multiplier lasts 1 second longer",
            "Score Booster and Coin Multiplier lasts 3 seconds longer",
            "Score Booster and Coin Multiplier lasts 5 seconds longer",
            "Score Booster and Coin Multiplier lasts 7 seconds longer",
            "Score Booster and Coin Multiplier lasts 10 seconds longer"
        };

        string[] jacket_10 = new string[]
        {
            "+3 Score Multiplier",
            "+6 Score Multiplier",
            "+9 Score Multiplier",
            "+12 Score Multiplier",
            "+15 Score Multiplier"
        };

        if (SelectedJacket == 1)
            return jacket_2[level];

        if (SelectedJacket == 2)
            return jacket_3[level];

        if (SelectedJacket == 3)
            return jacket_4[level];

        if (SelectedJacket == 4)
            return jacket_5[level];

        if (SelectedJacket == 5)
            return jacket_6[level];

        if (SelectedJacket == 6)
            return jacket_7[level];

        if (SelectedJacket == 7)
            return jacket_8[level];

        if (SelectedJacket == 8)
            return jacket_9[level];

        if (SelectedJacket == 9)
            return jacket_10[level];

        return jacket_1[level];
    }
}
