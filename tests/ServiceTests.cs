using System;
using System.Net;
using System.Net.Sockets;
using Elreno.Adrotator;
using UnityEngine;
using Xunit;

// The services the game talks to: the store, settings, the save server, the rate prompt, leaderboards, ads, cross-promotion.
public class ServiceTests
{
    // a run from the menu that hits the first barrier: Save Me is up
    static readonly string[] RunToSaveMe = { "tap", "wait 7" };

    static string Wallet() { return SessionManager.current.Coins + "/" + SessionManager.current.Bucks; }

    [Fact]
    public void PacksShowUsdPricesAndUnpaidPurchaseFails()
    {
        Game.Start();
        string coins = Game.Play("click CoinsPlusButton");
        Assert.Contains("CoinShopWindow", coins);
        Assert.Contains("\"8,500\" \"$0.99\"", coins);
        Assert.Contains("\"1,600,000\" \"$74.99\"", coins);
        Assert.Contains("Purchased failed!", Game.Play("click CoinPack1"));
        string bucks = Game.Play("back", "click BucksPlusButton");
        Assert.Contains("\"6\" \"$0.99\"", bucks);
        Assert.Contains("\"900\" \"$89.99\"", bucks);
        Assert.Contains("Purchased failed!", Game.Play("click BuckPack6"));
        Assert.Equal("0/0", Wallet());
    }

    [Fact]
    public void Store_PaidPurchaseCreditsThePack()
    {
        UnityEngine.Purchasing.StandardPurchasingModule.TestPays = true;
        try
        {
            Game.Start();
            string screen = Game.Play("click CoinsPlusButton", "click CoinPack2");
            Assert.DoesNotContain("Purchased failed!", screen);
            Assert.Contains("CoinShopWindow [CoinPack1]", screen);
            Game.Play("click BucksShopButton", "click BuckPack3");
            Assert.Equal("45000/70", Wallet());
            Assert.Equal(4.99f + 9.99f, SessionManager.current.TotalPurchases, 3);
        }
        finally
        {
            UnityEngine.Purchasing.StandardPurchasingModule.TestPays = false;
        }
    }

    [Fact]
    public void SoundAndMusicOffKeptAcrossLaunches()
    {
        string folder = Game.NewFolder();
        Game.Start(folder);
        Assert.True(SoundManager.current.MusicAudioSource.isPlaying);
        Game.Play("click SettingsButton", "click SoundButton", "click MusicButton");
        Assert.False(SoundManager.current.MusicAudioSource.isPlaying);
        Game.Play("quit");
        Game.Start(folder);
        Assert.Equal(0, SoundManager.current.SoundVolume);
        Assert.Equal(0, SoundManager.current.MusicVolume);
        Assert.False(SoundManager.current.MusicAudioSource.isPlaying);
        Game.Play("click SettingsButton", "click MusicButton", "click SoundButton");
        Assert.True(SoundManager.current.MusicAudioSource.isPlaying);
        Assert.Equal(100, SoundManager.current.SoundVolume);
    }

    static string FreeUrl()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port + "/";
    }

    [Fact]
    public void SaveToServerAndLoadItBack()
    {
        string url = FreeUrl();
        var server = new ApiServer.Server();
        server.Start(url);
        try
        {
            Game.Start(player: "alice", apiUrl: url, prefs: new[] { "Coins=5000" });
            Assert.Contains("[ConnectButton]", Game.Play("click SettingsButton"));
            Assert.Contains("Connected!", Game.Play("click ConnectButton"));
            Assert.Contains("Game Saved!", Game.Play("click SaveButton", "wait 3"));
            SessionManager.current.Coins = 12;
            Assert.Contains("YesButton", Game.Play("click LoadButton"));
            Assert.Contains("Game Loaded!", Game.Play("click YesButton", "wait 3"));
            Assert.Equal(5000, SessionManager.current.Coins);
            // the window shows Disconnect when opened signed in
            Assert.Contains("[ConnectButton]", Game.Play("back", "click SettingsButton", "click DisconnectButton"));
            Assert.False(SocialManager.current.IsLoggedIn());
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void CloudSave_Errors()
    {
        string url = FreeUrl();
        // no player: sign-in refused
        Game.Start(apiUrl: url);
        Assert.Contains("Connection Failed.", Game.Play("click SettingsButton", "click ConnectButton"));
        Assert.Contains("Connection failed!", Game.Play("click SaveButton", "wait 1"));
        // the server is not there
        Game.Start(player: "bob", apiUrl: url);
        Assert.Contains("There was an error!", Game.Play("click SettingsButton", "click SaveButton", "wait 3"));
        var server = new ApiServer.Server();
        server.Start(url);
        try
        {
            // a player with nothing saved: loading changes nothing
            Game.Start(player: "bob", apiUrl: url, prefs: new[] { "Coins=77" });
            Assert.Contains("There was an error!", Game.Play("click SettingsButton", "click LoadButton", "click YesButton", "wait 3"));
            Assert.Equal(77, SessionManager.current.Coins);
        }
        finally
        {
            server.Stop();
        }
    }

    // saved values written as an earlier session would, with a float TotalSessionLength
    static string LongPlayer()
    {
        string folder = Game.NewFolder();
        Game.Prefs(folder, "ShowIntro=no", "TutorialDone=yes");
        PlayerPrefs.SetFloat("TotalSessionLength", 600f);
        PlayerPrefs.Save();
        return folder;
    }

    [Fact]
    public void RatePromptAfterLongPlayOpensStoreOnce()
    {
        string folder = LongPlayer();
        Game.Start(folder);
        string screen = Game.Play(RunToSaveMe);
        screen = Game.Play("wait 6");
        Assert.Contains("RateWindow", screen);
        screen = Game.Play("click RateNowButton");
        Assert.Contains("[open url] https://play.google.com/store/apps/details?id=", Game.Out.ToString());
        Assert.DoesNotContain("RateWindow", screen);
        Assert.Contains("GameOverWindow", screen);
        Game.Play("quit");
        Game.Start(folder);
        Game.Play(RunToSaveMe);
        Assert.DoesNotContain("RateWindow", Game.Play("wait 6"));
    }

    [Fact]
    public void Rate_OncePerSessionAndOnlyForANewBestAfterLongPlay()
    {
        // short play: no prompt
        Game.Start();
        Game.Play(RunToSaveMe);
        Assert.DoesNotContain("RateWindow", Game.Play("wait 6"));
        // long play but no new best
        string folder = LongPlayer();
        Game.Start(folder, prefs: new[] { "BestScore=100000" });
        Game.Play(RunToSaveMe);
        Assert.DoesNotContain("RateWindow", Game.Play("wait 6"));
        // from the menu: later closes it and the next game over does not ask again this session
        folder = LongPlayer();
        Game.Start(folder);
        Assert.Contains("RateWindow", Game.Play("click RateButton"));
        Assert.Contains("TapToPlay", Game.Play("click LaterButton"));
        Game.Play(RunToSaveMe);
        Assert.DoesNotContain("RateWindow", Game.Play("wait 6"));
        Assert.DoesNotContain("[open url]", Game.Out.ToString());
    }

    [Fact]
    public void ScoreOnLeaderboardAndLevelUpAchievement()
    {
        Game.Start(player: "alice", prefs: new[] { "SocialConnected=yes" });
        Game.Play(RunToSaveMe);
        Game.Play("wait 6");
        int score = SessionManager.current.BestScore;
        Assert.True(score > 0);
        Game.Play("click LeaderboardsButton");
        Assert.Contains("[leaderboard] " + GPGSIDs.leaderboard_best_runs, Game.Out.ToString());
        Assert.Contains("1. alice " + score, Game.Out.ToString());
        MissionManager.current.OnLevelUp();
        Assert.Contains("[achievement] " + GPGSIDs.achievement_novice + " 100", Game.Out.ToString());
    }

    [Fact]
    public void Leaderboards_NothingReportedWhenSignedOut()
    {
        Game.Start(prefs: new[] { "CurrentLevel=3" });
        Game.Play(RunToSaveMe);
        Assert.Contains("[ConnectButton]", Game.Play("wait 6"));
        MissionManager.current.OnLevelUp();
        Game.Play("click HomeButton", "wait 0.5", "click BestRunsButton");
        Assert.DoesNotContain("[achievement]", Game.Out.ToString());
        Assert.DoesNotContain("[leaderboard]", Game.Out.ToString());
    }

    [Fact]
    public void InterstitialAfterGameOverAndVideoRevives()
    {
        Game.Start();
        Game.Play(RunToSaveMe);
        Game.Play("wait 6");
        Assert.Contains("[ad] admob interstitial shown", Game.Out.ToString());
        Game.Play("click RetryButton", "wait 1");
        string saveMe = Game.Play(RunToSaveMe);
        Assert.Contains("[VideoAdButton]", saveMe);
        Game.Play("click VideoAdButton", "wait 0.5");
        Assert.Contains("[ad] admob rewarded video shown", Game.Out.ToString());
        Assert.Equal(UIManager.GameScreens.Game, UIManager.current.GameScreen);
        Assert.False(Rhinbo.current.IsDead());
        Assert.Equal(1, SessionManager.current.VideoAdViews);
    }

    [Fact]
    public void Ads_NoRewardNoReviveAndNoInterstitialAfterAVideo()
    {
        GoogleMobileAds.Api.RewardBasedVideoAd.Skip = true;
        try
        {
            Game.Start();
            Game.Play(RunToSaveMe);
            Assert.Contains("SaveMeWindow", Game.Play("click VideoAdButton", "wait 0.5"));
            Assert.True(Rhinbo.current.IsDead());
            Assert.Contains("GameOverWindow", Game.Play("wait 6"));
        }
        finally
        {
            GoogleMobileAds.Api.RewardBasedVideoAd.Skip = false;
        }
        // a watched video stands for the interstitial of that run
        Game.Start();
        Game.Play(RunToSaveMe);
        Game.Play("click VideoAdButton", "wait 0.5");
        Assert.Contains("GameOverWindow", Game.Play("wait 17"));
        Assert.DoesNotContain("interstitial", Game.Out.ToString());
    }

    [Fact]
    public void Ads_RotatorAsksNetworksInOrderAndMovesOnAfterNoFill()
    {
        try
        {
            GoogleMobileAds.Api.AdRequest.NoFill = true;
            Game.Start();
            Assert.True(MyAdRotator.current.IsVideoLoaded());
            MyAdRotator.current.ShowInterstitials(false);
            Assert.Contains("[ad] unity ", Game.Out.ToString());
            Assert.DoesNotContain("admob", Game.Out.ToString());
            // Unity Ads tells its no fill after 10 s
            UnityEngine.Advertisements.Advertisement.NoFill = true;
            Game.Start();
            Game.Play("wait 11");
            MyAdRotator.current.ShowInterstitials(false);
            Assert.Contains("[ad] vungle interstitial shown", Game.Out.ToString());
            Vungle.NoFill = ChartboostSDK.Chartboost.NoFill = AdColony.Ads.NoFill = true;
            Game.Start();
            Assert.False(MyAdRotator.current.IsVideoLoaded());
            Assert.DoesNotContain("VideoAdButton", Game.Play(RunToSaveMe));
        }
        finally
        {
            GoogleMobileAds.Api.AdRequest.NoFill = UnityEngine.Advertisements.Advertisement.NoFill = false;
            Vungle.NoFill = ChartboostSDK.Chartboost.NoFill = AdColony.Ads.NoFill = false;
        }
    }

    [Fact]
    public void NewGameIconOpensItsPageOnce()
    {
        Scenes.NewGameCode = "rhinbo2";
        Scenes.NewGameTitle = "Rhinbo 2";
        Scenes.NewGameURL = "https://example.com/rhinbo2";
        try
        {
            string folder = Game.NewFolder();
            Assert.Contains("NewGameIcon", Game.Start(folder));
            Assert.DoesNotContain("NewGameIcon", Game.Play("click NewGameIcon"));
            Assert.Contains("[open url] https://example.com/rhinbo2", Game.Out.ToString());
            Assert.DoesNotContain("NewGameIcon", Game.Start(folder));
        }
        finally
        {
            Scenes.NewGameCode = Scenes.NewGameTitle = Scenes.NewGameURL = string.Empty;
        }
    }
}
