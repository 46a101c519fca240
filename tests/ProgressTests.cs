using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    // The seeded track: a run started by a tap hits the first jump barrier, and Save Me is up 7 s after the tap.
    static readonly string[] RunIntoBarrier = { "tap", "wait 7" };
    // taps off the centre hurry the Save Me countdown (a centre tap would also open the middle mystery box)
    const string Hurry = "tap 50 50";

    static void Prefs(string folder, string key, float value)
    {
        Engine.Reset();
        Engine.PrefsFolder = folder;
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    [Fact]
    public void DeathOpensSaveMe_PayingGoesOnAtDoublingPrice_CountdownEndsInGameOver()
    {
        Game.Start(prefs: new[] { "Bucks=3" });
        string screen = Game.Play(RunIntoBarrier);
        Assert.StartsWith("[SaveMe]", screen);
        Assert.Contains("\"x 1\"", screen);
        Assert.Contains("[VideoAdButton]", screen);
        Assert.True(Rhinbo.current.IsDead());

        screen = Game.Play("click SaveMe.OnSaveMeButtonPressed");
        Assert.StartsWith("[Game]", screen);
        Assert.Equal(2, SessionManager.current.Bucks);
        Assert.False(Rhinbo.current.IsDead());
        float distance = Rhinbo.current.Distance;

        // dies at the next barrier: the second attempt costs 2, and no video is offered again
        screen = Game.Play("wait 8");
        Assert.StartsWith("[SaveMe]", screen);
        Assert.True(Rhinbo.current.Distance > distance + 50);
        Assert.Contains("\"x 2\"", screen);
        Assert.DoesNotContain("VideoAdButton", screen);

        float timer = SaveMe.current.Timer.fillAmount;
        Game.Play(Hurry);
        Assert.True(SaveMe.current.Timer.fillAmount < timer - 0.4f);
        screen = Game.Play(Hurry, "wait 1.5");
        Assert.StartsWith("[GameOver]", screen);
        Assert.Equal(0, SaveMe.Attempts);
        Assert.Equal(2, SessionManager.current.Bucks);
    }

    [Fact]
    public void PauseHome_EndsTheRunForOneRunTasksAndSaveMePrice()
    {
        Game.Start(prefs: new[] { "Bucks=3" });
        Game.Play(RunIntoBarrier);
        Game.Play("click SaveMe.OnSaveMeButtonPressed", "wait 1", "click PauseButton");
        Assert.StartsWith("[Menu]", Game.Play("click PauseHomeButton", "wait 0.5"));
        Assert.Equal("300 Remaining", MissionManager.current.GetTaskCaption(0));
        Assert.Contains("\"x 1\"", Game.Play(RunIntoBarrier));
    }

    [Fact]
    public void GameOver_CountsUpScore_NewBest_TopThree_WalletAndRetry()
    {
        Game.Start(prefs: new[] { "BestScore=20", "Score1=20", "Score2=10", "Score3=5", "Coins=100" });
        Game.Play(RunIntoBarrier);
        int score = Mathf.FloorToInt(SessionManager.current.GameScore);
        int earned = SessionManager.current.SessionCoins;
        Assert.True(score > 20 && earned > 0);

        string screen = Game.Play(Hurry, Hurry);
        Assert.StartsWith("[GameOver]", screen);
        Assert.Contains("\"Best: 20\"", screen);
        Assert.DoesNotContain("\"" + score + "\"", screen); // still counting up

        screen = Game.Play("wait 1.5");
        Assert.Contains("\"" + score + "\" \"Best: " + score + "\" \"New Best!\" \"x " + earned + "\"", screen);
        Assert.Contains("CoinsBar \"" + (100 + earned) + "\"", screen);
        Assert.Equal(100 + earned, SessionManager.current.Coins);
        Assert.Equal(new[] { score, 20, 10 }, new[] { SessionManager.current.Score1, SessionManager.current.Score2, SessionManager.current.Score3 });
        Assert.Equal(score, SessionManager.current.BestScore);

        screen = Game.Play("click RetryButton", "wait 1");
        Assert.StartsWith("[Game]", screen);
        Assert.True(Rhinbo.current.Distance > 10);
        Assert.Equal(100 + earned, SessionManager.current.Coins);

        // the first game ever: its score is the best one shown
        Game.Start();
        Game.Play(RunIntoBarrier);
        score = Mathf.FloorToInt(SessionManager.current.GameScore);
        Assert.Contains("\"" + score + "\" \"Best: " + score + "\"", Game.Play(Hurry, Hurry, "wait 1.5"));
    }

    [Fact]
    public void Missions_FedByRun_CollectAndSkip_LevelUpAndNextSet()
    {
        string folder = Game.NewFolder();
        Prefs(folder, "Task_1_0", 19f); // Jump 20 times in total: one to go
        Prefs(folder, "Task_2_0", 2f);  // Collect 2 Boosters in total: done in an earlier session
        Game.Start(folder, prefs: new[] { "Coins=1500" });
        // jump the first barrier, die at the slide barrier
        string screen = Game.Play("tap", "wait 4.6", "swipe up", "wait 9", Hurry, Hurry);
        Assert.StartsWith("[GameOverMissions]", screen);
        Assert.Contains("\"Jump 20 times in total\" \"Completed\" [CollectButton2]", screen);
        Assert.Contains("\"Collect 2 Boosters in total\" \"Completed\" [CollectButton3]", screen);
        Assert.Contains("\"Level 1 : Rookie\" \"0%\"", screen);

        screen = Game.Play("click Missions.OnCollectMissionClicked 2", "wait 1");
        Assert.Contains("\"34%\"", screen);
        Assert.True(MissionManager.current.IsTaskCollected(2));
        Game.Play("click Missions.OnCollectMissionClicked 1", "wait 1");
        screen = Game.Play("click Missions.OnSkipMissionClicked 0", "wait 5");
        Assert.Equal(500, SessionManager.current.Coins);
        Assert.Contains("\"Level 2 : Novice\" \"0%\"", screen);
        Assert.Equal(2, SessionManager.current.ScoreMultiplayerLevel);
        Assert.Equal(1, MissionManager.current.GetCurrentMissionIndex());
        Assert.Contains("\"Collect 500 Coins in total\" \"500 Remaining\"", screen);
        Assert.Contains("[SkipButton1] \"x 1100\"", screen);

        screen = Game.Play("click ForwardButton", "wait 1.5");
        Assert.StartsWith("[GameOver]", screen);
    }

    [Fact]
    public void MysteryBox_AfterRunWithKeycard_TapABoxForAPrize()
    {
        Game.Start(prefs: new[] { "KeyCards=1", "Coins=10" });
        string screen = Game.Play(RunIntoBarrier[0], RunIntoBarrier[1], Hurry, Hurry);
        Assert.StartsWith("[MysteryBox]", screen);
        Assert.Contains("KeycardCount \"x 1\"", screen);
        Assert.Contains("[MysteryBox3 at 810 960]", screen);

        screen = Game.Play("tap 810 960", "wait 2");
        Assert.Contains("[MysteryBox3 at 810 960 opened]", screen);
        Assert.Contains("KeycardCount \"x 0\"", screen);
        Assert.Equal(0, SessionManager.current.KeyCards);
        int prize = int.Parse(Regex.Match(screen, "PrizeText \"You got (\\d+) ").Groups[1].Value);
        SessionManager s = SessionManager.current;
        Assert.Equal(10 + prize, s.Coins + s.Bucks + s.HeadStarts + s.InstaRages + s.ScoreBoosters);

        screen = Game.Play("tap 270 960");
        Assert.Contains("\"Need more Keycards!\"", screen);
        Assert.DoesNotContain("MysteryBox1 at 270 960 opened", screen);

        screen = Game.Play("click ForwardButton", "wait 1.5");
        Assert.StartsWith("[GameOver]", screen);

        // boxes left for a bonus to collect: forward from the missions goes back to them
        string folder = Game.NewFolder();
        Prefs(folder, "Task_2_0", 2f); // Collect 2 Boosters in total: done
        Game.Start(folder, prefs: new[] { "KeyCards=1" });
        Game.Play(RunIntoBarrier[0], RunIntoBarrier[1], Hurry, Hurry, "click ForwardButton");
        Assert.StartsWith("[GameOverMissions]", Game.Play("click CollectButton3", "wait 1"));
        Assert.StartsWith("[MysteryBox]", Game.Play("click ForwardButton"));

        // the boxes left while one opens: the keycard is back, and the next box opens
        Game.Start(prefs: new[] { "KeyCards=1" });
        Game.Play("click KeycardButton", "tap 270 960", "click ForwardButton");
        Assert.Equal(1, SessionManager.current.KeyCards);
        Assert.Contains("PrizeText \"You got", Game.Play("click KeycardButton", "tap 810 960", "wait 2"));
    }

    [Fact]
    public void Shop_UpgradesAndBuysWithCoins_TooFewOpensCoinShop()
    {
        Game.Start(prefs: new[] { "Coins=3500" });
        string screen = Game.Play("click FrontShopButton");
        Assert.Contains("\"Magnet\" #----- [MagnetUpgradeButton] \"500\"", screen);

        screen = Game.Play("click Shop.OnMagnetUpgradeClick", "click Shop.OnHeadStartBuyClick", "click Shop.OnScoreBoosterBuyClick");
        Assert.Contains("\"Magnet\" ##---- [MagnetUpgradeButton] \"1,000\"", screen);
        Assert.Contains("\"You have: 1\" [HeadStartBuyButton]", screen);
        Assert.Equal(0, SessionManager.current.Coins);
        Assert.Equal(new[] { 2, 1, 1 }, new[] { SessionManager.current.MagnetLevel, SessionManager.current.HeadStarts, SessionManager.current.ScoreBoosters });

        screen = Game.Play("click Shop.OnInstaRageBuyClick");
        Assert.Contains("CoinShopWindow", screen);
        Assert.Equal(0, SessionManager.current.InstaRages);
        screen = Game.Play("back");
        Assert.Contains("ShopWindow \"Magnet\"", screen);
    }

    [Fact]
    public void Wardrobe_BuyUpgradeEquipJackets_BonusApplied()
    {
        Game.Start(prefs: new[] { "Coins=6000", "Bucks=60" });
        Game.Play("click MeButton");
        string screen = Game.Play("click MEWindow.OnJacketClick 1");
        Assert.Contains("[BuyButton] \"x2000\" coins", screen);
        screen = Game.Play("click MEWindow.OnBuyClick", "click MEWindow.OnUpgradeClick", "click MEWindow.EquipJacket");
        Assert.Contains("##--- rage time \"+3s\"", screen);
        Assert.Contains("\"Equipped\"", screen);
        Assert.Equal(0, SessionManager.current.Coins);
        Assert.Equal(2, SessionManager.current.GetJacketLevel(1));
        Assert.Equal(5 + 3, SessionManager.current.GetRageModeDuration());

        // the Legend jacket costs bucks; its +3 score multiplier shows in the run
        screen = Game.Play("click MEWindow.OnJacketClick 9", "click MEWindow.OnBuyClick", "click MEWindow.EquipJacket");
        Assert.Contains("\"+3 Score Multiplier\"", screen);
        Assert.Equal(10, SessionManager.current.Bucks);
        Assert.Equal(9, SessionManager.current.CurrentJacket);
        screen = Game.Play("click MEWindow.OnJacketClick 8", "click MEWindow.OnBuyClick");
        Assert.Contains("BucksShopWindow", screen);
        Assert.Equal(0, SessionManager.current.GetJacketLevel(8));

        screen = Game.Play("back", "back", "tap");
        Assert.Matches("GameScoreUI \"\\d+\" \"x4\"", screen);
    }

    [Fact]
    public void PauseResume_AndBackThroughWindows()
    {
        Game.Start();
        Assert.StartsWith("[FrontEndMissions]", Game.Play("click MissionsButton"));
        Assert.StartsWith("[Menu] RhinboLogo", Game.Play("back"));
        Assert.Contains("SettingsWindow", Game.Play("click SettingsButton"));
        Assert.DoesNotContain("SettingsWindow", Game.Play("back"));
        Assert.StartsWith("[ME]", Game.Play("click MeButton"));
        Assert.StartsWith("[Menu] RhinboLogo", Game.Play("back"));
        Game.Play("click FrontShopButton");
        Assert.Contains("CoinShopWindow", Game.Play("click CoinsPlusButton"));
        Assert.Contains("ShopWindow \"Magnet\"", Game.Play("back"));
        Assert.StartsWith("[Menu] RhinboLogo", Game.Play("back"));

        Game.Play("tap", "wait 1");
        string screen = Game.Play("back");
        Assert.StartsWith("[Pause] (paused)", screen);
        Assert.Contains("MissionsWindow \"Paused\"", screen);
        float distance = Rhinbo.current.Distance;
        Game.Play("wait 1");
        Assert.Equal(distance, Rhinbo.current.Distance);
        Assert.StartsWith("[Game]", Game.Play("back", "wait 0.5"));
        Assert.True(Rhinbo.current.Distance > distance + 5);
        Assert.StartsWith("[Pause]", Game.Play("click PauseButton"));
        Assert.StartsWith("[Game]", Game.Play("click ResumeButton"));
        Game.Play("click PauseButton");
        Assert.StartsWith("[Menu]", Game.Play("click PauseHomeButton", "wait 0.5"));
        Assert.Equal(1f, Time.timeScale);

        // back in Save Me declines it
        Assert.StartsWith("[SaveMe]", Game.Play(RunIntoBarrier));
        Assert.StartsWith("[GameOver]", Game.Play("back", "wait 1.5"));
        Assert.DoesNotContain("[quit]", Game.Out.ToString());
        Assert.StartsWith("[Menu]", Game.Play("click HomeButton", "wait 0.5"));

        // back in the main menu leaves the game
        Game.Play("back");
        Assert.Contains("[quit]", Game.Out.ToString());
    }

    [Fact]
    public void DistanceMeter_BestScoreToBeatSlidesIn()
    {
        Game.Start(prefs: new[] { "BestScore=500" });
        string screen = Game.Play("tap", "wait 4.6", "swipe up", "wait 4.15");
        Assert.DoesNotContain("DistanceMeter", screen);
        screen = Game.Play("swipe down", "wait 3.35");
        int left = Mathf.FloorToInt(500 - SessionManager.current.GameScore);
        Assert.Contains("DistanceMeter \"Best Score\" \"" + left + "\"", screen);
        screen = Game.Play("wait 0.5");
        Assert.Contains("DistanceMeter \"Best Score\" \"" + Mathf.FloorToInt(500 - SessionManager.current.GameScore) + "\"", screen);
        Assert.True(500 - SessionManager.current.GameScore < left);
    }

    [Fact]
    public void Sound_MusicInMenu_CoinClipOnAChannel()
    {
        Game.Start();
        SoundManager sound = SoundManager.current;
        Assert.True(sound.MusicAudioSource.isPlaying);
        AudioSource[] channels = sound.GetComponentsInChildren<AudioSource>().Where(a => a.gameObject == sound.gameObject).ToArray();
        Assert.Equal(sound.SFXChannels, channels.Length);

        Game.Play("tap");
        for (int i = 0; i < 60 && SessionManager.current.SessionCoins < 3; i++) Game.Play("wait 0.1");
        AudioSource coin = channels.Single(c => c.clip == sound.CoinCollect);
        Assert.True(coin.isPlaying);
        Assert.True(coin.pitch > 1f); // a combo of coins raises the pitch
        Assert.True(sound.MusicAudioSource.isPlaying);

        // sound off: no effect starts; music off stops the music
        Game.Play("click PauseButton", "click PauseHomeButton", "wait 0.5", "click SettingsButton", "click SoundButton", "click MusicButton");
        Assert.False(sound.MusicAudioSource.isPlaying);
        Game.Play("back", "tap", "wait 3");
        Assert.True(SessionManager.current.SessionCoins > 0);
        Assert.DoesNotContain(channels, c => c.isPlaying);
    }

    [Fact]
    public void CoinsUpgradeAndSoundSetting_KeptAcrossLaunches()
    {
        string folder = Game.NewFolder();
        Game.Start(folder, prefs: new[] { "Coins=600" });
        Game.Play("click SettingsButton", "click SoundButton", "back");
        Game.Play(RunIntoBarrier);
        int earned = SessionManager.current.SessionCoins;
        Game.Play(Hurry, Hurry, "wait 1.5", "click ShopButton", "click Shop.OnMagnetUpgradeClick", "quit");

        string menu = Game.Start(folder);
        Assert.Equal(100 + earned, SessionManager.current.Coins);
        Assert.Contains("CoinsBar \"" + (100 + earned) + "\"", menu);
        Assert.Equal(2, SessionManager.current.MagnetLevel);
        Assert.Equal(0, SoundManager.current.SoundVolume);
        Assert.Contains("[SoundButton:off]", Game.Play("click SettingsButton"));
    }

    [Fact]
    public void SaveData_RestoredIntoFreshFolder_ReachesRunningGameAndIsKept()
    {
        Game.Start(prefs: new[] { "Coins=1234", "Bucks=56", "KeyCards=2", "MagnetLevel=3", "BestScore=999", "Score2=500",
            "Jacket_level_4=2", "CurrentJacket=4", "CurrentLevel=3", "MissionSetIndex=1" });
        for (int i = 0; i < 3; i++) MissionManager.current.OnSlide(false); // Slide 15 times in total
        SoundManager.current.SetSoundVolume(0);
        string save = DataManager.GetSaveData();

        string folder = Game.NewFolder();
        Game.Start(folder);
        Assert.Equal(0, SessionManager.current.Coins);
        Assert.True(DataManager.RestoreGameData(save));
        SessionManager s = SessionManager.current;
        Assert.Equal(new[] { 1234, 56, 2, 3, 999, 500, 4 }, new[] { s.Coins, s.Bucks, s.KeyCards, s.MagnetLevel, s.BestScore, s.Score2, s.CurrentJacket });
        Assert.Equal(2, s.GetJacketLevel(4));
        Assert.Equal(3, MissionManager.current.GetCurrentLevel());
        Assert.Equal("Slide 15 times in total", MissionManager.current.GetTaskDescription(1));
        Assert.Equal("12 Remaining", MissionManager.current.GetTaskCaption(1));
        // the sound is this device's setting, not progress
        Assert.Equal(100, SoundManager.current.SoundVolume);
        Assert.Contains("CoinsBar \"1,234\"", Game.Play("wait 1"));

        Game.Play("quit");
        Game.Start(folder);
        Assert.Equal(1234, SessionManager.current.Coins);
        Assert.Equal(3, MissionManager.current.GetCurrentLevel());
    }

    [Fact]
    public void SaveData_MalformedStringsRefused_DataUnchanged()
    {
        Game.Start(prefs: new[] { "Coins=77", "Bucks=5" });
        string before = DataManager.GetSaveData();
        string[] bad = { null, "", "i|Coins", "i|Coins|many", "f|AverageScore|fast", "x|Coins|5", "i||5",
            "i|Coins|999\ni|Bucks|zz", "i|Coins|999\nhello" };
        foreach (string data in bad)
            Assert.False(DataManager.RestoreGameData(data), "accepted: " + data);
        Assert.Equal(77, SessionManager.current.Coins);
        Assert.Equal(77, DataManager.GetInt("Coins", 0));
        Assert.Equal(before, DataManager.GetSaveData());
    }

    [Fact]
    public void SaveMe_PriceDoublesPerAttempt_UnpaidOpensBucksShop()
    {
        Game.Start(prefs: new[] { "Bucks=5" });
        Game.Play(RunIntoBarrier);
        GameObject window = UIManager.current.SaveMeWindow;
        int[] prices = { 1, 2, 4, 8 };
        for (int attempts = 0; attempts < prices.Length; attempts++)
        {
            window.SetActive(false);
            SaveMe.Attempts = attempts;
            window.SetActive(true);
            Assert.Equal("x " + prices[attempts], SaveMe.current.cost.text);
            Assert.Equal(attempts == 0, SaveMe.current.VideoAdButton.activeSelf);
        }

        // 8 bucks asked, 5 owned: the bucks shop opens instead, nothing paid
        SaveMe.current.OnSaveMeButtonPressed();
        Assert.Equal(5, SessionManager.current.Bucks);
        Assert.True(UIManager.current.BucksShopWindow.activeSelf);
        Assert.Equal(3, SaveMe.Attempts);
        Assert.True(Rhinbo.current.IsDead());

        UIManager.current.BucksShopWindow.SetActive(false);
        SaveMe.Attempts = 2;
        window.SetActive(true);
        SaveMe.current.OnSaveMeButtonPressed();
        Assert.Equal(1, SessionManager.current.Bucks);
        Assert.Equal(3, SaveMe.Attempts);
        Assert.False(Rhinbo.current.IsDead());
    }

    [Fact]
    public void Shop_RefusesWhatItCannotPay_AndStopsAtTheTopLevel()
    {
        Game.Start(prefs: new[] { "Coins=499" });
        Game.Play("click FrontShopButton");
        Shop shop = UIManager.current.ShopWindow.GetComponent<Shop>();
        SessionManager s = SessionManager.current;
        System.Action[] tries = { shop.OnMagnetUpgradeClick, shop.OnRageModeUpgradeClick, shop.OnCoinMultiplayerUpgradeClick,
            shop.OnHeadStartUpgradeClick, shop.OnScoreBoosterUpgradeClick, shop.OnHeadStartBuyClick, shop.OnInstaRageBuyClick, shop.OnScoreBoosterBuyClick };
        foreach (System.Action buy in tries)
        {
            UIManager.current.CoinShopWindow.SetActive(false);
            buy();
            Assert.True(UIManager.current.CoinShopWindow.activeSelf);
        }
        Assert.Equal(499, s.Coins);
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { s.MagnetLevel, s.RageModeLevel, s.CoinMultiplayerLevel, s.HeadStartLevel, s.ScoreBoosterLevel });
        Assert.Equal(0, s.HeadStarts + s.InstaRages + s.ScoreBoosters);

        // the costs grow with the level; at level 6 nothing is sold, however rich
        s.Coins = 100000;
        for (int level = 1; level < 6; level++) shop.OnMagnetUpgradeClick();
        Assert.Equal(6, s.MagnetLevel);
        Assert.Equal(100000 - (500 + 1000 + 2500 + 5000 + 10000), s.Coins);
        shop.OnMagnetUpgradeClick();
        Assert.Equal(81000 + 6, s.Coins + s.MagnetLevel);
    }
}
