using UnityEngine;

public class GameSettings : MonoBehaviour
{
	public static GameSettings current;
	
	public const string Google_Public_Key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	public const string APIHashKey = "YOUR_API_HASH_KEY";
	
	public int HeadStartBuyPrice = 2000;
	public int InstaRageBuyPrice = 1500;
	public int ScoreBoosterBuyPrice = 1000;
	
	//Seconds, by level 1..6
	private int[] MagnetDurations = {10, 12, 14, 16, 18, 20};
	private int[] CoinMultiplayerDurations = {10, 12, 14, 16, 18, 20};
	private int[] ScoreBoosterDurations = {10, 12, 14, 16, 18, 20};
	private int[] RageModeDurations = {5, 6, 7, 8, 9, 10};
	private int[] HeadStartDurations = {5, 6, 7, 8, 9, 10};
	
	//Coins to upgrade from a level to the next
	private int[] UpgradeCosts = {500, 1000, 2500, 5000, 10000, 20000};
	
	void Awake()
	{
		current = this;
	}
	
	int ByLevel(int[] values, int level)
	{
		return values[Mathf.Clamp(level, 1, values.Length) - 1];
	}
	
	public int GetMagnetDuration(int level) { return ByLevel(MagnetDurations, level); }
	public int GetCoinMultiplayerDuration(int level) { return ByLevel(CoinMultiplayerDurations, level); }
	public int GetScoreBoosterDuration(int level) { return ByLevel(ScoreBoosterDurations, level); }
	public int GetRageModeDuration(int level) { return ByLevel(RageModeDurations, level); }
	public int GetHeadStartDuration(int level) { return ByLevel(HeadStartDurations, level); }
	
	public int GetMagnetUpgradeCosts(int level) { return ByLevel(UpgradeCosts, level); }
	public int GetRageModeUpgradeCosts(int level) { return ByLevel(UpgradeCosts, level); }
	public int GetCoinMultiplayerUpgradeCosts(int level) { return ByLevel(UpgradeCosts, level); }
	public int GetHeadStartUpgradeCosts(int level) { return ByLevel(UpgradeCosts, level); }
	public int GetScoreBoosterUpgradeCosts(int level) { return ByLevel(UpgradeCosts, level); }
}
