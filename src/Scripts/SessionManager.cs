/*
 * Keeps player progress and session statistics in one persistent singleton. It loads them from
 * DataManager when it first wakes and saves them on pause, on quit and on a new best score. Each
 * frame it adds run time and turns distance gained by Rhinbo into score, and it passes score and
 * distance on to MissionManager. Jacket bonus tables add to the GameSettings upgrade durations to
 * give power-up times, based on the equipped jacket and its stored level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SessionManager : MonoBehaviour
{
	/// <summary>
	/// Only the first instance is kept; any later copy destroys itself in Awake.
	/// </summary>
	public static SessionManager current;
    public bool RateDisplayed;
	public int Sessions, SaveMeUsed, InterstitialAdViews, VideoAdViews, BestScore, SessionBestScore, GamePlays, SessionCoins, SessionBoosterUse, LifeTimeCoins, CoinsPurchased, BucksPurchased, ScoreBoosters, CurrentJacket;
	public int MagnetLevel = 1, RageModeLevel = 1, CoinMultiplayerLevel = 1, HeadStartLevel = 1, ScoreBoosterLevel = 1, ScoreMultiplayerLevel = 1;
	public float SessionLength, TotalSessionLength, TotalRunTime, GameScore, AverageScore, TotalPurchases;
	float _lastDistance;
	bool IsInit;
	/// <summary>
	/// The five backing fields hold their value plus _offset. _headstarts is public and so exposes
	/// the offset value, not the count.
	/// </summary>
	int _coins, _bucks, _instarages, _keycards, _offset = 294;
	public int _headstarts;
	public bool IsTutorialCompleted;
	public int Score1, Score2, Score3;

	/// <summary>
	/// The first instance turns off screen sleep, caps the frame rate at 60, survives scene loads,
	/// loads saved data and subscribes to sceneLoaded.
	/// </summary>
	private void Awake()
	{
		if (current == null)
		{
			if (IsInit == false)
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				Application.targetFrameRate = 60;
				IsInit = true;
				current = this;
				DontDestroyOnLoad(gameObject);
				LoadData();
				SceneManager.sceneLoaded += OnSceneLoaded;
			}
		}
		else
		{
			// A copy created when a scene reloads removes its whole GameObject.
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// A value of 10 is stored as 304 and read back as 10. Arithmetic such as Coins += 5 goes
	/// through both accessors.
	/// </summary>
	public int Coins { get { return _coins - _offset; } set { _coins = value + _offset; } }
	public int Bucks { get { return _bucks - _offset; } set { _bucks = value + _offset; } }
	public int InstaRages { get { return _instarages - _offset; } set { _instarages = value + _offset; } }
	public int HeadStarts { get { return _headstarts - _offset; } set { _headstarts = value + _offset; } }
	public int KeyCards { get { return _keycards - _offset; } set { _keycards = value + _offset; } }

	/// <summary>
	/// Clears per-run counters on every scene load, the same reset that OnGameOver does.
	/// </summary>
	void OnSceneLoaded(Scene _scene, LoadSceneMode _mode)
	{
		SessionCoins = 0;

		GameScore = 0;
		SessionBoosterUse = 0;
	}

	/// <summary>
	/// Session time always counts up, but run time and score count only while UIManager exists.
	/// </summary>
	private void Update()
	{
		float deltaTime = Time.deltaTime;
		SessionLength += deltaTime;
		TotalSessionLength += deltaTime;

		if (UIManager.current != null)
		{
			if (UIManager.current.GameScreen == UIManager.GameScreens.Game)
			{
				TotalRunTime += deltaTime;
			}

			// The delta comes from the last sampled distance, so it works whatever distance the
			// run started at.
			var distanceDelta = Rhinbo.current.Distance - _lastDistance;
			_lastDistance = Rhinbo.current.Distance;

			// A drop in distance, for example on a restart, gives a negative delta that is
			// ignored, while _lastDistance still resyncs to the new value.
			if (distanceDelta > 0)
			{				
				// Four distance units make one point before the multiplier. Moving 8 units at
				// multiplier level 2 adds (8 / 4) * 2 = 4 points.
				var deltaScore = (distanceDelta / 4) * UIManager.current.GetScoreMultiplayerLevel();
				GameScore += deltaScore;
				MissionManager.current.OnScore(deltaScore);
				MissionManager.current.OnRunDistance(distanceDelta);
			}
		}
	}

	private void OnApplicationQuit()
	{
		SaveData();
	}
    
	/// <summary>
	/// Saves only when the app is paused, not when it resumes.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			SaveData();
		}
	}

	public void LoadData()
	{
		BestScore = DataManager.GetInt("BestScore", 0);
		GamePlays = DataManager.GetInt("GamePlays", 0);
		AverageScore = DataManager.GetFloat("AverageScore", 0f);
		TotalSessionLength = DataManager.GetFloat("TotalSessionLength", 0f);
		TotalRunTime = DataManager.GetFloat("TotalRunTime", 0f);
		// Sessions is raised on each load, so the saved count includes the current session.
		Sessions = DataManager.GetInt("Sessions", 0) + 1;
		InterstitialAdViews = DataManager.GetInt("InterstitialAdViews", 0);
		VideoAdViews = DataManager.GetInt("VideoAdViews", 0);
		LifeTimeCoins = DataManager.GetInt("LifeTimeCoins", 0);
		TotalPurchases = DataManager.GetFloat("TotalPurchases", 0f);
		SaveMeUsed = DataManager.GetInt("SaveMeUsed", 0);
		Coins = DataManager.GetInt("Coins", 0);
		CoinsPurchased = DataManager.GetInt("CoinsPurchased", 0);
		Bucks = DataManager.GetInt("Bucks", 0);
		BucksPurchased = DataManager.GetInt("BucksPurchased", 0);

		HeadStarts = DataManager.GetInt("HeadStarts", 0);
		InstaRages = DataManager.GetInt("InstaRages", 0);
		ScoreBoosters = DataManager.GetInt("ScoreBoosters", 0);
		KeyCards = DataManager.GetInt("KeyCards", 0);

		MagnetLevel = DataManager.GetInt("MagnetLevel", 1);
		RageModeLevel = DataManager.GetInt("RageModeLevel", 1);
		CoinMultiplayerLevel = DataManager.GetInt("CoinMultiplayerLevel", 1);
		HeadStartLevel = DataManager.GetInt("HeadStartLevel", 1);
		ScoreBoosterLevel = DataManager.GetInt("ScoreBoosterLevel", 1);
		ScoreMultiplayerLevel = DataManager.GetInt("ScoreMultiplayerLevel", 1);

		CurrentJacket = DataManager.GetInt("CurrentJacket", 0);
		
		// Only the exact string "yes" marks the tutorial done. A missing key falls back to "no".
		if(DataManager.GetString("TutorialDone", "no") == "yes"){
			IsTutorialCompleted = true;
		}else{
			IsTutorialCompleted = false;
		}

		Score1 = DataManager.GetInt("Score1", 0);
		Score2 = DataManager.GetInt("Score2", 0);
		Score3 = DataManager.GetInt("Score3", 0);

	}

	/// <summary>
	/// Writes every tracked value and then commits with DataManager.Save.
	/// </summary>
	public void SaveData()
	{
		DataManager.SetInt("BestScore", BestScore);
		DataManager.SetInt("GamePlays", GamePlays);
		DataManager.SetFloat("AverageScore", AverageScore);
		DataManager.SetFloat("TotalSessionLength", TotalSessionLength);
		DataManager.SetFloat("TotalRunTime", TotalRunTime);
		DataManager.SetInt("Sessions", Sessions);
		DataManager.SetInt("InterstitialAdViews", InterstitialAdViews);
		DataManager.SetInt("VideoAdViews", VideoAdViews);
		DataManager.SetInt("LifeTimeCoins", LifeTimeCoins);
		DataManager.SetFloat("TotalPurchases", TotalPurchases);
		DataManager.SetInt("SaveMeUsed", SaveMeUsed);
		DataManager.SetInt("Coins", Coins);
		DataManager.SetInt("CoinsPurchased", CoinsPurchased);
		DataManager.SetInt("Bucks", Bucks);
		DataManager.SetInt("BucksPurchased", BucksPurchased);
		DataManager.SetInt("HeadStarts", HeadStarts);
		DataManager.SetInt("InstaRages", InstaRages);
		DataManager.SetInt("ScoreBoosters", ScoreBoosters);
		DataManager.SetInt("KeyCards", KeyCards);

		DataManager.SetInt("MagnetLevel", MagnetLevel);
		DataManager.SetInt("RageModeLevel", RageModeLevel);
		DataManager.SetInt("CoinMultiplayerLevel", CoinMultiplayerLevel);
		DataManager.SetInt("HeadStartLevel", HeadStartLevel);
		DataManager.SetInt("ScoreBoosterLevel", ScoreBoosterLevel);
		DataManager.SetInt("ScoreMultiplayerLevel", ScoreMultiplayerLevel);

		DataManager.SetInt("CurrentJacket", CurrentJacket);

		// The flag is written only when true, so saving never clears a stored "yes".
		if (IsTutorialCompleted) {  DataManager.SetString("TutorialDone", "yes"); }
		
		DataManager.SetInt("Score1", Score1);
		DataManager.SetInt("Score2", Score2);
		DataManager.SetInt("Score3", Score3);

		DataManager.Save();
	}

	/// <summary>
	/// Call once per finished run: it updates the running average and records bests before the
	/// per-run counters are zeroed.
	/// </summary>
	public void OnGameOver()
	{
		GamePlays++;
		// A running mean: with 3 plays averaging 100 and a run of 200, the play count becomes 4
		// and the average becomes (100 * 3 + 200) / 4 = 125.
		AverageScore = ((AverageScore * (GamePlays - 1)) + GameScore) / GamePlays;

		// Data is saved at once only when the lifetime best improves, and the best is stored
		// floored to an int.
		if (BestScore < GameScore)
		{
			BestScore = Mathf.FloorToInt(GameScore);
			SaveData();
		}

		if (SessionBestScore < GameScore)
		{
			SessionBestScore = Mathf.FloorToInt(GameScore);
		}

		SessionCoins = 0;
		GameScore = 0;
		SessionBoosterUse = 0;
	}

	public void AddCoins(int _coins)
	{
		Coins += _coins;
		LifeTimeCoins += _coins;
	}

	/// <summary>
	/// Reads the stored level for a jacket. Jacket 0 counts as level 1 even when nothing is stored,
	/// and the result is clamped to 0–5.
	/// </summary>
	public int GetJacketLevel(int jacketIndex)
	{
		int jacketLevel = DataManager.GetInt("Jacket_level_" + jacketIndex, 0);

		if (jacketIndex == 0 && jacketLevel == 0) { jacketLevel = 1; }
		return Mathf.Clamp(jacketLevel, 0, 5);
	}

	public void OnJacketUnlock(int jacketIndex)
	{
		DataManager.SetInt("Jacket_level_" + jacketIndex, 1);
	}

	public void OnJacketUpgrade(int jacketIndex, int jacketLevel)
	{
		DataManager.SetInt("Jacket_level_" + jacketIndex, jacketLevel);
	}

	/// <summary>
	/// Only jackets 0, 6 and 7 give this bonus. Levels 1 to 5 map to 1, 3, 5, 7 and 10, and any
	/// other level gives 0. The next three bonus tables use the same level mapping, each for its
	/// own jacket indexes.
	/// </summary>
	public int GetJacketMagnetBonus(int jacketIndex, int jacketLevel)
	{
		if (jacketIndex != 0 && jacketIndex != 6 && jacketIndex != 7) { return 0; }
		if (jacketLevel == 1)
			return 1;
		else if (jacketLevel == 2)
			return 3;
		else if (jacketLevel == 3)
			return 5;
		else if (jacketLevel == 4)
			return 7;
		else if (jacketLevel == 5)
			return 10;
		else return 0;
	}

	public int GetCoinMultiplierBonus(int jacketIndex, int jacketLevel)
	{
		if (jacketIndex != 5 && jacketIndex != 7 && jacketIndex != 8) { return 0; }
		if (jacketLevel == 1)
			return 1;
		else if (jacketLevel == 2)
			return 3;
		else if (jacketLevel == 3)
			return 5;
		else if (jacketLevel == 4)
			return 7;
		else if (jacketLevel == 5)
			return 10;
		else return 0;
	}

	public int GetScoreBoosterBonus(int jacketIndex, int jacketLevel)
	{
		if (jacketIndex != 4 && jacketIndex != 8) { return 0; }
		if (jacketLevel == 1)
			return 1;
		else if (jacketLevel == 2)
			return 3;
		else if (jacketLevel == 3)
			return 5;
		else if (jacketLevel == 4)
			return 7;
		else if (jacketLevel == 5)
			return 10;
		else return 0;
	}

	public int GetJacketRageModeDurationBonus(int jacketIndex, int jacketLevel)
	{
		if (jacketIndex != 1 && jacketIndex != 6) { return 0; }
		if (jacketLevel == 1)
			return 1;
		else if (jacketLevel == 2)
			return 3;
		else if (jacketLevel == 3)
			return 5;
		else if (jacketLevel == 4)
			return 7;
		else if (jacketLevel == 5)
			return 10;
		else return 0;
	}

	public int GetJacketHeadStartBonus(int jacketIndex, int jacketLevel)
	{
		if (jacketIndex != 2) { return 0; }
		if (jacketLevel == 1)
			return 1;
		else if (jacketLevel == 2)
			return 3;
		else if (jacketLevel == 3)
			return 5;
		else if (jacketLevel == 4)
			return 7;
		else if (jacketLevel == 5)
			return 10;
		else return 0;
	}

	/// <summary>
	/// Levels 1 to 5 give 10 to 50 in steps of 10, and GetRageModeRegenSpeed uses this value as a
	/// percentage.
	/// </summary>
	public int GetJacketRageModeGenerationBonus(int jacketIndex, int jacketLevel)
	{
		if (jacketIndex != 3) { return 0; }
		if (jacketLevel == 1)
			return 10;
		else if (jacketLevel == 2)
			return 20;
		else if (jacketLevel == 3)
			return 30;
		else if (jacketLevel == 4)
			return 40;
		else if (jacketLevel == 5)
			return 50;
		else return 0;
	}

	/// <summary>
	/// Only jacket 9 gives this bonus, from 3 to 15 in steps of 3.
	/// </summary>
	public int GetScoreMultiplierBonus(int jacketIndex, int jacketLevel)
	{
		if (jacketIndex != 9) { return 0; }
		if (jacketLevel == 1)
			return 3;
		else if (jacketLevel == 2)
			return 6;
		else if (jacketLevel == 3)
			return 9;
		else if (jacketLevel == 4)
			return 12;
		else if (jacketLevel == 5)
			return 15;
		else return 0;
	}

	/// <summary>
	/// Returns 0 when the string cannot be parsed, because TryParse sets its out value to 0 on
	/// failure.
	/// </summary>
	int StringToInt(string _input)
	{
		int _value = 0;

		int.TryParse(_input, out _value);

		return _value;
	}

	float StringToFloat(string _input)
	{
		float _value = 0f;

		float.TryParse(_input, out _value);

		return _value;
	}

	/// <summary>
	/// Adds the equipped jacket's bonus to the GameSettings duration for the bought upgrade level,
	/// so GameSettings.current must exist.
	/// </summary>
	public int GetMagnetActivateTime()
	{
		return GetJacketMagnetBonus(CurrentJacket, GetJacketLevel(CurrentJacket)) + GameSettings.current.GetMagnetDuration(MagnetLevel);
	}

	public int GetCoinMultiplierActivateTime()
	{
		return GetCoinMultiplierBonus(CurrentJacket, GetJacketLevel(CurrentJacket)) + GameSettings.current.GetCoinMultiplayerDuration(CoinMultiplayerLevel);
	}

	public int GetScoreBoosterActiveTime()
	{
		return GetScoreBoosterBonus(CurrentJacket, GetJacketLevel(CurrentJacket)) + GameSettings.current.GetScoreBoosterDuration(ScoreBoosterLevel);
	}

	public int GetRageModeDuration()
	{
		return GetJacketRageModeDurationBonus(CurrentJacket, GetJacketLevel(CurrentJacket)) + GameSettings.current.GetRageModeDuration(RageModeLevel);
	}

	/// <summary>
	/// Starts from a base of 60 and lowers it by the jacket's percentage.
	/// </summary>
	public int GetRageModeRegenSpeed()
	{
		int amount = 60;
		int bonus = GetJacketRageModeGenerationBonus(CurrentJacket, GetJacketLevel(CurrentJacket));

		// Uses integer math: a bonus of 30 gives 60 - (30 * 60) / 100 = 42, and a bonus of 0
		// leaves 60.
		return Mathf.FloorToInt(amount - ((bonus * amount) / 100));
	}

	public int GetHeadstartDistance()
	{
		return GetJacketHeadStartBonus(CurrentJacket, GetJacketLevel(CurrentJacket)) + GameSettings.current.GetHeadStartDuration(HeadStartLevel);
	}
}
