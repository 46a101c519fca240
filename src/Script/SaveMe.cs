/*
 * Runs an offer to continue play. A radial timer drains in about five seconds, taps and Escape
 * shorten it, and when it empties UIManager.OnGameOver is called. Paying 2^Attempts Bucks, or
 * watching a video ad, continues through UIManager.OnSaveMeActivated. The static Attempts counter
 * doubles the price after each paid save and is reset to 0 when the timer runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Elreno.Adrotator;

public class SaveMe : MonoBehaviour 
{
	public static SaveMe current = null;
	public static int Attempts;
	public Image Timer;
	public Text cost;
    public GameObject VideoAdButton;

    public RectTransform SaveMeButtonRect;
    public RectTransform VideoAdRect;

    int price;

    private bool _CancelTap;
    bool _watchVideoClicked;
    bool _stopTimer;
	float Speed = .2f;

    void Awake()
    {
        current = this;
        _stopTimer = false;
    }

    // Use this for initialization
    void OnEnable () 
	{
        // Stopping coroutines first keeps a countdown left from an earlier showing from running
        // alongside the new one.
        StopAllCoroutines();
        _stopTimer = false;
		Timer.fillAmount = 1;
		// The price doubles with each paid save: Attempts 0, 1, 2, 3 give 1, 2, 4, 8 Bucks.
		price = Mathf.FloorToInt(Mathf.Pow(2, Attempts));
		cost.text = "x " + price;

        // The video button appears only before any paid save, when this instance has not yet used
        // the video and an ad is loaded; the video button then takes the upper slot and the pay
        // button moves down.
        if (_watchVideoClicked == false && Attempts == 0 && MyAdRotator.current != null && MyAdRotator.current.IsVideoLoaded())
        {
            SaveMeButtonRect.anchoredPosition = new Vector2(-3.0f, -127.0f);
            VideoAdRect.anchoredPosition = new Vector2(-3.0f, 26.0f);
            VideoAdButton.SetActive(true);
        }
        else
        {
            SaveMeButtonRect.anchoredPosition = new Vector2(-3.0f, -40.0f);
            VideoAdButton.SetActive(false);
        }
        StartCoroutine(CountDown());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !_stopTimer)
            Timer.fillAmount = 0;

        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                _CancelTap = false;
                if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                {
                    _CancelTap = true;
                }
            }
            if (touch.phase == TouchPhase.Ended && !_CancelTap)
            {
                FastForward();
            }
        }
    }

    void FastForward()
    {
        if (_stopTimer)
            return;

        SoundManager.current.PlayTapSound();
        // Each tap removes 0.4, so three taps end a full timer: 1 → 0.6 → 0.2 → 0.
        if (Timer.fillAmount > 0.4f)
            Timer.fillAmount = Timer.fillAmount - .4f;
        else
            Timer.fillAmount = 0f;
    }

	IEnumerator CountDown()
	{
		while (Timer.fillAmount > 0)
		{
            // At Speed 0.2 a full timer drains in 5 seconds; _stopTimer pauses the countdown
            // during a video without leaving the loop.
            if (!_stopTimer)
                Timer.fillAmount -= (Time.deltaTime * Speed);
			yield return null;
		}

		// Resetting Attempts here brings the price back to 1 Buck for the next offer.
		Attempts = 0;
		UIManager.current.OnGameOver();
		gameObject.SetActive(false);
        yield return null;
	}

    public void OnSaveMeButtonPressed()
	{
		if (SessionManager.current.Bucks >= price)
		{
            
			SessionManager.current.Bucks = SessionManager.current.Bucks - price;
			Attempts++;
			UIManager.current.OnSaveMeActivated();
			gameObject.SetActive(false);
		} else
		{
            
			gameObject.SetActive(false);
			UIManager.current.OpenBucksShop();
		}
	}

    public void OnWatchVideoPressed()
    {
        if(MyAdRotator.current != null && MyAdRotator.current.IsVideoLoaded())
        {
            _watchVideoClicked = true;
            VideoAdButton.SetActive(false);
            _stopTimer = true;
            StartCoroutine(_OnWatchVideoPressed());
        }
    }

    /// <summary>
    /// If the ad is not watched to the end or is no longer loaded, the timer resumes. A watched ad
    /// continues play without incrementing Attempts, so the pay price stays the same.
    /// </summary>
    IEnumerator _OnWatchVideoPressed()
    {
        yield return new WaitForSeconds(0.1f);
        if (MyAdRotator.current != null && MyAdRotator.current.IsVideoLoaded())
        {
            SoundManager.current.PlayTapSound();
            yield return new WaitForSeconds(0.1f);
            yield return StartCoroutine(MyAdRotator.current.ShowVideo());
            if (MyAdRotator.current.VideoAdWatched == true)
            {
                MyAdRotator.current.OnInterstitialShown();
                OnVideoAdCompleted();
            }
            else _stopTimer = false;
        }
        else _stopTimer = false;
    }

    public void OnVideoAdCompleted()
    {
        UIManager.current.OnSaveMeActivated();
        gameObject.SetActive(false);
    }

}
