using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class DataManager
{
	public const string Version = "1.0";
	
	//Every value the game keeps, by the default its readers use
	static string[] ZeroKeys = { "BestScore", "GamePlays", "Sessions", "InterstitialAdViews", "VideoAdViews", "LifeTimeCoins", "SaveMeUsed",
		"Coins", "CoinsPurchased", "Bucks", "BucksPurchased", "HeadStarts", "InstaRages", "ScoreBoosters", "KeyCards", "CurrentJacket",
		"Score1", "Score2", "Score3", "MissionSetIndex" };
	static string[] OneKeys = { "MagnetLevel", "RageModeLevel", "CoinMultiplayerLevel", "HeadStartLevel", "ScoreBoosterLevel", "ScoreMultiplayerLevel", "CurrentLevel" };
	static string[] FloatKeys = { "AverageScore", "TotalSessionLength", "TotalRunTime", "TotalPurchases", "CurrentLevelPercent" };
	static string[] FlagKeys = { "TutorialDone", "NewMissions-1-clicked", "NewCharacters-1-clicked" };
	const int Jackets = 10;
	const int MissionTasks = 3;
	
	static string _advertisingId = string.Empty;
	
	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
	public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	public static void Save() { PlayerPrefs.Save(); }
	
	#region Save data;
	
	//One line a value: type|key|value
	public static string GetSaveData()
	{
		if (SessionManager.current != null) SessionManager.current.SaveData();
		MissionManager.current.SaveData();
		
		List<string> lines = new List<string>();
		foreach (string key in ZeroKeys) lines.Add("i|" + key + "|" + GetInt(key, 0));
		foreach (string key in OneKeys) lines.Add("i|" + key + "|" + GetInt(key, 1));
		for (int i = 0; i < Jackets; i++) lines.Add("i|Jacket_level_" + i + "|" + GetInt("Jacket_level_" + i, 0));
		foreach (string key in FloatKeys) lines.Add("f|" + key + "|" + GetFloat(key, 0f).ToString("R", CultureInfo.InvariantCulture));
		
		int missionSet = GetInt("MissionSetIndex", 0);
		for (int i = 0; i < MissionTasks; i++)
		{
			string task = "Task_" + i + "_" + missionSet;
			lines.Add("f|" + task + "|" + GetFloat(task, 0f).ToString("R", CultureInfo.InvariantCulture));
			lines.Add("i|" + task + "_collected|" + GetInt(task + "_collected", 0));
		}
		
		foreach (string key in FlagKeys) lines.Add("s|" + key + "|" + GetString(key, "no"));
		lines.Add("s|" + GetRateKey() + "|" + GetString(GetRateKey(), "no"));
		lines.Add("s|ShowIntro|" + GetString("ShowIntro", "yes"));
		
		return string.Join("\n", lines.ToArray());
	}
	
	//Write a save string back; false (and nothing written) if it is not one
	public static bool RestoreGameData(string _data)
	{
		if (string.IsNullOrEmpty(_data)) return false;
		
		List<string[]> entries = new List<string[]>();
		foreach (string line in _data.Split('\n'))
		{
			string[] entry = line.Split(new char[] { '|' }, 3);
			int _int;
			float _float;
			if (entry.Length != 3 || entry[1] == string.Empty) return false;
			if (entry[0] == "i" && !int.TryParse(entry[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out _int)) return false;
			if (entry[0] == "f" && !float.TryParse(entry[2], NumberStyles.Float, CultureInfo.InvariantCulture, out _float)) return false;
			if (entry[0] != "i" && entry[0] != "f" && entry[0] != "s") return false;
			entries.Add(entry);
		}
		
		foreach (string[] entry in entries)
		{
			if (entry[0] == "i") SetInt(entry[1], int.Parse(entry[2], CultureInfo.InvariantCulture));
			else if (entry[0] == "f") SetFloat(entry[1], float.Parse(entry[2], CultureInfo.InvariantCulture));
			else SetString(entry[1], entry[2]);
		}
		Save();
		
		//Show the loaded values
		if (SessionManager.current != null) SessionManager.current.LoadData();
		MissionManager.current.Reload();
		
		return true;
	}
	
	#endregion;
	
	public static string GetRateKey()
	{
		return "Rated_" + Version;
	}
	
	public static string GetRateURL()
	{
		return "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier;
	}
	
	public static string GetPlatformTitle()
	{
		if (Application.platform == RuntimePlatform.Android) return "android";
		if (Application.platform == RuntimePlatform.IPhonePlayer) return "ios";
		return Application.platform.ToString().ToLower();
	}
	
	public static string GetDeviceId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	public static string GetAdvertisingId()
	{
		if (_advertisingId == string.Empty)
		{
			Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) =>
			{
				if (!string.IsNullOrEmpty(advertisingId)) _advertisingId = advertisingId;
			});
		}
		return _advertisingId;
	}
	
	public static string MD5(string _input)
	{
		byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(_input));
		return BitConverter.ToString(hash).Replace("-", "").ToLower();
	}
}
