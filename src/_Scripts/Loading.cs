/*
 * Drives the startup sequence. It shows the splash for SplashDelay seconds and spawns the sound
 * manager prefab. On first launch it plays a three-image intro that a tap can skip. It then shows
 * the poster and tips and initializes SocialManager. It waits up to 6 seconds for the ad rotator
 * before loading the Game scene asynchronously. Update turns taps that aren't over UI into the
 * _skipIntro flag that the intro loops read.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
	public GameObject Splash;
	public GameObject Poster;
	public GameObject TapToSkip;
	public GameObject Intro;
	public Image IntroBackground;
	public RectTransform[] IntroImages;
	public GameObject LoadingObj;
	public RectTransform LoadingBar;
	public GameObject TipsWindow;
	public GameObject[] Tips;
	
	public GameObject SoundManagerPrefab;
	private AsyncOperation asyncProgress;
	
	/// <summary>
	/// Set when a touch begins over a UI element, so that touch's end doesn't count as a skip tap.
	/// </summary>
	private bool _CancelTap = false;
	private bool _skipIntro = false;
	
	public int SplashDelay = 3;
	
	void Start()
	{
		Tips[Random.Range(0, Tips.Length)].SetActive(true);
		StartCoroutine(StartLoading());
	}
	
	#region Intro
	
	void Update()
	{
		// Only single-finger touches are considered.
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch (0);
			
			if (touch.phase == TouchPhase.Began)
			{
				_CancelTap = false;
				
				if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject (touch.fingerId))
				{
					_CancelTap = true;
				}
			}
			
			if (touch.phase == TouchPhase.Ended && !_CancelTap)
			{
				OnScreenTap();
			}
		}
	}
	
	void OnScreenTap()
	{
		_skipIntro = true;
	}
	
	IEnumerator StartLoading()
	{
		Splash.SetActive(true);
		
		yield return new WaitForSeconds(SplashDelay);
		
		Instantiate(SoundManagerPrefab);
		
		bool _showIntro = false;
		
		// The key is flipped to "no" before the intro plays, so the intro appears only while the
		// stored value is the default "yes".
		if (PlayerPrefs.GetString("ShowIntro", "yes") == "yes")
		{
			PlayerPrefs.SetString("ShowIntro", "no");
			_showIntro = true;
		}
		
		if (_showIntro)
		{
			TapToSkip.SetActive(true);
			Intro.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			
			// The prefab was instantiated above, before this first use of SoundManager.current.
			SoundManager.current.PlayDodge();
			
			// Slides 100 units per frame toward x 0. A tap stops the slide, and the lines below
			// snap the image into place.
			while (IntroImages[0].anchoredPosition.x > 0 && !_skipIntro)
			{
				Vector3 _pos = IntroImages[0].anchoredPosition - new Vector2(100,0);
				if (_pos.x < 0) _pos.x = 0;
				IntroImages[0].anchoredPosition = _pos;
				yield return null;
			}
			Vector3 finalpos = IntroImages[0].anchoredPosition;
			finalpos.x = 0;
			IntroImages[0].anchoredPosition = finalpos;
			
			// Holds for up to 2 seconds. A tap during the slide also ends this hold, because the
			// flag is reset only afterward.
			float _wait = Time.time;
			while (!_skipIntro && Time.time - _wait < 2f)
			{
				yield return null;
			}
			
			_skipIntro = false;
			
			SoundManager.current.PlayDodge();
			
			while (IntroImages[1].anchoredPosition.x < 0 && !_skipIntro)
			{
				Vector3 _pos = IntroImages[1].anchoredPosition + new Vector2(100,0);
				if (_pos.x > 0) _pos.x = 0;
				IntroImages[1].anchoredPosition = _pos;
				yield return null;
			}
			finalpos = IntroImages[1].anchoredPosition;
			finalpos.x = 0;
			IntroImages[1].anchoredPosition = finalpos;
			
			_wait = Time.time;
			while (!_skipIntro && Time.time - _wait < 2f)
			{
				yield return null;
			}
			
			_skipIntro = false;
			
			SoundManager.current.PlayDodge();
			
			// The third image rises on y until it reaches -255.
			while (IntroImages[2].anchoredPosition.y < -255 && !_skipIntro)
			{
				Vector3 _pos = IntroImages[2].anchoredPosition + new Vector2(0,100);
				if (_pos.y > -255) _pos.y = -255;
				IntroImages[2].anchoredPosition = _pos;
				yield return null;
			}
			finalpos = IntroImages[2].anchoredPosition;
			finalpos.y = -255;
			IntroImages[2].anchoredPosition = finalpos;
			TapToSkip.GetComponent<Text>().text = "Tap To Continue";
			
			// The last image waits up to 5 seconds, or until a tap.
			_wait = Time.time;
			while (!_skipIntro && Time.time - _wait < 5f)
			{
				yield return null;
			}
			
			_skipIntro = false;
			
			TapToSkip.SetActive(false);
			Intro.SetActive(false);
		}
		
		Splash.SetActive(false);
		Poster.SetActive(true);
		TipsWindow.SetActive(true);
		
		SocialManager.current.Init();
		
		yield return new WaitForSeconds(0.2f);
		LoadingObj.SetActive(true);
		
		float timeout = Time.time;
		// The wait for ad readiness is capped at 6 seconds of Time.time.
		while (!Elreno.Adrotator.MyAdRotator.current.IsReady && Time.time - timeout < 6f)
			yield return null;
		
		yield return new WaitForSeconds(1);
		asyncProgress = SceneManager.LoadSceneAsync("Game");
		
		// Yields each frame until the load operation reports progress 1.
		while (asyncProgress.progress < 1f)
		{
			yield return null;
		}
		
		yield return null;
	}
	#endregion
}
