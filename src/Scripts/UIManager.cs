/*
 * Runs the game's menus, in-run HUD and post-run flow from one singleton MonoBehaviour. GameScreen
 * records the current screen, and tap, double tap and Escape input from ControlKit, together with
 * the button callbacks, switch which windows, buttons and HUD pieces are active and move
 * GameScreen on. Each frame, Update eases the coin and bucks counters toward the SessionManager
 * totals, fills the rage bar and counts down the magnet, coin multiplier, score booster and head
 * start timers. Coroutines slide the booster, coin bag and smash bonus panels in and out and feed
 * their points into SessionManager. Awake sets current before any Start runs, and Start subscribes
 * to input and seeds the counters.
 */
using Elreno;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UIManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the instance that woke most recently. Other scripts reach the UI through it,
    /// so it is null until Awake has run.
    /// </summary>
    public static UIManager current = null;
    
    /// <summary>
    /// When true, Update writes track, level, distance, killing collider and speed into Debugger on
    /// every frame.
    /// </summary>
    public bool DebugMode = false;

    public GameObject MysteryBoxes;

    /// <summary>
    /// Needs an Animator with a "MoveCamera" trigger, which is fired when a run starts without an
    /// active StartScene.
    /// </summary>
    public Camera MainCamera;
    public GameObject RhinboUICharacter;

    /// <summary>
    /// Screens the UI can be on. Shop, missions and mystery box each have a front-end value and a
    /// game-over value, because back and forward navigation return to different places depending on
    /// where the window was opened from.
    /// </summary>
    public enum GameScreens
    {
        Menu, 
        Settings,
        Game,
        SaveMe,
        GameOver,
        FrontEndShop,
        GameOverShop,
        BucksShop,
        FrontEndMissions,
        GameOverMissions,
        Pause,
        MysteryBox,
        ME,
        FrontEndMysteryBox
    }
    /// <summary>
    /// Current screen. Most handlers branch on it, and Update runs the rage bar, power-up timers
    /// and booster offers only while it is Game.
    /// </summary>
    public GameScreens GameScreen;

    /// <summary>
    /// CoinsBar and CashBar are shown on menu, shop, pause and post-run screens and hidden during a
    /// run.
    /// </summary>
    public GameObject CoinsBar;
    public GameObject CashBar;

    /// <summary>
    /// The shirt and face materials and the hat are chosen by SessionManager.current.CurrentJacket
    /// when a run starts. FaceMaterials and JacketMaterials must have an entry at every jacket
    /// index, and hat slots that are null are skipped.
    /// </summary>
    public SkinnedMeshRenderer RhinboShirt;
    public SkinnedMeshRenderer RhinboFace;
    public Material[] FaceMaterials;
    public Material[] JacketMaterials;
    public GameObject[] RhinboHats;

    // Game HUD
    public GameObject GameScoreUI;
    /// <summary>
    /// Rewritten every frame from GameScore. Its color turns yellow while smash points are being
    /// added and returns to white afterwards.
    /// </summary>
    public Text GameScoreCounterText;
    public GameObject GameCoinsUI;
    public Text GameCoinsCounterText;

    // Coins and Bucks
    public Text CoinsCounter;
    /// <summary>
    /// Coin value currently displayed. Update steps it toward SessionManager.current.Coins so that
    /// changes count up or down over several frames instead of jumping.
    /// </summary>
    private int _displayingCoins = 0;
    public Text BucksCounter;
    /// <summary>
    /// Bucks counterpart of _displayingCoins, eased toward SessionManager.current.Bucks in the same
    /// way.
    /// </summary>
    private int _displayingBucks = 0;

    /// <summary>
    /// Shown only when menu buttons are shown and NewGame.current.IsLoaded is true.
    /// </summary>
    public GameObject NewGameIcon;

    // MenuButtons
    public GameObject TapToPlayText;
    public GameObject RhinboLogo;
    public GameObject SettingsButton;
    public GameObject BestRunsButton;
    public GameObject MeButton;
    public GameObject ShopButton;
    public GameObject FrontShopButton;
    public GameObject RetryButton;
    public GameObject MissionsButton;
    public GameObject HomeButton;
    public GameObject ForwardButton;
    public GameObject BackButton;
    public GameObject ResumeButton;
    public GameObject PauseHomeButton;
    public GameObject RateButton;
    public GameObject PauseButton;

    // Game Windows/Screens
    public GameObject PauseWindow;
    public GameObject SettingsWindow;
    public GameObject SaveMeWindow;
    public GameObject GameOverWindow;
    public GameObject MissionsWindow;
    public GameObject RateWindow;
    public GameObject RateWindowBackground;
    public GameObject MeUIWindow;

    // Sound Controls
    public Image SoundIcon;
    /// <summary>
    /// Icon for the music toggle. Sprite index 0 is used when music volume is non-zero and index 1
    /// when it is zero.
    /// </summary>
    public Image MusicIon;
    public Sprite[] SoundSprites;
    public Sprite[] MusicSprites;

    // Game Bonus Coins
    public RectTransform GameBonusCoinsUIRect;
    public Text GameBounsCoinsText;

    // Smash Bonus Points
    public RectTransform SmashBonusUIRect;
    public Text SmashBonusText;
    /// <summary>
    /// Smash points queued but not yet added to GameScore. OnCarSmash adds to it and _OnCarSmash
    /// drains it into the score.
    /// </summary>
    private int SmashBonusPoints = 0;
    /// <summary>
    /// True while a smash panel animation is sliding in or draining. Later smashes then only raise
    /// the queued total and its text, instead of starting a second slide.
    /// </summary>
    private bool isSmashPointsActive = false;

    // InstaRage
    public GameObject InstaRageUI;
    public Text InstarageCounterText;

    // Magnet
    public float MagnetActiveTime = 0;
    public GameObject MagnetUI;

    // Coin Multipliyer
    public GameObject CoinMultiplierUI;
    /// <summary>
    /// Seconds of double coins left. While it is above zero, GetCoinMultiplayerRate returns 2.
    /// Update hides CoinMultiplierUI when it reaches zero.
    /// </summary>
    public float CoinMultiplayerActiveTime = 0;
    public GameObject CoinMultiplayerUI;

    // Score Booster
    public float ScoreBoosterActiveTime = 0;
    public GameObject ScoreMultiplayerUI;
    public Text ScoreMultiplayerLevelText;

    // Rage Mode
    public GameObject RageModeUI;
    /// <summary>
    /// Its fillAmount shows the rage charge, or the rage time remaining while rage mode is active.
    /// </summary>
    public Image RageModeMaskImage;
    public UIRageBar RageModeUIBlink;
    /// <summary>
    /// Rage charge from 0 to 1. A double tap triggers rage only at exactly 1, and only spends an
    /// InstaRage below 0.9.
    /// </summary>
    private float _rageModeChargeAmount = 0.0f;
    /// <summary>
    /// Seconds needed to charge from 0 to 1, because Update adds deltaTime divided by this value
    /// each frame. The starting 40 is replaced by SessionManager's regen speed when a run starts.
    /// </summary>
    private float _rageModeChargeSpeed = 40f;

    // Head Start
    public float HeadStartActiveTime = 0f;

    // Shop Windows
    public GameObject CoinShopWindow;
    public GameObject BucksShopWindow;
    public GameObject ShopWindow;

    // Tutorial
    public Text TutorialText;
    public Image Arrow;
    /// <summary>
    /// True while the tutorial is unfinished. It blocks booster panels and sends a death straight
    /// to game over instead of the save-me window.
    /// </summary>
    private bool isTutorialMode = false;
    /// <summary>
    /// False during the tutorial until its "Rage" step, so double taps cannot trigger rage or
    /// InstaRage before then.
    /// </summary>
    private bool allowInstarage = true;

    // Mystery Box
    private bool _CancelTap = false;
    public GameObject MysteryboxTapToUnlock;
    public GameObject MysteryboxKeycardIcon;
    public GameObject MysteryBoxKeycardCount;
    public GameObject MysteryBoxPrizeText;

    // BoosterPanelUI
    public RectTransform BoosterPanelUIRect;
    /// <summary>
    /// Shows "x N", the count of the booster currently offered by _ShowNextBooster.
    /// </summary>
    public Text BoosterPanelCountText;
    public GameObject BoosterPanelScoreBoosterIcon;
    public GameObject BoosterPanelHeadStartIcon;
    /// <summary>
    /// When true, a waiting booster panel slides out and Update stops offering score boosters. It
    /// is set on pause, save-me, game over and mystery box, and cleared on save-me use and on
    /// return from the bucks shop to pause.
    /// </summary>
    private bool HideBoostersPanel = false;
    /// <summary>
    /// Lets only one booster panel coroutine run at a time. ShowNextBooster returns at once while
    /// it is true, and the coroutine clears it after sliding out.
    /// </summary>
    private bool isBoosterPanelVisible = false;

    public GameObject MeWindowCharacter;
    /// <summary>
    /// Hidden whenever the back button closes the coin or bucks shop.
    /// </summary>
    public GameObject ConnectingWindow;

    /// <summary>
    /// NewMissions and NewCharacters are badges shown in Start until the missions or character
    /// window has been opened once.
    /// </summary>
    public GameObject NewMissions;
    public GameObject NewCharacters;

    /// <summary>
    /// Must be assigned, because Awake clears its text unconditionally.
    /// </summary>
    public Text Debugger;

    /// <summary>
    /// OnRetryClick sets this before calling GameManager.OnRetry. Because it is static, it outlives
    /// this instance, and a later Start that sees it true calls OnScreenTap so a run begins without
    /// a tap. OnScreenTap clears it.
    /// </summary>
    private static bool _autoStartRunOnReload = false;

    /// <summary>
    /// Time scale saved when pausing and restored on resume, so a run paused at a non-default scale
    /// resumes at that scale rather than at 1.
    /// </summary>
    private float _resumeTimeScale = 1f;

    void Awake()
    {
        // Assigning here rather than in Start lets other components use UIManager.current in their
        // own Start.
        current = this;
        Debugger.text = string.Empty;
    }

    // Use this for initialization
    void Start()
    {
        // All tap, double tap and Escape input reaches this class through OnSwipe.
        ControlKit.current.OnSwipe += OnSwipe;


        // The badges stay until ShowMissionsWindow or ShowMeWindow stores "yes" under these keys.
        // Any value read other than "no" hides them.
        if (DataManager.GetString("NewMissions-1-clicked", "no") == "no")
        {
            NewMissions.SetActive(true);
        }
        if (DataManager.GetString("NewCharacters-1-clicked", "no") == "no")
        {
            NewCharacters.SetActive(true);
        }

        // A volume of exactly zero shows the off sprite at index 1. Any other volume shows the on
        // sprite at index 0.
        if (SoundManager.current.SoundVolume == 0)
        {
            SoundIcon.sprite = SoundSprites[1];
        }
        else
        {
            SoundIcon.sprite = SoundSprites[0];
        }

        if (SoundManager.current.MusicVolume == 0)
        {
            MusicIon.sprite = MusicSprites[1];
        }
        else
        {
            MusicIon.sprite = MusicSprites[0];
        }

        CoinsCounter.text = SessionManager.current.Coins.ToString("N0");
        // Starting the displayed value at the real total stops Update from counting up from zero
        // on load.
        _displayingCoins = SessionManager.current.Coins;

        GameCoinsCounterText.text = "0";
        GameScoreCounterText.text = "0";

        UpdateInstarageCounterText();
        RefreshScoreMultiplierLevel();

        BucksCounter.text = SessionManager.current.Bucks.ToString("N0");
        _displayingBucks = SessionManager.current.Bucks;

        // A tutorial run starts with the bar 0.7 charged, with InstaRage disabled until the
        // tutorial's "Rage" step. Otherwise both tutorial flags are cleared.
        if (!SessionManager.current.IsTutorialCompleted)
        {
            _rageModeChargeAmount = 0.7f;
            isTutorialMode = true;
            allowInstarage = false;
        }
        else
        {
            isTutorialMode = false;
            allowInstarage = true;
        }

        // Continues the retry flow: the run starts straight away instead of waiting on the menu.
        if(_autoStartRunOnReload)
        {
            OnScreenTap();
        }
    }

    void OnSwipe(Elreno.Actions _action)
    {
        // Tap tries to start a run, and DoubleTap tries to trigger rage. Any other action except
        // Escape is ignored.
        switch (_action)
        {
            case Elreno.Actions.Tap:
                OnScreenTap();
                break;
            case Elreno.Actions.DoubleTap:
                OnDoubleTap();
                break;
            // Escape acts on the topmost visible control in this order: back button, pause during
            // a run, resume while paused, forward button, then home from game over. Otherwise it
            // quits the application, except on the save-me screen, where it does nothing.
            case Elreno.Actions.Escape:
                if (BackButton.activeSelf)
                {
                    OnBackButtonPressed();
                }
                else if (GameScreen == GameScreens.Game)
                {
                    OnPauseClick();
                }
                else if (GameScreen == GameScreens.Pause)
                {
                    OnResumeClick();

                }
                else if (ForwardButton.activeSelf)
                {
                    OnForwardButtonPressed();
                }
                else if (GameScreen == GameScreens.GameOver)
                {
                    LoadMainMenu();
                }
                else if (GameScreen != GameScreens.SaveMe)
                {
                    Application.Quit();
                }
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if(DebugMode)
        {
            // Five debug lines, joined with CR LF.
            Debugger.text = "Track: " + GameManager.current.GetCurrentTrack() + "\r\nLevel: " + GameManager.current.GetCurrentLevel() + "\r\nDistance: " + Mathf.FloorToInt(Rhinbo.current.TrackDistance) + "\r\nKilled By: " + Rhinbo.current.KilledByCollider + "\r\nSpeed:" + Rhinbo.current.speed;
        }

        // Each frame the displayed coins move by one fifth of the gap, rounded down, and at least
        // by 1, without overshooting. For example, from 100 toward 200 the display reads 120, 136,
        // 148, 158 and so on. Once the gap is under 10, it moves 1 per frame.
        if (_displayingCoins != SessionManager.current.Coins)
        {
            int _steps = Mathf.FloorToInt(Mathf.Abs(_displayingCoins - SessionManager.current.Coins) / 5f);
            if (_steps < 1)
            {
                _steps = 1;
            }

            if (_displayingCoins > SessionManager.current.Coins)
            {
                _displayingCoins = _displayingCoins - _steps;
                if (_displayingCoins < SessionManager.current.Coins)
                {
                    _displayingCoins = SessionManager.current.Coins;
                }
            }
            else if (_displayingCoins < SessionManager.current.Coins)
            {
                _displayingCoins = _displayingCoins + _steps;
                if (_displayingCoins > SessionManager.current.Coins)
                {
                    _displayingCoins = SessionManager.current.Coins;
                }
            }
            CoinsCounter.text = _displayingCoins.ToString("N0");
        }
        // Same easing for bucks, so bucks added elsewhere also count up on screen.
        if (_displayingBucks != SessionManager.current.Bucks)
        {
            int _steps = Mathf.FloorToInt(Mathf.Abs(_displayingBucks - SessionManager.current.Bucks) / 5f);
            if (_steps < 1)
            {
                _steps = 1;
            }

            if (_displayingBucks > SessionManager.current.Bucks)
            {
                _displayingBucks = _displayingBucks - _steps;
                if (_displayingBucks < SessionManager.current.Bucks)
                {
                    _displayingBucks = SessionManager.current.Bucks;
                }
            }
            else if (_displayingBucks < SessionManager.current.Bucks)
            {
                _displayingBucks = _displayingBucks + _steps;
                if (_displayingBucks > SessionManager.current.Bucks)
                {
                    _displayingBucks = SessionManager.current.Bucks;
                }
            }
            BucksCounter.text = _displayingBucks.ToString("N0");
        }

        // The score is floored and written every frame, whatever the screen.
        GameScoreCounterText.text = Mathf.FloorToInt(SessionManager.current.GameScore).ToString();

        if (GameScreen == GameScreens.Game)
        {
            // During rage, the bar shows the rage time left divided by the full duration at the
            // current rage level. Charge is held at 0, so recharging starts only once rage ends.
            if (Rhinbo.current.IsRageMode())
            {
                float _amount = Rhinbo.current.RageModeActiveTime / GameSettings.current.GetRageModeDuration(SessionManager.current.RageModeLevel);
                _rageModeChargeAmount = 0f;
                RageModeMaskImage.fillAmount = _amount;
            }
            else
            {
                // Outside rage, charge rises by deltaTime/_rageModeChargeSpeed. At a speed of 40,
                // an empty bar fills after 40 seconds of Game time. It is clamped to 1. The pulse
                // and ready sound play once, on the frame it reaches 1, because this block is
                // skipped afterwards.
                if (_rageModeChargeAmount < 1f)
                {
                    _rageModeChargeAmount += Time.deltaTime / _rageModeChargeSpeed;
                    if (_rageModeChargeAmount > 1f)
                    {
                        _rageModeChargeAmount = 1f;
                    }
                    RageModeMaskImage.fillAmount = _rageModeChargeAmount;

                    if (_rageModeChargeAmount == 1f)
                    {
                        RageModeUIBlink.Pulse();
                        SoundManager.current.PlayRageModeReady();
                    }
                }
                
            }

            // Clamping at 0 makes the == 0 check true only on the frame the timer runs out. On
            // later frames the > 0 guard skips the block, so each timer's end actions run once.
            if (MagnetActiveTime > 0)
            {
                MagnetActiveTime = Mathf.Clamp(MagnetActiveTime - Time.deltaTime, 0, 10000);
                if (MagnetActiveTime == 0)
                {
                    Rhinbo.current.ActivateMagnet(false);
                }

            }

            if (CoinMultiplayerActiveTime > 0)
            {
                CoinMultiplayerActiveTime = Mathf.Clamp(CoinMultiplayerActiveTime - Time.deltaTime, 0f, 1000f);
                if (CoinMultiplayerActiveTime == 0)
                {
                    CoinMultiplierUI.SetActive(false);
                }
            }

            // When the score booster ends, the multiplier text is refreshed (no longer doubled,
            // since the timer is now 0) and turned yellow, and the next score booster is offered.
            if(ScoreBoosterActiveTime > 0)
            {
                ScoreBoosterActiveTime = Mathf.Clamp(ScoreBoosterActiveTime - Time.deltaTime, 0f, 1000f);
                if (ScoreBoosterActiveTime == 0)
                {
                    RefreshScoreMultiplierLevel();
                    ScoreMultiplayerLevelText.color = Color.yellow;                       
                    ShowNextBooster(1);
                }
            }

            // Ending a head start offers a score booster, stops the head start on Rhinbo and puts
            // time back to normal speed.
            if(HeadStartActiveTime > 0)
            {
                HeadStartActiveTime = Mathf.Clamp(HeadStartActiveTime - Time.deltaTime, 0f, 1000f);
                if (HeadStartActiveTime == 0)
                {
                    ShowNextBooster(1);
                    Rhinbo.current.StopHeadStart();
                    Time.timeScale = 1f;
                }
            }

            // While no score booster runs and some are owned, the panel is offered every frame.
            // ShowNextBooster returns at once while a panel is visible, so panels do not stack.
            if (ScoreBoosterActiveTime == 0 && SessionManager.current.ScoreBoosters > 0 && !HideBoostersPanel)
            {
               ShowNextBooster(1);
            }
        }
    }

    public void OnDoubleTap()
    {
        // A double tap acts only when InstaRage is allowed, Rhinbo has gone more than 10 units, no
        // head start is active, rage is not already on, and the screen is Game.
        if (allowInstarage)
        {
            if (Rhinbo.current.Distance > 10)
            {
                if (HeadStartActiveTime == 0)
                {
                    if (!Rhinbo.current.IsRageMode())
                    {
                        if (GameScreen == GameScreens.Game)
                        {
                            // A full bar starts rage for free. Below 0.9, one InstaRage is spent
                            // instead. From 0.9 up to just under 1, for example 0.95, the tap does
                            // nothing.
                            if (_rageModeChargeAmount >= 1f)
                            {
                                // Start Rage Mode
                                EnableRageMode();
                            }
                            else if (_rageModeChargeAmount < 0.9f)
                            {
                                if (SessionManager.current.InstaRages > 0)
                                {
                                    // Start InstaRage before Rage is fully charged
                                    SessionManager.current.InstaRages--;
                                    // The bar is emptied even though the rage was bought, so the
                                    // charge restarts from zero after this rage.
                                    _rageModeChargeAmount = 0f;
                                    Rhinbo.current.GoRageMode();
                                    UpdateInstarageCounterText();
                                    RageModeUIBlink.StopPulse();
                                    SessionManager.current.SessionBoosterUse++;
                                    MissionManager.current.OnBoosterUse("Instarage");
                                    SoundManager.current.PlayItemPickup();
                                }
                            }
                        }
                    }
                }
            }
        }
        
        
    }

    void OnScreenTap()
    {
        // Cleared on every tap, so the auto-start request is honored at most once.
        _autoStartRunOnReload = false;

        // A run starts only from the Menu screen, and only when no rate, bucks shop, coin shop,
        // shop or missions window is open.
        if (RateWindow.activeSelf == false)
        {
            if (!BucksShopWindow.activeSelf)
            {
                if (!CoinShopWindow.activeSelf)
                {
                    if (!ShopWindow.activeSelf)
                    {
                        if (!MissionsWindow.activeSelf)
                        {
                            if (GameScreen == GameScreens.Menu)
                            {
                                RefreshScoreMultiplierLevel();
                                // Read when the run starts, so a regen upgrade bought in the menu
                                // applies to this run.
                                _rageModeChargeSpeed = SessionManager.current.GetRageModeRegenSpeed();
                                GameScreen = UIManager.GameScreens.Game;
                                ShowMenuButtons(false);
                                CoinsBar.SetActive(false);
                                CashBar.SetActive(false);
                                GameCoinsUI.SetActive(true);
                                GameScoreUI.SetActive(true);
                                PauseButton.SetActive(true);
                                InstaRageUI.SetActive(true);
                                RageModeUI.SetActive(true);

                                RhinboShirt.material = JacketMaterials[SessionManager.current.CurrentJacket];
                                RhinboFace.material = FaceMaterials[SessionManager.current.CurrentJacket];

                                // Only the hat at the current jacket index is shown. Null slots
                                // are skipped, so a jacket without a hat leaves all hats hidden.
                                for (int i = 0; i < RhinboHats.Length; i++)
                                {
                                    if (RhinboHats[i])
                                    {
                                        if (SessionManager.current.CurrentJacket == i)
                                        {
                                            RhinboHats[i].SetActive(true);
                                        }
                                        else
                                        {
                                            RhinboHats[i].SetActive(false);
                                        }
                                    }
                                }

                                // Item 0 offers a head start first and falls back to a score
                                // booster if none are owned.
                                ShowNextBooster(0);

                                // An active StartScene takes over starting the run itself. If it
                                // is missing or inactive, the camera trigger and Rhinbo.StartRun
                                // start the run here.
                                if (StartScene.current)
                                {
                                    if (StartScene.current.gameObject.activeInHierarchy)
                                    {
                                        StartScene.current.OnScreenTap();
                                    }
                                    else
                                    {
                                        MainCamera.GetComponent<Animator>().SetTrigger("MoveCamera");
                                        Rhinbo.current.StartRun();
                                    }
                                }
                                else
                                {
                                    MainCamera.GetComponent<Animator>().SetTrigger("MoveCamera");
                                    Rhinbo.current.StartRun();
                                }
                            }
                        }
                    }
                }
            }
        }



    }

    /// <summary>
    /// Starts rage only from a full bar when rage is not already on. It spends no InstaRage and
    /// reports no mission booster use, but still counts a session booster use.
    /// </summary>
    public void EnableRageMode()
    {
        if (!Rhinbo.current.IsRageMode())
        {
            if (_rageModeChargeAmount >= 1f)
            {
                RageModeUIBlink.StopPulse();
                _rageModeChargeAmount = 0f;
                Rhinbo.current.GoRageMode();
                SessionManager.current.SessionBoosterUse++;
            }
        }
    }

    /// <summary>
    /// The back button is shown so that back or Escape can close the window. Menu buttons are
    /// hidden behind it.
    /// </summary>
    public void ShowSettingsWindow()
    {
        BackButton.SetActive(true);
        RetryButton.SetActive(false);
        SettingsWindow.SetActive(true);
        ShowMenuButtons(false);
        SoundManager.current.PlayTapSound();
    }

    /// <summary>
    /// Restores the controls of the screen the window was opened from: menu buttons on Menu, or
    /// retry, shop and home on GameOver. Other screens get nothing back here.
    /// </summary>
    public void CloseSettingsWindow()
    {
        SettingsWindow.SetActive(false);
        if (GameScreen == GameScreens.Menu)
        {
            ShowMenuButtons(true);
        }
        if (GameScreen == GameScreens.GameOver)
        {
            RetryButton.SetActive(true);
            ShopButton.SetActive(true);
            HomeButton.SetActive(true);
        }
    }

    /// <summary>
    /// Toggles the whole menu set, including the coin and cash bars.
    /// </summary>
    void ShowMenuButtons(bool show)
    {        
        TapToPlayText.SetActive(show);
        SettingsButton.SetActive(show);
        BestRunsButton.SetActive(show);
        MeButton.SetActive(show);
        FrontShopButton.SetActive(show);
        MissionsButton.SetActive(show);
        CoinsBar.SetActive(show);
        CashBar.SetActive(show);
        RhinboLogo.SetActive(show);
        RateButton.SetActive(show);

        // The new game icon needs both show and a loaded NewGame. Hiding the menu always hides it.
        if (show)
        {
            if(NewGame.current.IsLoaded)
            {
                NewGameIcon.SetActive(true);
            }
            else
            {
                NewGameIcon.SetActive(false);
            }
            
        }
        else
        {
            NewGameIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles between 0 and 100. Any non-zero volume counts as on and is switched off.
    /// </summary>
    public void OnSoundButtonClick()
    {
        if (SoundManager.current.SoundVolume == 0)
        {
            SoundManager.current.SetSoundVolume(100);
            SoundIcon.sprite = SoundSprites[0];
        }
        else
        {
            SoundManager.current.SetSoundVolume(0);
            SoundIcon.sprite = SoundSprites[1];
        }
        SoundManager.current.PlayTapSound();
    }

    /// <summary>
    /// Same toggle for music volume and its icon.
    /// </summary>
    public void OnMusicButtonClick()
    {
        if (SoundManager.current.MusicVolume == 0)
        {
            SoundManager.current.SetMusicVolume(100);
            MusicIon.sprite = MusicSprites[0];
        }
        else
        {
            SoundManager.current.SetMusicVolume(0);
            MusicIon.sprite = MusicSprites[1];
        }
        SoundManager.current.PlayTapSound();
    }

    public void ShowMeWindow()
    {
        // Opening this window clears the characters badge for good.
        DataManager.SetString("NewCharacters-1-clicked", "yes");
        NewCharacters.SetActive(false);
        SoundManager.current.PlayTapSound();
        ShowMenuButtons(false);
        GameScreen = GameScreens.ME;
        MeWindowCharacter.SetActive(true);
        MeUIWindow.SetActive(true);
        CoinsBar.SetActive(true);
        CashBar.SetActive(true);
        BackButton.SetActive(true);
    }

    /// <summary>
    /// Hides the run controls and sets HideBoostersPanel so a waiting booster panel slides away.
    /// </summary>
    public void ShowSaveMeWindow()
    {
        PauseButton.SetActive(false);
        InstaRageUI.SetActive(false);
        RageModeUI.SetActive(false);
        HideBoostersPanel = true;
        // Tutorial runs skip save-me and go straight to the game-over flow.
        if (isTutorialMode)
        {
            ShowGameOverWindow();
        }
        else
        {
            GameScreen = GameScreens.SaveMe;
            CashBar.SetActive(true);
            SaveMeWindow.SetActive(true);
        }
    }

    /// <summary>
    /// Undoes ShowSaveMeWindow: the run HUD comes back, Rhinbo is revived through SaveDeath,
    /// GameScreen returns to Game, and the use is reported to missions and the session.
    /// </summary>
    public void OnSaveMeActivated()
    {
        HideBoostersPanel = false;
        PauseButton.SetActive(true);
        InstaRageUI.SetActive(true);
        CashBar.SetActive(false);
        CoinsBar.SetActive(false);
        RageModeUI.SetActive(true);
        Rhinbo.current.SaveDeath();
        GameScreen = GameScreens.Game;
        MissionManager.current.OnSaveMeUsed();
        SessionManager.current.SaveMeUsed++;
    }

    public void ShowRateWindow()
    {
        // Once RateDisplayed is true, the rate checks in ShowGameOverWindow and
        // OnForwardButtonPressed no longer show the window in this session.
        SessionManager.current.RateDisplayed = true;
        RateWindowBackground.SetActive(true);
        RateWindow.SetActive(true);
        CoinsBar.SetActive(false);
        CashBar.SetActive(false);
        ShowMenuButtons(false);
    }

    /// <summary>
    /// From the menu, the back button closes the rate window. OnBackButtonPressed sends it through
    /// OnForwardButtonPressed, which restores the menu buttons.
    /// </summary>
    public void OnMenuRateWindowClicked()
    {
        BackButton.SetActive(true);
        ShowRateWindow();
    }

    public void OnRateButtonClicked()
    {
        // Storing "yes" under the rate key stops every later rate prompt. The forward step then
        // closes the window and continues the flow.
        PlayerPrefs.SetString(DataManager.GetRateKey(), "yes");
        Application.OpenURL(DataManager.GetRateURL());
        OnForwardButtonPressed();
    }

    /// <summary>
    /// After a death the flow is: the mystery box if any keycards are held, otherwise the missions
    /// window when a bonus is collectable, otherwise the game over window. The forward button walks
    /// through the remaining steps.
    /// </summary>
    public void OnGameOver()
    {
        HideBoostersPanel = true;
        PauseButton.SetActive(false);
        InstaRageUI.SetActive(false);
        RageModeUI.SetActive(false);

        if (SessionManager.current.KeyCards > 0)
        {
            ShowMysteryBox();
        }
        else
        {
            if (MissionManager.current.GetMissionSet().HasCollectableBonus())
            {
                GameScreen = GameScreens.GameOverMissions;
                ShowMissionsWindow();
            }
            else
            {
                ShowGameOverWindow();
            }
        }
        
    }

    public void OnKeycardButtonClick()
    {
        // Set before ShowMysteryBox so that it hides the menu buttons, keeps this front-end state,
        // and forward returns to the menu.
        GameScreen = GameScreens.FrontEndMysteryBox;
        ShowMysteryBox();
    }

    /// <summary>
    /// Shows the box scene with the coin and cash bars and a forward button, and hides the run HUD.
    /// </summary>
    private void ShowMysteryBox()
    {


        HideBoostersPanel = true;

        if (GameScreen == GameScreens.FrontEndMysteryBox)
        {
            ShowMenuButtons(false);
        }
        else
        {
            GameScreen = GameScreens.MysteryBox;
        }
        MysteryBoxes.SetActive(true);

        // Zeroing the timers here does not run Update's end actions, which need a timer above
        // zero. It does make the coin rate and score level fall back to their base values.
        MagnetActiveTime = 0;
        CoinMultiplayerActiveTime = 0;
        ScoreBoosterActiveTime = 0;
        InstaRageUI.SetActive(false);
        PauseButton.SetActive(false);
        GameScoreUI.SetActive(false);
        GameCoinsUI.SetActive(false);

        CoinsBar.SetActive(true);
        CashBar.SetActive(true);

        ForwardButton.SetActive(true);

    }
    
    /// <summary>
    /// Offers the rate window instead of the game over window when the rate key is still "no", it
    /// has not been shown this session, TotalSessionLength is over 500 and the run beat BestScore.
    /// Closing the rate window comes back here with RateDisplayed set, so the game over window then
    /// follows.
    /// </summary>
    private void ShowGameOverWindow()
    {
        bool _showrate = false;
        if (PlayerPrefs.GetString(DataManager.GetRateKey(), "no") == "no")
        {
            if (!SessionManager.current.RateDisplayed)
            {
                if (SessionManager.current.TotalSessionLength > 500)
                {
                    if (SessionManager.current.GameScore > SessionManager.current.BestScore)
                    {
                        _showrate = true;
                    }

                }
            }
        }

        MagnetActiveTime = 0;
        CoinMultiplayerActiveTime = 0;
        ScoreBoosterActiveTime = 0;
        HideBoostersPanel = true;

        InstaRageUI.SetActive(false);
        PauseButton.SetActive(false);
        RageModeUIBlink.StopPulse();

        if (_showrate)
        {
            ShowRateWindow();
        }
        else
        {
            GameScreen = GameScreens.GameOver;
            // Missions are told about the game over only when the window actually appears, not
            // when the rate window is shown first.
            MissionManager.current.OnGameOver();
            
            ForwardButton.SetActive(false);
            ShopButton.SetActive(true);
            GameOverWindow.SetActive(true);
            RetryButton.SetActive(true);
            HomeButton.SetActive(true);

            GameScoreUI.SetActive(false);
            GameCoinsUI.SetActive(false);

            CoinsBar.SetActive(true);
            CashBar.SetActive(true);
        }
    }

/// <summary>
/// Moves the post-run flow one step forward from whichever step is open: rate window, missions,
/// mystery box or front-end mystery box.
/// </summary>
public void OnForwardButtonPressed()
    {
        SoundManager.current.PlayTapSound();

        ForwardButton.SetActive(false);

        // Closing the rate window returns to the menu buttons when it was opened from the menu.
        // Otherwise it continues to missions or game over.
        if (RateWindow.activeSelf)
        { 
          // Come from Main Menu or from Game Over screen
            BackButton.SetActive(false);
            RateWindow.SetActive(false);
            RateWindowBackground.SetActive(false);

            if (GameScreen == (GameScreens.Menu))
            {
                ShowMenuButtons(true);
                return;
            }
            else
            {
                // Missions are opened only when a bonus is collectable and the missions window is
                // not already open. Otherwise the flow goes to the game over window.
                if (MissionManager.current.GetMissionSet().HasCollectableBonus()&&!MissionsWindow.activeSelf)
                {
                    GameScreen = GameScreens.GameOverMissions;
                    ShowMissionsWindow();
                }
                else
                {
                    ShowGameOverWindow();
                }
            }
            return;
        }

        // Leaving the missions step goes to the mystery box if keycards remain, otherwise to game
        // over.
        if (GameScreen == GameScreens.GameOverMissions)
        {
            MissionsWindow.SetActive(false);
            if (SessionManager.current.KeyCards > 0)
            {
                ShowMysteryBox();
            }
            else
            {
                ShowGameOverWindow();
            }
        }

        else if (GameScreen == GameScreens.MysteryBox)
        {
            MysteryBoxKeycardCount.SetActive(false);
            MysteryboxKeycardIcon.SetActive(false);
            MysteryboxTapToUnlock.SetActive(false);
            MysteryBoxPrizeText.SetActive(false);
            MainCamera.gameObject.SetActive(true);
            MysteryBoxes.SetActive(false);

            // After the mystery box, the rate window needs only the key still at "no", no earlier
            // display and TotalSessionLength over 500. Unlike ShowGameOverWindow, no new best
            // score is required.
            bool _showrate = false;
            if (PlayerPrefs.GetString(DataManager.GetRateKey(), "no") == "no")
            {
                if (!SessionManager.current.RateDisplayed)
                {
                    if (SessionManager.current.TotalSessionLength > 500)
                    {
                        _showrate = true;
                    }
                }
            }
            
            if (_showrate)
            {
                ShowRateWindow();
            }
            else
            {
                if (MissionManager.current.GetMissionSet().HasCollectableBonus() && !MissionsWindow.activeSelf)
                {
                    GameScreen = GameScreens.GameOverMissions;
                    ShowMissionsWindow();
                }
                else
                {
                    ShowGameOverWindow();
                }
            }
        }

        // A separate check, not part of the chain above. It closes the box opened from the menu
        // and returns to the Menu screen.
        if (GameScreen == GameScreens.FrontEndMysteryBox)
        {
            MysteryBoxKeycardCount.SetActive(false);
            MysteryboxKeycardIcon.SetActive(false);
            MysteryboxTapToUnlock.SetActive(false);
            MysteryBoxPrizeText.SetActive(false);
            MainCamera.gameObject.SetActive(true);
            MysteryBoxes.SetActive(false);
            ShowMenuButtons(true);
            GameScreen = GameScreens.Menu;
        }
    }

    /// <summary>
    /// Closes the topmost overlay, checked as bucks shop, then coin shop, then the rest. For the
    /// shops, the screen they covered is rebuilt according to GameScreen, which the shop openers
    /// leave unchanged except for the shop screens.
    /// </summary>
    public void OnBackButtonPressed()
    {
        SoundManager.current.PlayTapSound();

        BackButton.SetActive(false);

        if (BucksShopWindow.activeSelf)
        {           
            BucksShopWindow.SetActive(false);
            ConnectingWindow.SetActive(false);
            // From either shop screen, the item shop is reopened. OpenShop hides the menu buttons
            // again and keeps GameScreen as it is.
            if ((GameScreen == GameScreens.FrontEndShop)||(GameScreen == GameScreens.GameOverShop))
            {
                ShowMenuButtons(true);
                OpenShop();
            }
            
            if ((GameScreen == GameScreens.GameOver))
            {                
                ShowGameOverWindow();
            }
            // Save-me is rebuilt through ShowSaveMeWindow, which shows the cash bar again and
            // re-hides the run controls.
            if ((GameScreen == GameScreens.SaveMe))
            {
                CashBar.SetActive(false);
                ShowSaveMeWindow();
            }
            if (GameScreen == GameScreens.Menu)
            {
                ShowMenuButtons(true);
            }
            if (GameScreen == GameScreens.FrontEndMissions)
            {
                ShowMissionsWindow();
            }
            // Restores the pause screen (missions window with resume and home buttons) and lets
            // booster panels show again.
            if(GameScreen == GameScreens.Pause)
            {
                CoinsBar.SetActive(true);
                CashBar.SetActive(true);
                MissionsWindow.SetActive(true);
                BackButton.SetActive(false);
                ResumeButton.SetActive(true);
                PauseHomeButton.SetActive(true);
                HideBoostersPanel = false;
            }
            if (GameScreen == GameScreens.GameOverMissions)
            {
                MissionsWindow.SetActive(true);
                BackButton.SetActive(false);
                ForwardButton.SetActive(true);
            }
            if (GameScreen == GameScreens.MysteryBox)
            {
                ForwardButton.SetActive(true);
                MysteryBoxKeycardCount.SetActive(true);
                MysteryboxKeycardIcon.SetActive(true);
                MysteryboxTapToUnlock.SetActive(true);
                MysteryBoxPrizeText.SetActive(true);
            }
            if (GameScreen == GameScreens.FrontEndMysteryBox)
            {
                ForwardButton.SetActive(true);
                MysteryBoxKeycardCount.SetActive(true);
                MysteryboxKeycardIcon.SetActive(true);
                MysteryboxTapToUnlock.SetActive(true);
                MysteryBoxPrizeText.SetActive(true);
            }
            // Reopens the character window and keeps the back button, so a second back press
            // returns to the menu.
            if (GameScreen == GameScreens.ME)
            {
                CoinsBar.SetActive(true);
                CashBar.SetActive(true);
                MeWindowCharacter.SetActive(true);
                MeUIWindow.SetActive(true);
                BackButton.SetActive(true);
                RefreshScoreMultiplierLevel();
            }
        }


        else 
            if (CoinShopWindow.activeSelf)
            {
                CoinShopWindow.SetActive(false);
                ConnectingWindow.SetActive(false);
                if ((GameScreen == GameScreens.FrontEndShop) || (GameScreen == GameScreens.GameOverShop))
                {
                    ShowMenuButtons(true);
                    OpenShop();
                }

                if ((GameScreen == GameScreens.GameOver))
                {
                    ShowGameOverWindow();
                }
                if (GameScreen == GameScreens.Menu)
                {
                    ShowMenuButtons(true);
                }
                if (GameScreen == GameScreens.FrontEndMissions)
                {
                    ShowMissionsWindow();
                }
                if (GameScreen == GameScreens.Pause)
                {
                    CoinsBar.SetActive(true);
                    CashBar.SetActive(true);
                    MissionsWindow.SetActive(true);
                    BackButton.SetActive(false);
                    ResumeButton.SetActive(true);
                    PauseHomeButton.SetActive(true);
                }
                if (GameScreen == GameScreens.GameOverMissions)
                {
                    MissionsWindow.SetActive(true);
                    BackButton.SetActive(false);
                    ForwardButton.SetActive(true);
                }
                if (GameScreen == GameScreens.MysteryBox)
                {
                    CoinsBar.SetActive(true);
                    CashBar.SetActive(true);
                    ForwardButton.SetActive(true);
                    MysteryBoxKeycardCount.SetActive(true);
                    MysteryboxKeycardIcon.SetActive(true);
                    MysteryboxTapToUnlock.SetActive(true);
                    MysteryBoxPrizeText.SetActive(true);
                }
                if (GameScreen == GameScreens.FrontEndMysteryBox)
                {
                    ForwardButton.SetActive(true);
                    MysteryBoxKeycardCount.SetActive(true);
                    MysteryboxKeycardIcon.SetActive(true);
                    MysteryboxTapToUnlock.SetActive(true);
                    MysteryBoxPrizeText.SetActive(true);
                }
                if (GameScreen == GameScreens.ME)
                {
                    CoinsBar.SetActive(true);
                    CashBar.SetActive(true);
                    MeWindowCharacter.SetActive(true);
                    MeUIWindow.SetActive(true);
                    BackButton.SetActive(true);
                }

            }
        
        else
        {
            // Closing missions returns to the Menu screen only when they were opened from it. This
            // is not an else branch, so the checks below still run.
            if (MissionsWindow.activeSelf)
            {
                MissionsWindow.SetActive(false);
                if (GameScreen == GameScreens.FrontEndMissions)
                {
                    GameScreen = GameScreens.Menu;
                    ShowMenuButtons(true);
                }

            }

            // A rate window still open is closed through the forward path.
            if (RateWindow.activeSelf)
            {
                OnForwardButtonPressed();
            }
        
            else 
                if ((GameScreen == GameScreens.Menu) && SettingsWindow.activeSelf)
                {
                    CloseSettingsWindow();
                }
        
            else
            {
                // The character window and the item shop return to the screen they were opened
                // from: the menu, or the game over window for a game-over shop.
                if (GameScreen == GameScreens.ME)
                {
                    MeWindowCharacter.SetActive(false);
                    MeUIWindow.SetActive(false);
                    GameScreen = GameScreens.Menu;
                    ShowMenuButtons(true);
                    BackButton.SetActive(false);
                }

                if (ShopWindow.activeSelf)
                {
                    ShopWindow.SetActive(false);
                   if (GameScreen == GameScreens.FrontEndShop)
                    {
                        ShowMenuButtons(true);
                        GameScreen = GameScreens.Menu;
                    }
                    if(GameScreen == GameScreens.GameOverShop)
                    {
                        ShowGameOverWindow();
                    }

                }
            }
        }
    }

    public void LoadMainMenu()
    {

        SoundManager.current.PlayTapSound();
        // PlayScore(false) is called here in the same way the bonus coroutines call it once their
        // counting ends.
        SoundManager.current.PlayScore(false);
        GameManager.current.LoadMenu();
    }

    public void OnRetryClick()
    {
        // Set before the retry so the next Start auto-starts the run.
        _autoStartRunOnReload = true;
        SoundManager.current.PlayTapSound();
        SoundManager.current.PlayScore(false);
        GameManager.current.OnRetry();
    }

    /// <summary>
    /// The pause screen reuses the missions window with resume and home buttons. Run HUD and
    /// booster offers are hidden.
    /// </summary>
    public void OnPauseClick()
    {
        SoundManager.current.PlayTapSound();
        HideBoostersPanel = true;
        GameScreen = GameScreens.Pause;
        PauseButton.SetActive(false);
        MissionsWindow.SetActive(true);
        ResumeButton.SetActive(true);
        RageModeUI.SetActive(false);
        PauseHomeButton.SetActive(true);
        InstaRageUI.SetActive(false);
        GameScoreUI.SetActive(false);
        GameCoinsUI.SetActive(false);
        CashBar.SetActive(true);
        CoinsBar.SetActive(true);
        // The current scale is saved before freezing time. With timeScale 0, Time.deltaTime is 0
        // and WaitForSeconds does not finish, but coroutines that yield null keep stepping each
        // frame.
        _resumeTimeScale = Time.timeScale;
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Reverses OnPauseClick and restores the saved time scale.
    /// </summary>
    public void OnResumeClick()
    {
        SoundManager.current.PlayTapSound();
        ResumeButton.SetActive(false);
        MissionsWindow.SetActive(false);
        PauseButton.SetActive(true);
        RageModeUI.SetActive(true);
        PauseHomeButton.SetActive(false);
        InstaRageUI.SetActive(true);
        GameScoreUI.SetActive(true);
        GameCoinsUI.SetActive(true);
        CashBar.SetActive(false);
        CoinsBar.SetActive(false);
        GameScreen = GameScreens.Game;
        Time.timeScale = _resumeTimeScale;

    }


    /// <summary>
    /// Each coin counts as many times as the current coin rate. For example, 5 coins under the
    /// multiplier add 10. The run coin text is written at once, without easing.
    /// </summary>
    public void OnCollectCoins(int _coins)
    {
        SessionManager.current.SessionCoins = SessionManager.current.SessionCoins + (_coins * GetCoinMultiplayerRate());
        GameCoinsCounterText.text = SessionManager.current.SessionCoins.ToString();
        SoundManager.current.PlayCoinCollect();
    }

    public void OnBigBucksCollect()
    {
        // The text is written directly, but _displayingBucks still lags by one, so Update's easing
        // rewrites it in N0 format on the next frame.
        SessionManager.current.Bucks += 1;
        BucksCounter.text = SessionManager.current.Bucks.ToString();
    }


    public void UpdateInstarageCounterText()
    {
        InstarageCounterText.text = SessionManager.current.InstaRages + " x";
    }

    public void ShowTutorial(string name)
    {
        StartCoroutine(_ShowTutorial(name));
    }

    /// <summary>
    /// Points the arrow by name: "Jump" up, "Slide" down (flipped about X), "Right" and "Left"
    /// sideways. Any other name keeps the up direction and leaves the earlier rotation in place.
    /// </summary>
    IEnumerator _ShowTutorial(string name)
    {
        var _arrowRect = Arrow.GetComponent<RectTransform>();
        var _direction = Vector2.up;
        if (name == "Jump")
        {
            _arrowRect.rotation = Quaternion.Euler(0, 0, 0);
        }
        if (name == "Slide")
        {         
            _direction = Vector2.down;
            _arrowRect.rotation = Quaternion.Euler(180, 0, 0);
        }
        if (name == "Right")
        {
            _direction = Vector2.right;
            _arrowRect.rotation = Quaternion.Euler(0, 0, -90);
        }
        if (name == "Left")
        {
            _direction = Vector2.left;
            _arrowRect.rotation = Quaternion.Euler(0, 0, 90);
        }

        bool _showArrow = true;
        // The "Rage" step shows the tutorial text for 3 scaled seconds, enables InstaRage and
        // marks the tutorial completed. It shows no arrow.
        if (name == "Rage")
        {
            _showArrow = false;
            TutorialText.gameObject.SetActive(true);
            allowInstarage = true;
            yield return new WaitForSeconds(3f);
            TutorialText.gameObject.SetActive(false);
            isTutorialMode = false;
            SessionManager.current.IsTutorialCompleted = true;
        }

        if (_showArrow)
        {
            // The arrow starts 300 units behind centre and moves 10 per frame for 80 frames,
            // ending 500 past centre. Alpha drops 0.015 per frame, so it is fully transparent
            // after about 67 frames. The speed depends on frame rate.
            _arrowRect.anchoredPosition = _direction * -300;
            Color c;
            c = Arrow.color;
            c.a = 1f;
            Arrow.color = c;

            Arrow.gameObject.SetActive(true);
            for(int i = 0; i < 80; i++)
            {
                _arrowRect.anchoredPosition = _arrowRect.anchoredPosition + (_direction * 10f);
                c.a -= 0.015f;
                Arrow.color = c;
                yield return null;
            }
            Arrow.gameObject.SetActive(false);

        }


    }
    
    public void OnBoosterUse(int item)
    {
        // Ignored when Rhinbo is dead or the screen is not Game. Item 0 is head start and item 1
        // is score booster.
        if (!Rhinbo.current.IsDead())
        {
            if(GameScreen == GameScreens.Game)
            {
                if (item == 0)//Headstart
                {
                    // Head start is refused during rage. Its duration comes from
                    // GetHeadstartDistance but is counted down in Update as seconds of Game time.
                    if (!Rhinbo.current.IsRageMode())
                    {
                        SessionManager.current.HeadStarts -= 1;
                        HeadStartActiveTime = SessionManager.current.GetHeadstartDistance();
                        Rhinbo.current.GoHeadStart();
                        MissionManager.current.OnBoosterUse("Headstart");
                        SoundManager.current.PlayItemPickup();
                    }
                }

                if (item == 1)//ScoreMultiplyer
                {
                    SessionManager.current.ScoreBoosters -= 1;
                    // OnScoreBoosterCollect starts the booster timer and shows the doubled level,
                    // since the screen is already known to be Game.
                    OnScoreBoosterCollect();
                    MissionManager.current.OnBoosterUse("Score");
                    SoundManager.current.PlayItemPickup();
                }
            }
        }

    }

    /// <summary>
    /// Nothing is offered during the tutorial, while a panel is already visible, or while a score
    /// booster runs.
    /// </summary>
    public void ShowNextBooster(int item)
    {
        if (isTutorialMode) { return; }
        if (isBoosterPanelVisible) { return; }

        if (ScoreBoosterActiveTime <= 0)
        {
            // Item 0 prefers a head start and falls back to a score booster. Item 1 offers only a
            // score booster. Nothing happens when the chosen count is zero.
            if (item == 0)
            {
                if (SessionManager.current.HeadStarts > 0)
                {
                    StartCoroutine(_ShowNextBooster(0));
                }
                else
                {
                    if (SessionManager.current.ScoreBoosters > 0)
                    {
                        StartCoroutine(_ShowNextBooster(1));
                    }
                }
            }
            else
            {
                if (SessionManager.current.ScoreBoosters > 0)
                {
                    StartCoroutine(_ShowNextBooster(1));
                }
            }
        }
    }

    /// <summary>
    /// Fills the panel for the offered item, slides it in, waits, and slides it out. The visible
    /// flag stays set throughout, so no second panel can start.
    /// </summary>
    IEnumerator _ShowNextBooster(int item)
    {
        isBoosterPanelVisible = true;
        if (item == 0)
        {
            BoosterPanelCountText.text = "x " + SessionManager.current.HeadStarts.ToString();
            BoosterPanelHeadStartIcon.SetActive(true);
            BoosterPanelScoreBoosterIcon.SetActive(false);
        }
        else if (item == 1)
        {
            BoosterPanelCountText.text = "x " + SessionManager.current.ScoreBoosters.ToString();
            BoosterPanelHeadStartIcon.SetActive(false);
            BoosterPanelScoreBoosterIcon.SetActive(true);
        }

        // The panel moves from x 110 to -74 at (110 + 74) / 20 = 9.2 per frame, about 20 frames.
        // It returns at the same speed.
        BoosterPanelUIRect.anchoredPosition = new Vector2(110, BoosterPanelUIRect.anchoredPosition.y);

        float _xpos = BoosterPanelUIRect.anchoredPosition.x;
        float _steps = (_xpos + 74) / 20;

        while (BoosterPanelUIRect.anchoredPosition.x > -74)
        {
            BoosterPanelUIRect.anchoredPosition = BoosterPanelUIRect.anchoredPosition + new Vector2(-_steps, 0);
            yield return null;
        }

        float timerStart = Time.time;

        if(item == 0)
        {
            // A head start offer waits until one is used, 4 seconds pass or the panel is hidden.
            while ((HeadStartActiveTime == 0) && ((Time.time - timerStart) < 4) && (!HideBoostersPanel))
            {
                yield return null;
            }
        }
        if (item == 1)
        {
            // A score booster offer has no timeout. It stays until one is used, none remain or the
            // panel is hidden.
            while ((ScoreBoosterActiveTime == 0) && ((SessionManager.current.ScoreBoosters > 0)) && (!HideBoostersPanel))
            {
                yield return null;
            }
        }

        while (BoosterPanelUIRect.anchoredPosition.x < 110)
        {
            BoosterPanelUIRect.anchoredPosition = BoosterPanelUIRect.anchoredPosition + new Vector2(_steps, 0);
            yield return null;
        }
        isBoosterPanelVisible = false;
        yield return null;
    }

    public void OnCoinBagColllect()
    {
        StartCoroutine(_OnCoinBagColllect());
    }
    IEnumerator _OnCoinBagColllect()
    {
        int _reward = 50;
        // Random.Range with integers excludes the upper bound, so this picks 0 to 3, and a
        // 100-coin bag comes up one time in four.
        if (Random.Range(0,4) == 1)
        {
            _reward = 100;
        }

        GameBounsCoinsText.text = "+" + _reward;

        GameBonusCoinsUIRect.anchoredPosition = new Vector2(110, GameBonusCoinsUIRect.anchoredPosition.y);

        float _xpos = GameBonusCoinsUIRect.anchoredPosition.x;
        // The panel slides from 110 to -44 at 15.4 per frame, about 10 frames.
        float _steps = (_xpos + 44) / 10;

        while (GameBonusCoinsUIRect.anchoredPosition.x > -44)
        {
            GameBonusCoinsUIRect.anchoredPosition = GameBonusCoinsUIRect.anchoredPosition + new Vector2(-_steps, 0);
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        SoundManager.current.PlayScore(true);

        // The bag is paid over 50 frames either way: 1 per frame for 50 coins, 2 per frame for
        // 100. The coin rate is read every frame, so a multiplier that expires mid-count changes
        // the rest of the payout.
        int _adding = 1;
        if (_reward == 100)
        {
            _adding = 2;
        }
        while (_reward > 0)
        {
            SessionManager.current.SessionCoins = SessionManager.current.SessionCoins + (_adding * GetCoinMultiplayerRate());
            GameCoinsCounterText.text = SessionManager.current.SessionCoins.ToString();
            _reward = _reward - _adding;
            if (_reward > 0)
            {
                GameBounsCoinsText.text = "+" + _reward;
            }
            else
            {
                GameBounsCoinsText.text = _reward.ToString();
            }
            yield return null;
        }


        SoundManager.current.PlayScore(false);

        yield return new WaitForSeconds(0.5f);


        while (GameBonusCoinsUIRect.anchoredPosition.x < 110)
        {
            GameBonusCoinsUIRect.anchoredPosition = GameBonusCoinsUIRect.anchoredPosition + new Vector2(_steps, 0);
            yield return null;
        }


        yield return null;
    }

    public void OnCarSmash(string tag)
    {
        // A smash is worth 100, or 200 for "Van", times the score level at the moment of the
        // smash. For example, a van at level 3 queues 600.
        int _score = 100;
        if (tag == "Van")
        {
            _score = 200;
        }

        _score = _score * GetScoreMultiplayerLevel();
        SmashBonusPoints += _score;
        // A coroutine starts for every smash, but only one that finds no animation running slides
        // and drains. The others only update the text.
        StartCoroutine(_OnCarSmash());
    }
    IEnumerator _OnCarSmash()
    {
        SmashBonusText.text = "+" + SmashBonusPoints;

        if(!isSmashPointsActive)
        {
            float _steps = 15.4f;
            isSmashPointsActive = true;

            // The panel waits 0.4 s, slides in at 15.4 per frame, then waits 1 s before paying.
            yield return new WaitForSeconds(0.4f);
            SmashBonusUIRect.anchoredPosition = new Vector2(110, SmashBonusUIRect.anchoredPosition.y);

            while (SmashBonusUIRect.anchoredPosition.x > -44)
            {
                SmashBonusUIRect.anchoredPosition = SmashBonusUIRect.anchoredPosition + new Vector2(-_steps, 0);
                yield return null;
            }


            yield return new WaitForSeconds(1f);

            SoundManager.current.PlayScore(true);

            // The drain rate is fixed at 4 times the level when draining starts. For example, 600
            // at level 3 drains 12 per frame over 50 frames.
            int _adding = GetScoreMultiplayerLevel() * 4;


            GameScoreCounterText.color = new Color32(255, 255, 0, 255);
            while (SmashBonusPoints > 0)
            {
                // The last step is trimmed so the score gains exactly the queued points. For
                // example, 10 queued at 4 per frame adds 4, 4 and then 2.
                SmashBonusPoints = SmashBonusPoints - _adding;
                if (SmashBonusPoints < 0)
                { _adding += SmashBonusPoints; SmashBonusPoints = 0; }

                SessionManager.current.GameScore = SessionManager.current.GameScore + _adding;
                if (SmashBonusPoints > 0)
                {
                    SmashBonusText.text = "+" + SmashBonusPoints;
                }
                else
                {
                    SmashBonusText.text = "0";
                }
                yield return null;
            }
            // Cleared before sliding out, so a smash during the slide-out starts a new animation,
            // and the slide-out stops as soon as new points are queued.
            isSmashPointsActive = false;
            GameScoreCounterText.color = new Color32(255, 255, 255, 255);
            SoundManager.current.PlayScore(false);

            yield return new WaitForSeconds(0.5f);


            while ((SmashBonusUIRect.anchoredPosition.x < 110) && (SmashBonusPoints == 0))
            {
                SmashBonusUIRect.anchoredPosition = SmashBonusUIRect.anchoredPosition + new Vector2(_steps, 0);
                yield return null;
            }

        }
        yield return null;
    }

    public void OnInstaRageCollect()
    {
        SessionManager.current.InstaRages += 1;
        UpdateInstarageCounterText();
    }

    public void OnMagnetCollect()
    {
        // Only works in Game. The timer is reset to the full duration, not extended.
        if (GameScreen == GameScreens.Game)
        {
            MagnetActiveTime = SessionManager.current.GetMagnetActivateTime();
            // Turning the object off and on makes Unity send OnDisable and OnEnable to its
            // components again, even when it was already visible.
            MagnetUI.SetActive(false);
            MagnetUI.SetActive(true);
            Rhinbo.current.ActivateMagnet(true);
        }
    }

    public void OnCoinMultiplayerCollect()
    {
        if (GameScreen == GameScreens.Game)
        {
            CoinMultiplayerActiveTime = SessionManager.current.GetCoinMultiplierActivateTime();
            CoinMultiplayerUI.SetActive(false);
            CoinMultiplayerUI.SetActive(true);
            // CoinMultiplierUI stays on until Update hides it when the timer reaches zero.
            CoinMultiplierUI.SetActive(true);
        }
    }

    public void OnScoreBoosterCollect()
    {
        if (GameScreen == GameScreens.Game)
        {
            // Starting the timer before the refresh makes the level text show the doubled value.
            ScoreBoosterActiveTime = SessionManager.current.GetScoreBoosterActiveTime();
            ScoreMultiplayerUI.SetActive(false);
            ScoreMultiplayerUI.SetActive(true);
            RefreshScoreMultiplierLevel();
        }
    }

    public void RefreshScoreMultiplierLevel()
    {
        ScoreMultiplayerLevelText.text = "x" + GetScoreMultiplayerLevel();
    }

    /// <summary>
    /// Returns 2 while the coin multiplier timer is running, otherwise 1.
    /// </summary>
    public int GetCoinMultiplayerRate()
    {
        if (CoinMultiplayerActiveTime > 0)
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// The base level plus the bonus for the current jacket at its level, doubled while a score
    /// booster runs. For example, level 3 with bonus 1 gives 4, or 8 when boosted.
    /// </summary>
    public int GetScoreMultiplayerLevel()
    {
        int _seasonbonus = SessionManager.current.GetScoreMultiplierBonus(SessionManager.current.CurrentJacket, SessionManager.current.GetJacketLevel(SessionManager.current.CurrentJacket));

        if (ScoreBoosterActiveTime > 0)
        {
            return (SessionManager.current.ScoreMultiplayerLevel + _seasonbonus) * 2;
        }
        return SessionManager.current.ScoreMultiplayerLevel + _seasonbonus;
    }

    public void OpenShop()
    {
        ShowMenuButtons(false);
        GameOverWindow.SetActive(false);
        RetryButton.SetActive(false);
        HomeButton.SetActive(false);
        ShopWindow.SetActive(true);
        BackButton.SetActive(true);
        ShopButton.SetActive(false);
        CoinsBar.SetActive(true);
        CashBar.SetActive(true);

        // Only Menu and GameOver are mapped to their shop screens. Other screens keep their value,
        // which OnBackButtonPressed uses to decide what to restore.
        if (GameScreen == GameScreens.Menu)
        {
            GameScreen = GameScreens.FrontEndShop;
        }
        if (GameScreen == GameScreens.GameOver)
        {
            GameScreen = GameScreens.GameOverShop;
        }

        SoundManager.current.PlayTapSound();
    }
    /// <summary>
    /// Hides every window that could sit behind it, including the mystery box labels and the
    /// character window. GameScreen is left unchanged so the back button can rebuild the covered
    /// screen.
    /// </summary>
    public void OpenCoinsShop()
    {
        ShowMenuButtons(false);
        ShopButton.SetActive(false);
        MissionsWindow.SetActive(false);
        GameOverWindow.SetActive(false);
        RetryButton.SetActive(false);
        HomeButton.SetActive(false);
        ResumeButton.SetActive(false);
        ShopWindow.SetActive(false);
        BucksShopWindow.SetActive(false);
        BackButton.SetActive(true);
        PauseHomeButton.SetActive(false);
        ForwardButton.SetActive(false);
        CoinsBar.SetActive(true);
        CashBar.SetActive(true);
        

        if (GameScreen == GameScreens.MysteryBox)
        {
            MysteryBoxKeycardCount.SetActive(false);
            MysteryboxKeycardIcon.SetActive(false);
            MysteryboxTapToUnlock.SetActive(false);
            MysteryBoxPrizeText.SetActive(false);
        }
        if (GameScreen == GameScreens.FrontEndMysteryBox)
        {
            MysteryBoxKeycardCount.SetActive(false);
            MysteryboxKeycardIcon.SetActive(false);
            MysteryboxTapToUnlock.SetActive(false);
            MysteryBoxPrizeText.SetActive(false);
        }
        if (GameScreen == GameScreens.ME)
        {         
            MeWindowCharacter.SetActive(false);
            MeUIWindow.SetActive(false);
        }
        

        CoinShopWindow.SetActive(true);
        SoundManager.current.PlayTapSound();
    }

    public void OpenBucksShop()
    {
        BackButton.SetActive(true);
        // From save-me, only that window is hidden, so the run stays in the save-me state, and
        // back reopens it. From other screens, everything behind is hidden as in OpenCoinsShop.
        if (GameScreen == GameScreens.SaveMe)
        {
            SaveMeWindow.SetActive(false);
        }
        else
        {

            ShowMenuButtons(false);
            ShopButton.SetActive(false);
            MissionsWindow.SetActive(false);
            GameOverWindow.SetActive(false);
            RetryButton.SetActive(false);
            HomeButton.SetActive(false);
            PauseHomeButton.SetActive(false);
            ResumeButton.SetActive(false);
            CoinShopWindow.SetActive(false);
            ShopWindow.SetActive(false);
            ForwardButton.SetActive(false);
            CoinsBar.SetActive(true);
            CashBar.SetActive(true);
            if (GameScreen == GameScreens.MysteryBox)
            {
                MysteryBoxKeycardCount.SetActive(false);
                MysteryboxKeycardIcon.SetActive(false);
                MysteryboxTapToUnlock.SetActive(false);
                MysteryBoxPrizeText.SetActive(false);
            }
            if (GameScreen == GameScreens.FrontEndMysteryBox)
            {
                MysteryBoxKeycardCount.SetActive(false);
                MysteryboxKeycardIcon.SetActive(false);
                MysteryboxTapToUnlock.SetActive(false);
                MysteryBoxPrizeText.SetActive(false);
            }
            if (GameScreen == GameScreens.ME)
            {
                MeWindowCharacter.SetActive(false);
                MeUIWindow.SetActive(false);
            }


        }


        BucksShopWindow.SetActive(true);
        SoundManager.current.PlayTapSound();
    }

    /// <summary>
    /// Clears the missions badge for good. From the menu it moves to FrontEndMissions with a tap
    /// sound. In the game-over flow it swaps back for forward and hides the run HUD.
    /// </summary>
    public void ShowMissionsWindow()
    {
        NewMissions.SetActive(false);
        DataManager.SetString("NewMissions-1-clicked", "yes");

        ShowMenuButtons(false);
        ForwardButton.SetActive(false);
        ShopButton.SetActive(false);
        HomeButton.SetActive(false);
        CoinsBar.SetActive(true);
        CashBar.SetActive(true);
        BackButton.SetActive(true);
        MissionsWindow.SetActive(true);

        if (GameScreen == GameScreens.Menu)
        {
            SoundManager.current.PlayTapSound();
            GameScreen = GameScreens.FrontEndMissions;
        }
        if (GameScreen == GameScreens.GameOverMissions)
        {
            BackButton.SetActive(false);
            InstaRageUI.SetActive(false);
            GameScoreUI.SetActive(false);
            GameCoinsUI.SetActive(false);
            ForwardButton.SetActive(true);
        }
    }

    public void ShowLeaderboards()
    {
        SoundManager.current.PlayTapSound();
        Leaderboards.current.ShowLeaderboards();
    }

    /// <summary>
    /// Returns the current rage charge, from 0 to 1.
    /// </summary>
    public float GetRageModeChargeAmount()
    {
        return  _rageModeChargeAmount;
    }

}
