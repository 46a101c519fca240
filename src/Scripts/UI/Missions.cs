using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Missions : MonoBehaviour
{
    public Text WindowTitleText;

    public Button[] MissionUIButtons;
    public GameObject BackButton;
    public GameObject ForwardButton;
    public GameObject ResumeButton;
    public GameObject HomeButton;

    public RectTransform[] MissionUIs;
    public Text[] MissionGoals;
    public Text[] MissionTasks;
    public RectTransform[] MissionProgressBars;
    public GameObject[] MissionCompleteds;
    public GameObject[] SkipButtons;
    public GameObject[] CollectButtons;
    public Text[] PriceTexts;

    public Text RankTitle;
    public RectTransform RankBar;
    public Text RankPercent;

    public Text PrizeText;

    private float RankBarPercent;
    private float _displayingRankBarAmount;

    public RectTransform coinBarUI;
    public RectTransform ScoreUI;
    public Text ScoreMultiplierText;

    private bool IsCollectingBonusInProgress;

    // Bar Width
    float MinBarWidth = -380f;
    float MaxBarWidth = -14f;

    float MinRankBarWidth = -420f;
    float MaxRankBarWidth = -14f;

    /// <summary>
    /// Saves on open. If all three bonuses are already collected, the pending level-up and set
    /// change still play.
    /// </summary>
    private void OnEnable()
    {
        UpdateProgresses();

        if (UIManager.current.GameScreen == UIManager.GameScreens.Pause)
        {
            WindowTitleText.text = "Paused";
        }
        else
        {
            WindowTitleText.text = "Missions";
        }

        MissionManager.current.SaveData();

        if (MissionManager.current.IsTaskCompleted(0) &&
           MissionManager.current.IsTaskCompleted(1) &&
           MissionManager.current.IsTaskCompleted(2) &&
           MissionManager.current.IsTaskCollected(0) &&
           MissionManager.current.IsTaskCollected(1) &&
           MissionManager.current.IsTaskCollected(2))
        {
            StartCoroutine(CheckLevelUp());
        }
    }

    private void Update()
    {
        if (RankBarPercent != _displayingRankBarAmount)
        {
            if (RankBarPercent > _displayingRankBarAmount)
            {
                // The +1 makes the bar grow at least one point per frame, so it reaches the target
                // instead of only getting close. A drop in value snaps at once.
                _displayingRankBarAmount = Mathf.Lerp(_displayingRankBarAmount, RankBarPercent, Time.deltaTime * 5) + 1;
                if (_displayingRankBarAmount > RankBarPercent)
                {
                    _displayingRankBarAmount = RankBarPercent;
                }
            }
            else
            {
                _displayingRankBarAmount = RankBarPercent;
            }

            // Maps 0–100 to a right offset from -420 to -14. At 50 the result is -203 - 14 = -217.
            float _width = (100 - _displayingRankBarAmount) * (MinRankBarWidth - MaxRankBarWidth) / 100f;
            RankBar.offsetMax = new Vector2(_width + MaxRankBarWidth, -12f);
            RankPercent.text = Mathf.FloorToInt(_displayingRankBarAmount).ToString() + "%";
        }
    }

    void UpdateProgresses()
    {
        for (int i = 0; i < 3; i++)
        {
            float _percent = MissionManager.current.GetTaskPercent(i);
            if (MissionManager.current.IsTaskCollected(i))
            {
                SkipButtons[i].SetActive(false);
                CollectButtons[i].SetActive(false);
                MissionCompleteds[i].SetActive(true);
                // A collected task always shows a full bar, even when it was skipped.
                _percent = 100f;
            }
            else
            {
                if (_percent == 100f)
                {
                    SkipButtons[i].SetActive(false);
                    CollectButtons[i].SetActive(true);
                    MissionCompleteds[i].SetActive(false);
                }
                else
                {
                    SkipButtons[i].SetActive(true);
                    CollectButtons[i].SetActive(false);
                    MissionCompleteds[i].SetActive(false);
                }
            }


            MissionTasks[i].text = MissionManager.current.GetTaskCaption(i);
            MissionGoals[i].text = MissionManager.current.GetTaskDescription(i);
            float _width = (100 - _percent) * (MinBarWidth - MaxBarWidth) / 100f;
            MissionProgressBars[i].offsetMax = new Vector2(_width + MaxBarWidth, -12f);
            PriceTexts[i].text = "x " + MissionManager.current.GetMissionSet().GetSkipPrice(i);
        }

        // Both values are set equal, so opening the window shows the bar without animating it.
        RankBarPercent = _displayingRankBarAmount = MissionManager.current.GetCurrentLevelProgress();
        float _newWidth = (100 - RankBarPercent) * (MinRankBarWidth - MaxRankBarWidth) / 100f;
        RankBar.offsetMax = new Vector2(_newWidth + MaxRankBarWidth, -12f);
        RankPercent.text = Mathf.FloorToInt(_displayingRankBarAmount).ToString() + "%";
        ScoreMultiplierText.text = "x" + UIManager.current.GetScoreMultiplayerLevel();
        RankTitle.text = "Level " + MissionManager.current.GetCurrentLevel() + " : " + MissionManager.current.GetCurrentTitle();
        // Shows the next level's multiplier.
        PrizeText.text = "x" + (MissionManager.current.GetCurrentLevel() + 1);
    }
    
    public void OnSkipMissionClicked(int taskIndex)
    {
        // Skip and collect do nothing until CheckLevelUp clears the flag.
        if (IsCollectingBonusInProgress) { return; }

        int _price = MissionManager.current.GetMissionSet().GetSkipPrice(taskIndex);
        // Not enough coins opens the shop and charges nothing.
        if (SessionManager.current.Coins < _price)
        {
            UIManager.current.OpenCoinsShop();
            return;
        }

        SoundManager.current.PlayCashRegister();

        SessionManager.current.Coins -= _price;

        // A skip is a collect. The collected flag then makes the task count as complete.
        OnCollectMissionClicked(taskIndex);
        MissionProgressBars[taskIndex].offsetMax = new Vector2(MaxBarWidth, -12f);
    }

    public void OnCollectMissionClicked(int taskIndex)
    {
        if (IsCollectingBonusInProgress) { return; }

        if (!MissionManager.current.IsTaskCollected(taskIndex))
        {
            IsCollectingBonusInProgress = true;
            SkipButtons[taskIndex].SetActive(false);
            CollectButtons[taskIndex].SetActive(false);
            MissionCompleteds[taskIndex].SetActive(true);

            float _amount = MissionManager.current.GetMissionBonus(taskIndex);

            // The bonus is added in rank-bar percentage points and can push progress past 100.
            MissionManager.current.SetCurrentLevelPercent(MissionManager.current.GetCurrentLevelProgress() + _amount);

            RankBarPercent = MissionManager.current.GetCurrentLevelProgress();

            MissionManager.current.CollectTaskBonus(taskIndex);

            StartCoroutine(CheckLevelUp());

            SoundManager.current.PlayItemPickup();
        }
    }

    IEnumerator CheckLevelUp()
    {
        Vector3 _scorePosition = ScoreUI.anchoredPosition;

        // Ends because Update clamps the displayed value to the target.
        while (_displayingRankBarAmount < RankBarPercent)
        {
            yield return null;
        }

        for (int i = 0; i < MissionUIButtons.Length; i++)
        {
            MissionUIButtons[i].enabled = false;
        }

        // Remembers which navigation buttons were visible so that only those are shown again.
        bool showBackButton = BackButton.activeSelf;
        bool showForwardButton = ForwardButton.activeSelf;
        bool showHomeButton = HomeButton.activeSelf;
        bool showResumeButton = ResumeButton.activeSelf;

        BackButton.SetActive(false);
        ForwardButton.SetActive(false);
        HomeButton.SetActive(false);
        ResumeButton.SetActive(false);

        if (RankBarPercent >= 100)
        {
            SoundManager.current.PlayDodge();
            for (int i = 0; i < 20; i++)
            {
                // 20 frames of 30 moves the coin bar 600 to the right. The last loop moves it back
                // by the same amount.
                coinBarUI.anchoredPosition += new Vector2(1, 0) * 30;
                yield return null;
            }

            ScoreUI.anchoredPosition += new Vector2(200, 0);
            ScoreUI.gameObject.SetActive(true);
            SoundManager.current.PlayDodge();
            // Starting 200 to the right, it stops after 7 steps, 10 units left of the start. The
            // exact position is restored afterwards.
            while (ScoreUI.anchoredPosition.x > _scorePosition.x)
            {
                ScoreUI.anchoredPosition -= new Vector2(1, 0) * 30;
                yield return null;
            }

            for (int i = 0; i < 20; i++)
            {
                yield return null;
            }

            RectTransform _t2 = ScoreMultiplierText.GetComponent<RectTransform>();
            // Set before OnLevelUp increments the level, so this equals the new level.
            SessionManager.current.ScoreMultiplayerLevel = MissionManager.current.GetCurrentLevel() + 1;
            ScoreMultiplierText.text = "x" + UIManager.current.GetScoreMultiplayerLevel();
            StartCoroutine(PulseText(_t2));

            MissionManager.current.OnLevelUp();
            SoundManager.current.PlayLevelUp();
            PrizeText.text = "x" + (MissionManager.current.GetCurrentLevel() + 1);
            RectTransform _t = PrizeText.GetComponent<RectTransform>();

            StartCoroutine(PulseText(_t));
            RankTitle.text = "Level " + MissionManager.current.GetCurrentLevel() + " : " + MissionManager.current.GetCurrentTitle();

            RectTransform _t3 = RankTitle.GetComponent<RectTransform>();

            StartCoroutine(PulseText(_t3));

            while (RankBarPercent > 0f)
            {
                // Drains the bar by at least 2 points per frame. The stored progress is already 0.
                RankBarPercent = Mathf.Clamp(Mathf.FloorToInt(RankBarPercent - 2), 0, 100);

                yield return null;
            }

            for (int i = 0; i < 20; i++)
            {
                yield return null;
            }

            RankBarPercent = 0f;

            SoundManager.current.PlayDodge();
            while (ScoreUI.anchoredPosition.x < 300)
            {
                ScoreUI.anchoredPosition += new Vector2(1, 0) * 30;
                yield return null;
            }

            ScoreUI.gameObject.SetActive(false);
            ScoreUI.anchoredPosition = _scorePosition;

            SoundManager.current.PlayDodge();
            for (int i = 0; i < 20; i++)
            {
                coinBarUI.anchoredPosition -= new Vector2(1, 0) * 30;
                yield return null;
            }
        }

        // Moves on only after all three bonuses are collected, and never past the last set.
        if (MissionManager.current.GetMissionSet().IsMissionSetBonusCollected() && MissionManager.current.GetMissionSet().MissionSetNumber < (MissionFactory.MaxLevelSets-1))
        {
            for (int i = 0; i < 20; i++)
            {
                yield return null;
            }

            List<Vector3> missionLocations = new List<Vector3>();
            for (int i = 0; i < MissionUIs.Length; i++)
            {
                missionLocations.Add(MissionUIs[i].anchoredPosition);
            }
            // Cards slide 70 per frame. Card 1 starts after frame 7 and card 2 after frame 14,
            // which staggers them.
            for (int i = 0; i < 25; i++)
            {
                MissionUIs[0].anchoredPosition -= new Vector2(1, 0) * 70;
                if (i == 0 || i == 7 || i == 14)
                {
                    SoundManager.current.PlayDodge();
                }
                if (i > 7)
                {
                    MissionUIs[1].anchoredPosition -= new Vector2(1, 0) * 70;
                }
                if (i > 14)
                {
                    MissionUIs[2].anchoredPosition -= new Vector2(1, 0) * 70;
                }

                yield return null;
            }

            // Switches and refills the cards while they are off screen.
            MissionManager.current.LevelUpMissionSet();
            UpdateProgresses();


            for (int i = 0; i < MissionUIs.Length; i++)
            {
                MissionUIs[i].anchoredPosition = new Vector2((1000 + (i * 200)), MissionUIs[i].anchoredPosition.y);
            }

            for (int i = 0; i < 25; i++)
            {
                if (i == 0 || i == 7 || i == 14)
                {
                    SoundManager.current.PlayDodge();
                }
                for (int j = 0; j < 3; j++)
                {
                    // Each card slides back and stops exactly at its saved x.
                    if (MissionUIs[j].anchoredPosition.x > missionLocations[j].x)
                    {
                        Vector2 _o = MissionUIs[j].anchoredPosition - new Vector2(70, 0);
                        if (_o.x < missionLocations[j].x)
                        {
                            _o.x = missionLocations[j].x;
                        }
                        MissionUIs[j].anchoredPosition = _o;
                    }
                }

                yield return null;
            }

        }

        for (int i = 0; i < MissionUIButtons.Length; i++)
        {
            MissionUIButtons[i].enabled = true;
        }

        if (showBackButton)
        {
            BackButton.SetActive(true);
        }
        if (showForwardButton)
        {
            ForwardButton.SetActive(true);
        }
        if (showHomeButton)
        {
            HomeButton.SetActive(true);
        }
        if (showResumeButton)
        {
            ResumeButton.SetActive(true);
        }

        // Cleared only after the animation, so collect and skip stay blocked until then.
        IsCollectingBonusInProgress = false;
        yield return null;
    }

    IEnumerator PulseText(RectTransform _t)
    {
        for (int j = 0; j < 4; j++)
        {
            // Steps are 0.05, 0.04, 0.03 and 0.02. Each cycle grows by 10×step and shrinks by
            // 5×2×step, so the scale ends where it started.
            float _addition = (5 - j) * 1f / 100;

            for (int i = 0; i < 10; i++)
            {
                _t.localScale += new Vector3(1, 1, 1) * _addition;
                yield return null;
            }
            for (int i = 0; i < 5; i++)
            {
                _t.localScale -= new Vector3(1, 1, 1) * _addition * 2;
                yield return null;
            }
        }

        yield return null;
    }

}
