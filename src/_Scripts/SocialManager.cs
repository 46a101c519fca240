using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour
{
	public static SocialManager current;
	
	public Sprite MyPicture;
	public List<DistanceTarget> targets = new List<DistanceTarget>();
	
	private bool _isLoggedIn;
	
	void Awake()
	{
		if (current == null)
		{
			current = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	//Sign in again if the player was connected last time
	public void Init()
	{
		if (DataManager.GetString("SocialConnected", "no") == "yes")
		{
			Login(delegate(bool result) {});
		}
	}
	
	public void Login(Action<bool> callback)
	{
		if (IsLoggedIn())
		{
			callback(true);
			return;
		}
		
		Social.localUser.Authenticate((bool success) =>
		{
			_isLoggedIn = success;
			if (success)
			{
				DataManager.SetString("SocialConnected", "yes");
				LoadTargets();
			}
			callback(success);
		});
	}
	
	public void Logout()
	{
		_isLoggedIn = false;
		targets.Clear();
		DataManager.SetString("SocialConnected", "no");
	}
	
	public bool IsLoggedIn()
	{
		return _isLoggedIn && Social.localUser.authenticated;
	}
	
	public string GetFBUserId()
	{
		if (!IsLoggedIn()) return string.Empty;
		return Social.localUser.id;
	}
	
	public void OnGameOver()
	{
		if (IsLoggedIn()) LoadTargets();
	}
	
	//Rivals' best runs from the leaderboard
	void LoadTargets()
	{
		Social.LoadScores(GPGSIDs.leaderboard_best_runs, (IScore[] scores) =>
		{
			Dictionary<string, int> best = new Dictionary<string, int>();
			foreach (IScore score in scores)
			{
				if (score.userID == Social.localUser.id) continue;
				if (!best.ContainsKey(score.userID) || best[score.userID] < score.value)
					best[score.userID] = (int)score.value;
			}
			
			string[] ids = new string[best.Count];
			best.Keys.CopyTo(ids, 0);
			Social.LoadUsers(ids, (IUserProfile[] users) =>
			{
				targets.Clear();
				foreach (IUserProfile user in users)
				{
					DistanceTarget target = new DistanceTarget();
					target.userid = user.id;
					target.name = user.userName;
					target.score = best[user.id];
					targets.Add(target);
				}
			});
		});
	}
}
