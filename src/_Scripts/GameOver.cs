/*
 * Runs the game-over screen. It banks the session coins and counts the score up from zero over a
 * few frames. It then merges the run into the top-three list and best score, and notifies the
 * managers. The buttons stay hidden until this is done. Connect logs in and swaps the connect and
 * leaderboard buttons to match.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
	public Text Score;
	public Text BestScore;
	public GameObject NewBest;
	public Text Coins;
	
	public GameObject ConnectButton;
	public GameObject LearboardsButton;
	
	public GameObject[] GameOverButtons;
	
	void Start()
	{
		// Exactly one of the connect and leaderboard buttons is shown, based on login state.
		if (SocialManager.current.IsLoggedIn())
		{
			ConnectButton.SetActive(false);
			LearboardsButton.SetActive(true);
		}
		else
		{
			ConnectButton.SetActive(true);
			LearboardsButton.SetActive(false);
		}
		
		Score.text = "0";
		Coins.text = string.Empty;
		BestScore.text = "Best: " + SessionManager.current.BestScore.ToString();
		NewBest.SetActive(false);
		
		for (int i = 0; i < GameOverButtons.Length; i++)
			GameOverButtons[i].SetActive(false);
		
		StartCoroutine(CountScore());
	}
	
	IEnumerator CountScore()
	{
		int _currentScore = Mathf.FloorToInt(SessionManager.current.GameScore);
		
		//Send Score to GameCenter
		Leaderboards.current.SubmitLeaderBoardScore(_currentScore);
		
		//Add Coins
		SessionManager.current.Coins += SessionManager.current.SessionCoins;
		Coins.text = "x " + SessionManager.current.SessionCoins.ToString();
		
		yield return null;
		
		// Captured before BestScore can be overwritten below, so the new-best check compares
		// against the old value.
		int _bestScore = SessionManager.current.BestScore;
		float _score = 0;
		float _steps = 50;
		
		// With no stored best, the current score is used, so a first game does not show NewBest.
		if (_bestScore == 0)
			_bestScore = _currentScore;
		
		// The count-up takes at most 50 steps. A score of 1000 counts in steps of 20. A score of
		// 20 uses 20 steps of 1. A score of 0 uses one step of 0, which avoids dividing by zero.
		if (_steps > _currentScore)
			_steps = Mathf.Max(_currentScore, 1);
			
		float additions = _currentScore / _steps;
		
		SoundManager.current.PlayScore(true);
		for (int i = 0; i <= _steps; i++)
		{
			_score = Mathf.Clamp(_score + additions, 0, _currentScore);
			Score.text = Mathf.FloorToInt(_score).ToString();
			
			if (_score > _bestScore)
			{
				BestScore.text = "Best: " + Mathf.FloorToInt(_score).ToString();
			}
			
			yield return null;
		}
		_score = _currentScore;
		
		// Merges the three stored scores with this run, sorts them descending and keeps the top
		// three. Stored 500, 300, 100 plus 400 become 500, 400, 300.
		int[] scores = new int[]{0,0,0,0};
		
		scores[0] = SessionManager.current.Score1;
		scores[1] = SessionManager.current.Score2;
		scores[2] = SessionManager.current.Score3;
		scores[3] = _currentScore;
		
		System.Array.Sort(scores);
		System.Array.Reverse(scores);
		
		SessionManager.current.Score1 = scores[0];
		SessionManager.current.Score2 = scores[1];
		SessionManager.current.Score3 = scores[2];
		
		if (SessionManager.current.BestScore < _currentScore)
			SessionManager.current.BestScore = _currentScore;
		
		Score.text = Mathf.FloorToInt(_score).ToString();
		BestScore.text = "Best: " + SessionManager.current.BestScore.ToString();
		
		if (_currentScore > _bestScore && !NewBest.activeSelf)
		{
			NewBest.SetActive(true);
		}
		
		SoundManager.current.PlayScore(false);
		
		// The managers are notified only after scores and best have been written.
		SessionManager.current.OnGameOver();
		
		SocialManager.current.OnGameOver();
		
		if (Elreno.Adrotator.MyAdRotator.current != null)
			Elreno.Adrotator.MyAdRotator.current.ShowInterstitials(false);
		
		for (int i = 0; i < GameOverButtons.Length; i++)
			GameOverButtons[i].SetActive(true);
		
		yield return null;
	}
	
	public void Connect()
	{
		// The result argument is ignored; the buttons follow IsLoggedIn after the callback.
		SocialManager.current.Login(delegate( bool result)
		{
			if(SocialManager.current.IsLoggedIn())
			{
				ConnectButton.SetActive(false);
				LearboardsButton.SetActive(true);
			}
			else
			{
				LearboardsButton.SetActive(false);
				ConnectButton.SetActive(true);
			}
		});
	}
}
