using UnityEngine;

/// <summary>
/// Holds the player's rank level and mission-set index, loads and saves them, and passes gameplay
/// events on to the three tasks of the current set.
/// </summary>
public class MissionManager
{
    /// <summary>
    /// Added to the level when it is stored in the field and subtracted when it is read, so
    /// _currentlevel never holds the real level. Level 1 is held as 192848.
    /// </summary>
    int _offset = 192847;

    static MissionManager _curent;
    public float _currentLevelProgress;
    int _currentlevel = 1;
    int _missionSetIndex;

    MissionSet _missionSet;
    MissionSet CurrentMissionSet;

    /// <summary>
    /// Created on first access, which also loads the stored level, progress and set from
    /// DataManager.
    /// </summary>
    public static MissionManager current
    {
        get
        {
            if (_curent == null)
            {
                _curent = new MissionManager();
                _curent.init();
            }
            return _curent;
        }
    }

    /// <summary>
    /// Always read and write the level through this property. Reading or writing _currentlevel
    /// directly skips the offset.
    /// </summary>
    public int CurrentLevel
    {
        get
        {
            return _currentlevel - _offset;
        }

        set
        {
            _currentlevel = value + _offset;
        }
    }

    void init()
    {
        // Goes through the property so that the stored value (the real level) gets the offset
        // added.
        CurrentLevel = DataManager.GetInt("CurrentLevel", 1);
        _missionSetIndex = DataManager.GetInt("MissionSetIndex", 0);
        _currentLevelProgress = DataManager.GetFloat("CurrentLevelPercent", 0);
        _missionSet = new MissionSet(_missionSetIndex);
    }

    /// <summary>
    /// Reads stored state again, so any task counters that were not saved are dropped.
    /// </summary>
    public void Reload()
    {
        init();
    }

    /// <summary>
    /// The new MissionSet loads the counters and collected flags stored for the new index, then
    /// everything is saved.
    /// </summary>
    public void LevelUpMissionSet()
    {
        _missionSetIndex += 1;
        _missionSet = new MissionSet(_missionSetIndex);
        SaveData();
    }

    /// <summary>
    /// Saves at once, so the progress survives even if the level-up animation is interrupted.
    /// </summary>
    public void SetCurrentLevelPercent(float _newAmount)
    {
        _currentLevelProgress = _newAmount;
        SaveData();
    }

    public float GetCurrentLevelProgress()
    {
        return _currentLevelProgress;
    }

    public int GetCurrentLevel()
    {
        return CurrentLevel;
    }

    public int GetCurrentMissionIndex()
    {
        return _missionSetIndex;
    }

    /// <summary>
    /// Level 1 and any level outside 2–45 get "Rookie".
    /// </summary>
    public string GetCurrentTitle()
    {
        switch (CurrentLevel)
        {

            case 2: return "Novice";

            case 3: return "Fast Learner";

            case 4: return "Amateur";

            case 5: return "Skilled";

            case 6: return "Expert";

            case 7: return "Pro";

            case 8: return "Hotshot";

            case 9: return "Tough Guy";

            case 10: return "Renowned";

            case 11: return "Notorious";

            case 12: return "Infamous";

            case 13: return "Legend";

            case 14: return "Rhinbo";

            case 15: return "Outlaw";

            case 16: return "Rage Incarnate";

            case 17: return "Wrecking Ball";

            case 18: return "Long-Horn";

            case 19: return "Savage Beast";

            case 20: return "Powerhouse";

            case 21: return "Unstoppable";

            case 22: return "Living Tank";

            case 23: return "Primal Force";

            case 24: return "Kingpin";

            case 25: return "Road-Skill";

            case 26: return "Disaster Master";

            case 27: return "Apocolytic";

            case 28: return "Funky Punk";

            case 29: return "Chaotic Crusader";

            case 30: return "The Impossible Bulk";

            case 31: return "Steel-Horn";

            case 32: return "Thunder-Born";

            case 33: return "Cataclysmic";

            case 34: return "Demolition Expert";

            case 35: return "Force of Nature";

            case 36: return "Purple Knight";

            case 37: return "Animal of Anarchy";

            case 38: return "Inglorious Mammal";

            case 39: return "Mean Machine";

            case 40: return "Raging Calamity";

            case 41: return "Judge’s Dread";

            case 42: return "Hulking Predator";

            case 43: return "Devastator";

            case 44: return "Rhin-awesome-ous";

            case 45: return "Most Wanted";

            default: return "Rookie";

        }
    }

    public float GetMissionBonus(int task)
    {
        return _missionSet.GetTask(task).GetBonus();
    }

    public string GetTaskDescription(int task)
    {
        return _missionSet.GetTask(task).Description;
    }

    public float GetTaskPercent(int task)
    {
        return _missionSet.GetTask(task).GetPercentCompleted();
    }

    public string GetTaskCaption(int task)
    {
        if (_missionSet.GetTask(task).IsCompleted())
        {
            return "Completed";
        }
        else
        {
            return _missionSet.GetTask(task).GetRemaining().ToString() + " Remaining";
        }
    }

    public bool IsTaskCollected(int task)
    {
        return _missionSet.GetTask(task).IsBonusCollected();
    }

    public bool IsTaskCompleted(int task)
    {
        return _missionSet.GetTask(task).IsCompleted();
    }

    public void CollectTaskBonus(int task)
    {
        _missionSet.GetTask(task).OnBonusCollect();
    }

    public MissionSet GetMissionSet()
    {
        return _missionSet;
    }

    /// <summary>
    /// Reports achievements 0 to level-1 at 100 before the increment. At level 3 that reports 0, 1
    /// and 2, then the level becomes 4. Progress resets to 0, so anything above 100 is dropped.
    /// </summary>
    public void OnLevelUp()
    {
        for (int i = 0; i < CurrentLevel; i++)
        {
            Leaderboards.current.OnAchievementCompleted(i, 100f);
        }
        CurrentLevel += 1;
        _currentLevelProgress = 0;
        SaveData();
    }

    /// <summary>
    /// The keys must match the ones read in init. The level is saved without the offset.
    /// </summary>
    public void SaveData()
    {
        _missionSet.Save();
        DataManager.SetFloat("CurrentLevelPercent", _currentLevelProgress);
        DataManager.SetInt("MissionSetIndex", _missionSetIndex);
        DataManager.SetInt("CurrentLevel", CurrentLevel);
    }

    public void OnSlide(bool _slideBarier)
    {
        _missionSet.OnEvent(MissionTask.MissionEvents.Slide, 1);
        if (_slideBarier)
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.SlideBarierSlide, 1);
        }
    }

    public void OnJump(bool _jumpBarier)
    {
        _missionSet.OnEvent(MissionTask.MissionEvents.Jump, 1);
        if (_jumpBarier)
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.JumpOverBarier, 1);
        }
    }

    /// <summary>
    /// ScoreNoCoin only builds up while the run has no coins. The first coin resets that task's
    /// counter on every later score event.
    /// </summary>
    public void OnScore(float _amount)
    {
        _missionSet.OnEvent(MissionTask.MissionEvents.Score, _amount);
        if (Rhinbo.current.IsRageMode())
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.ScoreRageMode, _amount);
        }
        if (SessionManager.current.SessionCoins == 0)
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.ScoreNoCoin, _amount);
        }
        else
        {
            _missionSet.ResetTask(MissionTask.MissionEvents.ScoreNoCoin);
        }
    }

    public void OnCoinCollect(float _amount)
    {
        _missionSet.OnEvent(MissionTask.MissionEvents.Coin, _amount);
        if (Rhinbo.current.IsMagnetActive())
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.CollectCoinWithMagnet, _amount);
        }
    }

    /// <summary>
    /// Names must match the callers' strings exactly and are case-sensitive. CollectBooster is
    /// counted for every call, including names that match no branch.
    /// </summary>
    public void OnBoosterCollect(string _booster)
    {
        if (_booster == "Money Bag")
        {
        }
        if (_booster == "Magnet")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.CollectMagnet, 1);
        }
        if (_booster == "Coin Multiplayer")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.CollectCoinMultiplier, 1);
        }
        if (_booster == "Score Multiplayer")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.CollectScoreBooster, 1);
        }
        if (_booster == "Instarage")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.CollectInstaRage, 1);
        }
        if (_booster == "Big Bucks")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.CollectBigBuck, 1);
        }
        if (_booster == "Head Start")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.CollectHeadStart, 1);
        }
        if (_booster == "Key Card")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.CollectKeyCard, 1);
        }

        _missionSet.OnEvent(MissionTask.MissionEvents.CollectBooster, 1);
    }

    /// <summary>
    /// These names differ from the collect names, for example "Headstart" here and "Head Start"
    /// there.
    /// </summary>
    public void OnBoosterUse(string _booster)
    {
        if (_booster == "Score")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.UseScoreBooster, 1);
        }
        if (_booster == "Instarage")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.UseInstaRage, 1);
        }
        if (_booster == "Headstart")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.UseHeadStart, 1);
        }

        if (_booster == "Coin Multiplayer")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.UseCoinMultiplier, 1);
        }
    }

    public void OnRageModeUse()
    {
        _missionSet.OnEvent(MissionTask.MissionEvents.UseRageMode, 1);
    }

    public void OnSmashPoliceCar(string _tag)
    {
        _missionSet.OnEvent(MissionTask.MissionEvents.SmashPoliceVehicle, 1);
        if (_tag == "Van")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.SmashSwatVan, 1);
        }
    }

    public void OnUpgradeBooster(string _booster)
    {
        _missionSet.OnEvent(MissionTask.MissionEvents.UpgradeBooster, 1);
    }

    public void OnBuyBooster(string _booster)
    {
        if (_booster == "Score")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.BuyScoreBooster, 1);
        }
        if (_booster == "Headstart")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.BuyHeadStart, 1);
        }
        if (_booster == "Instarage")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.BuyInstaRage, 1);
        }
    }

    /// <summary>
    /// Like OnSmashPoliceCar, a van counts as both SmashSwatVan and SmashPoliceVehicle.
    /// </summary>
    public void OnGroundPound(string _tag)
    {
        _missionSet.OnEvent(MissionTask.MissionEvents.GroundPound, 1);
        if (_tag == "Van")
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.SmashSwatVan, 1);
        }

        _missionSet.OnEvent(MissionTask.MissionEvents.SmashPoliceVehicle, 1);
    }

    public void OnSmashObstacle(string _obstacleName)
    {
        // Case-sensitive substring checks. A name that contains both words counts for both.
        if (_obstacleName.Contains("Tram"))
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.SmashTram, 1);
        }
        if (_obstacleName.Contains("lorry"))
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.SmashLorry, 1);
        }
    }

    /// <summary>
    /// RunNoBooster counts distance only while no booster has been used this run. Any booster use
    /// resets it.
    /// </summary>
    public void OnRunDistance(float distance)
    {
        if (SessionManager.current.SessionBoosterUse == 0)
        {
            _missionSet.OnEvent(MissionTask.MissionEvents.RunNoBooster, distance);
        }
        else
        {
            _missionSet.ResetTask(MissionTask.MissionEvents.RunNoBooster);
        }
    }

    public void OnGameOver()
    {
        _missionSet.OnGameOver();
    }

    public void OnMysterBoxOpen()
    {
        _missionSet.OnEvent(MissionTask.MissionEvents.OpenMysteryBox, 1);
    }

    public void OnSaveMeUsed()
    {
        _missionSet.OnEvent(MissionTask.MissionEvents.UseSaveMe, 1);
    }
}
