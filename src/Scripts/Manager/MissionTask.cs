using UnityEngine;

/// <summary>
/// One goal of a set: a counter for one event, capped at GoalAmount, with a bonus that is collected
/// once.
/// </summary>
public class MissionTask
{

    public enum MissionEvents
    {
        None,
        Jump,
        JumpOverBarier,
        Slide,
        SlideBarierSlide,
        Coin,
        CollectCoinWithMagnet,
        Score,
        ScoreNoCoin,
        ScoreRageMode,
        CollectBooster,
        CollectScoreBooster,
        CollectHeadStart,
        CollectInstaRage,
        UseInstaRage,
        CollectKeyCard,
        CollectBigBuck,
        CollectCoinMultiplier,
        UseCoinMultiplier,
        UseRageMode,
        SmashPoliceVehicle,
        BuyScoreBooster,
        BuyInstaRage,
        UseScoreBooster,
        BuyHeadStart,
        UpgradeBooster,
        CollectMagnet,
        GroundPound,
        SmashTram,
        SmashLorry,
        SmashSwatVan,
        SkipMission,
        RunNoBooster,
        OpenMysteryBox,
        UseSaveMe,
        UseHeadStart
    }

    public MissionEvents TaskEvent;

    public string Description = string.Empty;
    float GoalAmount;
    float Counter;
    float Bonus;
    bool IsTotal;
    bool BonusCollected;

    public int TotalJumps;
    public int RunJumps;

    public int TotalSlides;
    public int RunSlides;

    public int TotalCoins;
    public int RunCoins;

    int _taskIndex;
    int _missionSetIndex;

    /// <summary>
    /// Only "total" tasks load a saved counter. Per-run tasks start at 0 each time they are built.
    /// Keys look like "Task_2_5" and "Task_2_5_collected" for task 2 of set 5.
    /// </summary>
    public MissionTask(MissionEvents _taskEvent, string _description, float _amount, float _bonus, bool _isTotal, int _index, int _setNumber)
    {
        _taskIndex = _index;
        _missionSetIndex = _setNumber;

        Counter = 0;
        if (_isTotal)
        {
            Counter = DataManager.GetFloat("Task_" + _index + "_" + _missionSetIndex, 0);
        }

        TaskEvent = _taskEvent;
        Description = _description;
        GoalAmount = _amount;

        Bonus = _bonus;

        IsTotal = _isTotal;

        if (DataManager.GetInt("Task_" + _taskIndex + "_" + _missionSetIndex + "_collected", 0) == 1)
        {
            BonusCollected = true;
        }
    }

    public void OnEvent(MissionEvents _taskEvent, float amount)
    {
        if (TaskEvent == _taskEvent)
        {
            // Capped so the percent stays at or below 100 and the remaining count at or above 0.
            Counter += amount;
            if (Counter > GoalAmount)
            {
                Counter = GoalAmount;
            }
        }
    }

    public void ResetTask(MissionEvents _taskEvent)
    {
        if (TaskEvent == _taskEvent)
        {
            Counter = 0;
        }
    }

    /// <summary>
    /// Per-run tasks start over after each game. Total tasks keep their progress.
    /// </summary>
    public void OnGameOver()
    {
        if (!IsTotal)
        {
            Counter = 0;
        }
    }

    public float GetPercentCompleted()
    {
        // For example, 30 of 120 gives 25.
        return Mathf.Clamp(Counter * 100 / GoalAmount, 0f, 100f);
    }

    public float GetBonus()
    {
        return Bonus;
    }

    /// <summary>
    /// A collected bonus counts as complete even if the counter is short, which is how a skipped
    /// task shows as done.
    /// </summary>
    public bool IsCompleted()
    {
        if (Counter >= GoalAmount)
        {
            return true;
        }
        if (IsBonusCollected())
        {
            return true;
        }
        return false;
    }

    public int GetRemaining()
    {
        // Rounded down. A goal of 500 with a counter of 120.5 gives 379.
        return Mathf.FloorToInt(GoalAmount - Counter);
    }

    /// <summary>
    /// The flag is written to storage right away. The counter is only written by Save.
    /// </summary>
    public void OnBonusCollect()
    {
        BonusCollected = true;
        DataManager.SetInt("Task_" + _taskIndex + "_" + _missionSetIndex + "_collected", 1);
    }

    public bool IsBonusCollected()
    {
        return BonusCollected;
    }

    public void Save()
    {
        DataManager.SetFloat("Task_" + _taskIndex + "_" + _missionSetIndex, Counter);
    }

}
