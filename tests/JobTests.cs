/*
 * Checks the game end to end. It loads the scenes that Scenes.Register builds and calls the
 * scripts as the player or the store would, through SendMessage, direct calls and frames of 0.02
 * seconds. Console output from scripts and stubs goes into log, which the assertions search. Load
 * runs one frame after loading because some set-up happens only in that frame, such as the shop's
 * store initialising; tests that check the state before it call LoadScene directly. Statics the
 * constructor leaves alone, such as PlayerPrefs, the power-up counts and Purchaser's store, are
 * set by the tests that need them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts share static state (the score, the countdown, PlayerPrefs, the loaded scenes): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, each through the scenes that the example builds from the scripts, driven by frames.
public class JobTests : IDisposable
{
    /// <summary>
    /// Kept so Dispose can put the real console back after each test.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for every test, so this runs before each one. Registering again
    /// only replaces the builders.
    /// </summary>
    public JobTests()
    {
        Console.SetOut(log);
        Scenes.Register();
        ScoreCounter.scoreValue = 0;
        CountdownTimer.timeLeft = 90;
        CountdownTimer.timerPaused = false;
        Bullet_Spawn.maximumNoOfFire = 5;
        ChangeScenewithAdditive.paused = false;
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>
    /// Gives null for a missing name, so Get and Shown then throw NullReferenceException.
    /// </summary>
    static GameObject Find(string name) => Scenes.Find(name);

    static T Get<T>(string name) => Find(name).GetComponent<T>();

    static bool Shown(string name) => Find(name).activeInHierarchy;

    static void Click(string name, string method) => Find(name).SendMessage(method);

    /// <summary>
    /// Runs whole 0.02-second frames, rounded: Run(0.5) is 25 frames and Run(0.04) is 2. Run(0.01)
    /// rounds 0.5 to even, which is 0, so it runs none.
    /// </summary>
    static void Run(float seconds)
    {
        for (int frames = (int)Math.Round(seconds / 0.02f); frames > 0; frames--)
        {
            FrameLoop.Frame(0.02f);
        }
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Run(0.02f);
    }

    // Purchaser keeps its store in a static field: a new store starts from "not initialised".
    static void ForgetStore() =>
        typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        Load("Menu");
        Click("RateUs", "Ratings");
        // The stub's platform is LinuxPlayer, and on it the link is expected to be the Android
        // one.
        Assert.Contains("OpenURL: market://details?id=com.example.tankgame", log.ToString());
        Assert.Contains("Ratings Link Opened for Android", log.ToString());
    }

    [Fact]
    public void PrivacyPolicyOpensThePolicyPage()
    {
        Load("Menu");
        Click("PrivacyPolicyLink", "ShowPrivacyPolicy");
        Assert.Contains("OpenURL: https://privacy.example/privacy-policy.html", log.ToString());
    }

    [Fact]
    public void AWatchedVideoShowsTheReceivePanelNextFrameAndAFailedOneLoadsTheNext()
    {
        Load("Level1");
        Assert.Contains("MobileAds initialised with app id YOUR_ADMOB_APP_ID", log.ToString());
        Assert.Contains("Rewarded video loaded for ad unit YOUR_ADMOB_AD_UNIT_ID", log.ToString());
        // Paused first, so the assertion after the click shows that choosing to watch clears the
        // pause.
        CountdownTimer.timerPaused = true;
        Click("RewardedVideo", "UserOptToWatchAd");
        Assert.False(CountdownTimer.timerPaused);
        Assert.False(Shown("ReceivePanel"));
        Run(0.02f);
        Assert.True(Shown("ReceivePanel"));

        CountdownTimer.timerPaused = true;
        log.GetStringBuilder().Clear();
        // Called directly, as the ads SDK would, with a null sender. The log was just cleared, so
        // the next Contains can only match a new load.
        Get<RewardedVideoAdmob>("RewardedVideo").HandleRewardBasedVideoFailedToLoad(null, new AdFailedToLoadEventArgs());
        Assert.False(CountdownTimer.timerPaused);
        Assert.Contains("Rewarded video loaded for ad unit", log.ToString());

        // A reloaded level leaves no handlers of the old one behind.
        Load("Level1");
        log.GetStringBuilder().Clear();
        Click("RewardedVideo", "UserOptToWatchAd");
        // A second match would mean a handler from the first Level1 still runs.
        Assert.Single(Regex.Matches(log.ToString(), "Rewarded Video Closed"));
    }

    [Fact]
    public void AnUnpaidPurchaseGrantsNothingAndACompletedOneGrantsThePack()
    {
        // Starts with a fresh store and zero counts, since the constructor resets neither.
        ForgetStore();
        PauseTimerCount.noOfPauseTimer = 0;
        NegativeBoxCounter.noOfNegativeBox = 0;
        Load("Level1");
        Assert.Contains("OnInitialized: PASS", log.ToString());
        foreach (string pack in new[] { "PauseButton10", "PauseButton25", "PauseButton50", "NegativeBox5", "NegativeBox15", "NegativeBox30" })
        {
            Click("Shop", "Buy" + pack);
        }
        // The stub store declines every purchase, so each of the six Buy calls should end in one
        // failure line and grant nothing.
        Assert.Equal(6, Regex.Matches(log.ToString(), "OnPurchaseFailed: FAIL.*PaymentDeclined").Count);
        Assert.Equal(0, PauseTimerCount.noOfPauseTimer + NegativeBoxCounter.noOfNegativeBox);

        // Sets up state that a completed purchase is expected to undo: a disabled pause button, an
        // open cart and a paused timer.
        Get<Button>("PauseButton").interactable = false;
        Find("CartPanel").SetActive(true);
        CountdownTimer.timerPaused = true;
        // The test plays the store, calling ProcessPurchase with a product that has only its id
        // set.
        Get<Purchaser>("Shop").ProcessPurchase(new PurchaseEventArgs { purchasedProduct = new Product { definition = new ProductDefinition { id = Purchaser.pauseButton25 } } });
        Assert.Equal(25, PauseTimerCount.noOfPauseTimer);
        Assert.True(Get<Button>("PauseButton").interactable);
        Assert.False(Shown("CartPanel"));
        Assert.False(CountdownTimer.timerPaused);
        Get<Purchaser>("Shop").ProcessPurchase(new PurchaseEventArgs { purchasedProduct = new Product { definition = new ProductDefinition { id = Purchaser.negativeBox30 } } });
        Assert.Equal(30, NegativeBoxCounter.noOfNegativeBox);
    }

    [Fact]
    public void NothingIsBoughtBeforeInitialisationOrForAProductNotConfigured()
    {
        ForgetStore();
        // No frame has run yet, so Purchaser has not initialised and the first purchase is
        // refused.
        SceneManager.LoadScene("Level1");
        Click("Shop", "BuyPauseButton10");
        Assert.Contains("BuyProductID FAIL. Not initialized.", log.ToString());
        Run(0.02f);
        // Each of these three should be reported as not found, and none may reach the Purchasing
        // product step.
        Click("Shop", "BuyConsumable");
        Click("Shop", "BuyNonConsumable");
        Click("Shop", "BuySubscription");
        Assert.Equal(3, Regex.Matches(log.ToString(), "either is not found").Count);
        Assert.DoesNotContain("Purchasing product", log.ToString());
    }

    [Fact]
    public void RestoreNeedsInitialisationAndAnApplePlatform()
    {
        ForgetStore();
        SceneManager.LoadScene("Level1");
        Click("Shop", "RestorePurchases");
        Assert.Contains("RestorePurchases FAIL. Not initialized.", log.ToString());
        Run(0.02f);
        Click("Shop", "RestorePurchases");
        Assert.Contains("Not supported on this platform. Current = LinuxPlayer", log.ToString());
        // Platform is static and shared by later tests, so finally puts LinuxPlayer back even if
        // the click throws.
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            Click("Shop", "RestorePurchases");
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
        // The stub's RestoreTransactions always calls back with true.
        Assert.Contains("RestorePurchases continuing: True", log.ToString());
    }

    /// <summary>
    /// Each row gives a level, a score and the stars expected; for example, a score of 401 in
    /// Level20 should give three.
    /// </summary>
    [Theory]
    [InlineData(1, 200, 1)]
    [InlineData(2, 201, 2)]
    [InlineData(7, 400, 2)]
    [InlineData(20, 401, 3)]
    public void TheWinPanelRatesTheScoreWhenItShows(int level, int score, int stars)
    {
        Load("Level" + level);
        ScoreCounter.scoreValue = score;
        // The rating is expected once the panel shows and one frame runs.
        Find("YouWinPanel").SetActive(true);
        Run(0.02f);
        string[] images = { "oneStar", "twoStar", "threeStar" };
        // Exactly one image should show: the one for the star count.
        Assert.Equal(new[] { images[stars - 1] }, images.Where(Shown));
        Assert.Contains("Won " + stars + " Star", Get<Text>("Narration").text);
        // Each level's script has its own static starInLevelDisplay, so it is read by reflection
        // on the type of the panel's first script, with GetValue(null) because the field is
        // static.
        Assert.Equal(stars, Get<MonoBehaviour>("YouWinPanel").GetType().GetField("starInLevelDisplay").GetValue(null));
    }

    [Fact]
    public void LevelSelectShowsTheBestStarsKeptAndResetClearsThem()
    {
        // PlayerPrefs holds the saved stars under DisplayStars, DisplayStars7 and DisplayStars8,
        // while each level script's static holds the last result. The menu is expected to keep the
        // higher value: saved 1 and last 2 gives 2, saved 3 and last 1 stays 3, and 0 with 0 shows
        // no star.
        PlayerPrefs.SetInt("DisplayStars", 1);
        WinStarsScript.starInLevelDisplay = 2;
        PlayerPrefs.SetInt("DisplayStars7", 3);
        WinStarsScriptL7.starInLevelDisplay = 1;
        PlayerPrefs.SetInt("DisplayStars8", 0);
        WinStarsScriptL8.starInLevelDisplay = 0;
        Load("Menu");
        // Returns the names of a display's shown star images, e.g. Two when only
        // StarInLevelDiaplayL7.TwoStarImage shows for L7.
        string[] Images(string level) => new[] { "One", "Two", "Three" }.Where(s => Shown("StarInLevelDiaplay" + level + "." + s + "StarImage")).ToArray();
        Assert.Equal(2, PlayerPrefs.GetInt("DisplayStars"));
        Assert.Equal(new[] { "Two" }, Images(""));
        Assert.Equal(3, PlayerPrefs.GetInt("DisplayStars7"));
        Assert.Equal(new[] { "Three" }, Images("L7"));
        Assert.Empty(Images("L8"));
        Click("StarInLevelDiaplayL7", "ResetStars");
        Assert.Equal(0, PlayerPrefs.GetInt("DisplayStars7"));
    }

    [Fact]
    public void ABombHittingTheBoxExplodesAndScoresAnotherTagDoesNothing()
    {
        Load("Level1");
        GameObject box = Find("Box");
        // The Ground object joins Level1 and stays there. With its tag, the box should do nothing.
        box.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("Ground") { tag = "Ground" }));
        Assert.Equal(0, ScoreCounter.scoreValue);
        Assert.Null(Find("ObjectOfAnimator(Clone)"));
        Assert.False(Get<AudioSource>("Explosionsound").isPlaying);
        box.SendMessage("OnCollisionEnter2D", new Collision2D(Find("Bomb")));
        Assert.Equal(100, ScoreCounter.scoreValue);
        // Instantiate's copy takes the name ObjectOfAnimator(Clone) and is expected to sit under
        // the box.
        Assert.Same(box.transform, Find("ObjectOfAnimator(Clone)").transform.parent);
        Assert.NotNull(Get<Animator>("ObjectOfAnimator(Clone)"));
        Assert.True(Get<AudioSource>("Explosionsound").isPlaying);
    }

    [Fact]
    public void ExitResetsTheHudPanelsScoreTimeAndFires()
    {
        Load("Level1");
        string[] hud = { "ShootButton", "ForceBar", "Bombcounter", "ScoreCounter", "CountdownTimer" };
        Array.ForEach(hud, name => Find(name).SetActive(false));
        Find("YouLoosePanel").SetActive(true);
        Find("YouWinPanel").SetActive(true);
        (ScoreCounter.scoreValue, CountdownTimer.timeLeft, Bullet_Spawn.maximumNoOfFire) = (500, 3, 0);
        // Exit is expected to undo everything set above, putting the statics back to 0, 90 and 5.
        Click("Exit", "ResetBeforeexit");
        Assert.All(hud, name => Assert.True(Shown(name)));
        Assert.False(Shown("YouLoosePanel") || Shown("YouWinPanel"));
        Assert.Equal((0, 90f, 5), (ScoreCounter.scoreValue, CountdownTimer.timeLeft, Bullet_Spawn.maximumNoOfFire));
    }

    [Fact]
    public void RestartShowsTheHudAtStartAndReloadsTheLevel()
    {
        // Calls LoadScene without a frame, so the changes below come before the level's first
        // frame, which is expected to show the HUD and hide the losing panel again.
        SceneManager.LoadScene("Level7");
        Find("ShootButton").SetActive(false);
        Find("YouLoosePanel").SetActive(true);
        Run(0.02f);
        Assert.True(Shown("ShootButton"));
        Assert.False(Shown("YouLoosePanel"));
        GameObject box = Find("Box");
        (ScoreCounter.scoreValue, CountdownTimer.timeLeft, Bullet_Spawn.maximumNoOfFire) = (300, 10, 1);
        // Restart should load Level7 again, its LevelToLoadOnReset, so Box becomes a new object.
        Click("Restart", "Restart");
        Assert.NotSame(box, Find("Box"));
        Assert.Equal((0, 90f, 5), (ScoreCounter.scoreValue, CountdownTimer.timeLeft, Bullet_Spawn.maximumNoOfFire));
    }

    [Fact]
    public void PauseOpensTheMenuOverTheLevelAndContinueResumes()
    {
        Load("Level1");
        float timeLeft = CountdownTimer.timeLeft;
        Click("PauseButton", "ChangeScene");
        // A second of frames must leave the countdown where it was, and the level's Box must
        // remain beside the menu's objects.
        Run(1f);
        Assert.True(ChangeScenewithAdditive.paused && CountdownTimer.timerPaused);
        Assert.Equal(timeLeft, CountdownTimer.timeLeft);
        Assert.NotNull(Find("Box"));
        GameObject resume = Find("Continue");
        Assert.True(resume.activeSelf);
        Click("Continue", "Resumescene");
        Assert.False(resume.activeSelf || CountdownTimer.timerPaused);
        // Resuming is expected to leave no menu object called Continue.
        Assert.Null(Find("Continue"));
        Load("Menu");
        // A menu loaded without a pause should keep Continue hidden.
        Assert.False(Shown("Continue"));
    }

    [Fact]
    public void IntroLoadsTheMenuOnceItsDelayHasPassed()
    {
        Load("Intro");
        // Runs 21995 frames and then 10 more, so the change to Menu is expected within that last
        // 0.2 seconds.
        Run(439.9f);
        Assert.Null(Find("Continue"));
        Run(0.2f);
        Assert.NotNull(Find("Continue"));
    }

    [Fact]
    public void TheScoreShowsAndIsHeldAtZero()
    {
        Load("Level1");
        ScoreCounter.scoreValue = 250;
        Run(0.02f);
        Assert.Equal("250", Get<Text>("ScoreCounter").text);
        // A negative score should be raised to 0 and shown that way.
        ScoreCounter.scoreValue = -40;
        Run(0.04f);
        Assert.Equal(0, ScoreCounter.scoreValue);
        Assert.Equal("0", Get<Text>("ScoreCounter").text);
    }

    [Fact]
    public void TheSliderSetsAndSavesTheVolumeThatTheManagerApplies()
    {
        // Saved before the load, so the slider should start at 0.3.
        PlayerPrefs.SetFloat("SFXvol", 0.3f);
        Load("Menu");
        Assert.Same(Get<AudioSource>("BombShoot"), SFXmanager.BombShoot);
        Assert.Same(Get<AudioSource>("Explosionsound"), SFXmanager.Explosionsound);
        Assert.Equal(0.3f, Get<Slider>("SFXslider").value);
        Get<Slider>("SFXslider").value = 0.8f;
        Run(0.02f);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("SFXvol"));
        Assert.Equal((0.8f, 0.8f), (SFXmanager.BombShoot.volume, SFXmanager.Explosionsound.volume));
        // The new Level1 manager should read the saved 0.8.
        Load("Level1");
        Assert.Equal(0.8f, Get<AudioSource>("Explosionsound").volume);

        // A slider that starts before its scene's manager.
        SFXmanager.BombShoot = SFXmanager.Explosionsound = null;
        SceneManager.Register("SliderFirst", () =>
        {
            var slider = new GameObject("SFXslider") { tag = "SFXslider" };
            slider.AddComponent<Slider>();
            slider.AddComponent<SFXSlider>();
            var manager = new GameObject("SFXmanager");
            // Here the three sources sit on the manager object itself.
            manager.AddComponent<SFXmanager>().sounds = new[] { manager.AddComponent<AudioSource>(), manager.AddComponent<AudioSource>(), manager.AddComponent<AudioSource>() };
        });
        Load("SliderFirst");
        Get<Slider>("SFXslider").value = 0.6f;
        Run(0.02f);
        Assert.Equal((0.6f, 0.6f), (PlayerPrefs.GetFloat("SFXvol"), SFXmanager.BombShoot.volume));
    }

    [Fact]
    public void TheShieldShowsItsPointsAndFallsAtThem()
    {
        Load("Level1");
        Assert.Equal("300", Get<Text>("Shield").text);
        // The shield should stay shown below 300 points and hide once the score reaches them.
        ScoreCounter.scoreValue = 299;
        Run(0.02f);
        Assert.True(Shown("Shield"));
        ScoreCounter.scoreValue = 300;
        Run(0.02f);
        Assert.False(Shown("Shield"));
    }

    [Fact]
    public void HoldingTheShootButtonFillsTheForceBarOverOneSecond()
    {
        Load("Level1");
        Image bar = Get<Image>("ForceBar");
        Click("ShootButton", "OnPointerDown");
        Run(0.5f);
        Assert.InRange(bar.fillAmount, 0.45f, 0.55f);
        // That makes 1.5 seconds in all, but the bar and holdTime are expected to stop at 1.
        Run(1f);
        Assert.Equal((1f, 1f), (bar.fillAmount, ShootingForce.holdTime));
        Click("ShootButton", "OnPointerUp");
        Assert.Equal((0f, 1f), (bar.fillAmount, ShootingForce.holdTime));
    }

    [Fact]
    public void ReleasingTheShootButtonFiresABombOnlyWhileFiresAreLeft()
    {
        Load("Level1");
        // Set directly, so the expected force is shootForce times 0.5, and one of the five fires
        // is used.
        ShootingForce.holdTime = 0.5f;
        Click("ShootButton", "OnPointerUp");
        GameObject bomb = Find("Bomb(Clone)");
        Assert.Equal("Bomb", bomb.tag);
        Assert.Equal(Get<Bullet_Spawn>("ShootButton").shootForce * 0.5f, bomb.GetComponent<Rigidbody2D>().totalForce.x);
        Assert.True(Get<AudioSource>("BombShoot").isPlaying);
        Assert.Equal(4, Bullet_Spawn.maximumNoOfFire);
        Bullet_Spawn.maximumNoOfFire = 0;
        Click("ShootButton", "OnPointerUp");
        // With no fires left, the second release should add no bomb, leaving the one clone.
        Assert.Single(SceneManager.Objects(), o => o.name == "Bomb(Clone)");
    }

    [Fact]
    public void TheCartButtonOpensTheShop()
    {
        Load("Level1");
        Click("CartButton", "OpenCart");
        Assert.True(Shown("CartPanel"));
    }

    [Fact]
    public void TheCountdownRunsWhileNotPausedAndHoldsAtZero()
    {
        Load("Level1");
        CountdownTimer.timeLeft = 90;
        Run(1f);
        // 50 frames of 0.02 s, compared to 3 decimals because the float steps don't sum exactly.
        Assert.Equal(89f, CountdownTimer.timeLeft, 3);
        Assert.Equal("89", Get<Text>("CountdownTimer").text);
        CountdownTimer.timerPaused = true;
        Run(1f);
        Assert.Equal(89f, CountdownTimer.timeLeft, 3);
        CountdownTimer.TimerRestart();
        // Half a second left and a full second run: the time is expected to hold at 0, not go
        // negative.
        CountdownTimer.timeLeft = 0.5f;
        Run(1f);
        Assert.Equal(0f, CountdownTimer.timeLeft);
        Assert.Equal("0", Get<Text>("CountdownTimer").text);
    }

    [Fact]
    public void ThePowerUpButtonsShowTheirCounts()
    {
        // Set before Load, so its one frame should already show them.
        PauseTimerCount.noOfPauseTimer = 7;
        NegativeBoxCounter.noOfNegativeBox = 3;
        Load("Level1");
        Assert.Equal(("7", "3"), (Get<Text>("PauseButton").text, Get<Text>("NegativeBoxButton").text));
    }
}
