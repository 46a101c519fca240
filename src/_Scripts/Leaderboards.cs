using UnityEngine;

public class Leaderboards : MonoBehaviour
{
	public static Leaderboards current;
	
	//Rank achievements, index 0 is Novice (level 2)
	private string[] Achievements = {
		GPGSIDs.achievement_novice, GPGSIDs.achievement_fast_learner, GPGSIDs.achievement_amateur,
		GPGSIDs.achievement_skilled, GPGSIDs.achievement_expert, GPGSIDs.achievement_pro,
		GPGSIDs.achievement_hotshot, GPGSIDs.achievement_tough_guy, GPGSIDs.achievement_renowned,
		GPGSIDs.achievement_notorious, GPGSIDs.achievement_infamous, GPGSIDs.achievement_legend,
		GPGSIDs.achievement_rhinbo };
	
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
	
	public void SubmitLeaderBoardScore(int score)
	{
		if (!SocialManager.current.IsLoggedIn()) return;
		
		Social.ReportScore(score, GPGSIDs.leaderboard_best_runs, (bool success) => {});
	}
	
	public void ShowLeaderboards()
	{
		SocialManager.current.Login((bool result) =>
		{
			if (result) Social.ShowLeaderboardUI();
		});
	}
	
	public void OnAchievementCompleted(int index, float progress)
	{
		if (index >= Achievements.Length || !SocialManager.current.IsLoggedIn()) return;
		
		Social.ReportProgress(Achievements[index], progress, (bool success) => {});
	}
}
