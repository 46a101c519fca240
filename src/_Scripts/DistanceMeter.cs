/*
 * Shows a panel that slides in with the remaining distance to the next score worth beating. A
 * coroutine polls once a second. When the score is above 50 and no countdown is running,
 * GetNextTarget picks a target and SetTarget starts _CountDown. _CountDown slides the panel in and
 * updates the distance every frame. When the target is reached it plays a sound, then slides the
 * panel out. _isCountingDown is the shared flag that stops countdowns from overlapping.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DistanceMeter : MonoBehaviour
{
	public static DistanceMeter current;
	
	/// <summary>
	/// Only its x is animated; y keeps the value read in Awake.
	/// </summary>
	private RectTransform myRect;
	
	public Sprite DefaultIcon;
	public Text Score;
	public Text Name;
	public Image Icon;
	
	private int _targetScore;
	private float yPositin;
	
	private bool _isCountingDown;
	
	/// <summary>
	/// Anchored x values: appearing moves the panel toward smaller x, hiding moves it back.
	/// </summary>
	private float visibleXPosition = -26f;
	private float hiddenXPosition = 107f;
	
	/// <summary>
	/// Base margin; GetScoreMargin multiplies it by ScoreMultiplayerLevel, so level 3 gives 300.
	/// </summary>
	private int ScoreMargin = 100;
	
	void Awake()
	{
		current = this;	
		
		myRect = GetComponent<RectTransform>();
		yPositin = myRect.anchoredPosition.y;
		myRect.anchoredPosition = new Vector2(hiddenXPosition, yPositin);
	}
	
	void Start()
	{
		StartCoroutine(CheckNextTarget());
	}
	
	int GetScoreMargin()
	{
		return ScoreMargin * SessionManager.current.ScoreMultiplayerLevel;
	}
	
	IEnumerator CheckNextTarget()
	{	
		while(true)
		{
			if (!_isCountingDown)
			{
				if (SessionManager.current.GameScore > 50)
				{
					DistanceTarget target = GetNextTarget();
					// A score of 0 means GetNextTarget found nothing to chase.
					if (target.score > 0)
						SetTarget(target.name, target.score, target.icon);
				}
			}
			
			yield return new WaitForSeconds(1);
		}
	}
	
	public void SetTarget(string _name, int _score, Sprite _icon)
	{
		// Accepts a target only while the screen is Game and the target plus margin is above the
		// current score. With margin 100 and score 1050, a target of 1000 still passes (1100 >
		// 1050).
		if (!_isCountingDown && UIManager.current.GameScreen == UIManager.GameScreens.Game
		&& _score + GetScoreMargin() > SessionManager.current.GameScore)
		{
			_isCountingDown = true;
			Name.text = _name;
			_targetScore = _score;
			Icon.sprite = _icon;
			
			
			if (_name == "Best Score" && SocialManager.current.MyPicture != null)
				Icon.sprite = SocialManager.current.MyPicture;
			// The clamp turns a negative distance into "0" instead of a negative number.
			Score.text = Mathf.FloorToInt(Mathf.Clamp(_targetScore - SessionManager.current.GameScore, 0, 10000000000f)).ToString();
			
			StartCoroutine(_CountDown());
		}
	}
	
	IEnumerator _CountDown()
	{
		SoundManager.current.PlayDodge();
		
		//Appear the rect
		while (myRect.anchoredPosition.x > visibleXPosition)
		{
			// Moves 500 units per second and snaps to the visible x so it never overshoots.
			Vector2 _pos = myRect.anchoredPosition - new Vector2(Time.deltaTime * 500f, 0);
			if (_pos.x < visibleXPosition) _pos.x = visibleXPosition;
			
			myRect.anchoredPosition = _pos;
			yield return null;
		}
		
		//Count down the distance
		while (_targetScore > SessionManager.current.GameScore)
		{
			// Pause keeps the countdown alive; any other screen ends it early.
			if (UIManager.current.GameScreen != UIManager.GameScreens.Game
			&& UIManager.current.GameScreen != UIManager.GameScreens.Pause)
				break;
			
			Score.text = Mathf.FloorToInt(Mathf.Clamp(_targetScore - SessionManager.current.GameScore, 0, 10000000000f)).ToString();
			yield return null;
		}
		
		//Congrats!
		if (Mathf.FloorToInt(Mathf.Clamp(_targetScore - SessionManager.current.GameScore, 0, 10000000000f)) == 0)
		{
			SoundManager.current.PlayLevelUp();
			yield return new WaitForSeconds(1f);
		}
		
		SoundManager.current.PlayDodge();
		
		//Disappear the rect
		while (myRect.anchoredPosition.x < hiddenXPosition)
		{
			Vector2 _pos = myRect.anchoredPosition + new Vector2(Time.deltaTime * 500f, 0);
			if (_pos.x > hiddenXPosition) _pos.x = hiddenXPosition;
			
			myRect.anchoredPosition = _pos;
			yield return null;
		}
		
		// Cleared only after the panel is fully hidden, so the next poll can pick a new target.
		_isCountingDown = false;
		yield return null;
	}
	
	DistanceTarget GetNextTarget()
	{
		DistanceTarget target;
		target = new DistanceTarget();
		target.score = 0;
		target.name = string.Empty;
		target.icon = DefaultIcon;
		
		// Before the tutorial is done, an empty target is returned and nothing is shown.
		if (!SessionManager.current.IsTutorialCompleted)
			return target;
		
		//My best score stroke again!
		if (SessionManager.current.BestScore > SessionManager.current.GameScore + GetScoreMargin())
		{
			target.score = SessionManager.current.BestScore;
			target.name = "Best Score";
		
			if (SocialManager.current.MyPicture != null)
			{
				target.icon = SocialManager.current.MyPicture;
			}
		}

		//Then I'll compete with my rival
		for (int i = 0; i < SocialManager.current.targets.Count; i++)
		{
			// Rivals must beat both the session best and the current score by the margin. Among
			// them the lowest score wins, replacing Best Score if lower. For example, with best
			// 5000 and rivals 3000 and 4000 passing, the target is 3000.
			if (SocialManager.current.targets[i].score >= (SessionManager.current.SessionBestScore + GetScoreMargin()))
			{
				if (SocialManager.current.targets[i].score >= (SessionManager.current.GameScore + GetScoreMargin()))
				{
					if (target.score == 0)
					{
						target = SocialManager.current.targets[i];
					}
					else if (target.score > SocialManager.current.targets[i].score)
					{
						target = SocialManager.current.targets[i];
					}
				}
			}
		}
		
		return target;
	}
}
