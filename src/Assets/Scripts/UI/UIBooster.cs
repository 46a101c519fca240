/*
 * Shows a booster timer card that slides in, drains its bar while the booster runs, then slides
 * out. A static list of every live instance lets each card pick one of three rows that no other
 * card is using.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBooster : MonoBehaviour
{
	private GameObject myGameObject;
	private RectTransform rect;
	private RectTransform bar;
	/// <summary>
	/// Shared by every instance: added in Awake and removed in OnDestroy.
	/// </summary>
	private static List<UIBooster> boosters = new List<UIBooster>();
	public string boosterName = string.Empty;
	private int CurrentRow = -1;

	void Awake()
	{
		myGameObject = gameObject;
		rect = GetComponent<RectTransform>();
		bar = transform.Find("Bar").GetComponent<RectTransform>();
		boosters.Add(this);
	}

	void OnEnable()
	{
		StopAllCoroutines();
		StartCoroutine(SlideIn());
	}

	void OnDisable()
	{
		// Frees the row so other cards can claim it.
		CurrentRow = -1;
	}	

	void OnDestroy()
	{
		boosters.Remove(this);
	}

	private IEnumerator SlideIn()
	{
		int[] yPositions = {-110, -160, -210};

		yield return null;

		int row = 0;

		// Two passes let a row freed later in the list order still be found. For example, with
		// others on rows 1 then 0, pass one reaches row 1 and pass two reaches row 2.
		for (int k = 0; k < 2; k++)
		{
			for (int i = 0; i < boosters.Count; i++)
			{
				if (boosters[i].myGameObject.GetInstanceID() != myGameObject.GetInstanceID())
				{
					if (row == boosters[i].CurrentRow)
					{
						row++;
					}
				}
			}
		}

		// Keeps the current row unless it is unset or a lower free row was found.
		if (CurrentRow == -1 || CurrentRow > row)
		{
			CurrentRow = row;
		}

		rect.anchoredPosition = new Vector2(-86, yPositions[CurrentRow]);

		// Maps value/total onto −90 to 90, so a full timer puts the bar edge at 90 and an empty
		// one at −90.
		bar.offsetMax = new Vector2(180f * (GetValue() / GetTotal()) - 90f, 16f);

		// From −86 to 110 this is (86 + 110) / 20 = 9.8 per frame, so 20 frames in and 20 out.
		float _steps = (-rect.anchoredPosition.x + 110f) / 20f;
		while (rect.anchoredPosition.x < 110f)
		{
			rect.anchoredPosition += new Vector2(_steps, 0);
			yield return null;
		}
		while (GetValue() > 0f)
		{
			bar.offsetMax = new Vector2(180f * (GetValue() / GetTotal()) - 90f, 16f);
			yield return null;
		}
		while (rect.anchoredPosition.x > -86)
		{
			// Stops sliding out if the booster is activated again mid-exit.
			if (GetValue() > 0f)
			{
				break;
			}

			rect.anchoredPosition -= new Vector2(_steps, 0);
			yield return null;
		}

		CurrentRow = -1;

		yield return null;
	}

	private float GetValue()
	{
		// Recognized names are "Magnet", "Score" and "Coin"; any other name returns 0.
		if (boosterName == "Magnet")
		{
			return UIManager.current.MagnetActiveTime;
		}
		else if (boosterName == "Score")
		{
			return UIManager.current.ScoreBoosterActiveTime;
		}
		else if (boosterName == "Coin")
		{
			return UIManager.current.CoinMultiplayerActiveTime;
		}
		else
		{
			return 0f;
		}
	}

	private float GetTotal()
	{
		if (boosterName == "Magnet")
		{
			return SessionManager.current.GetMagnetActivateTime();
		}
		else if (boosterName == "Coin")
		{
			return SessionManager.current.GetCoinMultiplierActivateTime();
		}
		else if (boosterName == "Score")
		{
			return GameSettings.current.GetScoreBoosterDuration(SessionManager.current.ScoreBoosterLevel);
		}
		else
		{
			return 0f;
		}
	}
}
