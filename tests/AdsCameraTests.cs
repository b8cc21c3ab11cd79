/*
 * Drives the game through the Play helper and checks what it prints, what is written to the
 * console and the state it leaves behind. Ad results are pushed in by reflection: Native finds the
 * listener proxy the platform wrapper registered and calls its callback, as the native SDK would.
 * Logged captures console output around a run so that SDK and delegate messages can be matched.
 * Each test starts its own scene or game first, because the helpers read singletons such as
 * GameManager.instance, PlayerMove.instance and Camera.main that only exist after a start.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zaldetro.Platform;

/// <summary>Ads (native results through the SDK listener), the SDK screen, retention and the camera.</summary>
public class AdsCameraTests
{
    /// <summary>
    /// Includes non-public instance members, so the listener's callback method is found by
    /// reflection even when it is not public.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static GameManager Gm => GameManager.instance;

    // What the native SDK does with a result (written flag*10+code, e.g. 10017 = video, reward earned):
    // calls the listener proxy it was given, by name.
    static void Native(params int[] codes)
    {
        // The platform singleton's private "javaObject" field holds the bridge object that keeps
        // every proxy handed to the native side.
        var bridge = Play.Field<AndroidJavaObject>(ZaldetroForAndroid.getInstance(), "javaObject");
        // Last picks the most recently registered listener proxy, so a restarted game's fresh
        // listener wins over older ones; it throws if none has been registered.
        var listener = bridge.proxies.Last(p => p.javaInterface == "com.zaldetro.common.AndroidListener");
        foreach (var code in codes)
            listener.GetType().GetMethod("onCallbackAdToUnity", Any).Invoke(listener, new object[] { code / 10, code % 10, "" });
    }

    static string Logged(Action run)
    {
        // Console.Out is restored in finally, so a failing run cannot leave later tests writing
        // into this test's StringWriter.
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { run(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    /// <summary>
    /// Saving TutoCount as 3 keeps the tutorial from opening in these runs.
    /// </summary>
    static string StartGame() => Play.StartGame(("TutoCount", 3));

    // Waits out the cut scene and the ready/go intro.
    static void UntilFight()
    {
        // Polls in quarter seconds for up to 15 seconds until the hero can move, time runs at
        // normal speed again and enemies exist; if that never happens it simply falls through, and
        // the later assertions fail instead.
        for (int i = 0; i < 60 && !(PlayerMove.instance.enabled && Time.timeScale == 1f && Gm.EnemyList.Count > 0); i++) Play.Do("wait 0.25");
        Play.Do("wait 1");
    }

    [Fact]
    public void AWatchedVideosCloseRunsTheGrantOfItsRewardIndex()
    {
        StartGame();
        AdsManager.instance.RewardIndex = AdsManager.Reward.Buff;
        // The results are replayed in sequence, from load through to reward earned (10017) and
        // close (10016), while the Buff reward index is set, so the close should run the buff
        // wheel's grant.
        var log = Logged(() => Native(10011, 10013, 10017, 10016));
        Assert.Contains("RewardVideoDelegate--adEvent:-----AdEventLoaded", log);
        Assert.Contains("video ads playing success", log);
        // The buff wheel's grant: the wheel spins, the buff is given and the fight starts.
        UntilFight();
        var shown = Play.Do("show");
        Assert.DoesNotContain("buffButton", shown);
        // The pattern only requires a first digit from 1 to 9, so any non-zero enemy count passes.
        Assert.Matches("enemies in play [1-9]", shown);
    }

    [Fact]
    public void AnEarlyOrUnrewardedCloseRunsEachRewardsCancel()
    {
        StartGame();
        var groups = new (AdsManager.Reward, string[])[] {
            (AdsManager.Reward.Buff, new[] { "buffButton" }), (AdsManager.Reward.BoxMoney, new[] { "boxOpenAdBtn", "boxOpenBtn" }),
            (AdsManager.Reward.MoneyMoney, new[] { "WinNextBtn", "WinNextADBtn" }), (AdsManager.Reward.LoseMoney, new[] { "loseNextBtn", "loseNextADBtn" }),
            (AdsManager.Reward.Revive, new[] { "reviveOKBtn", "reviveNoBtn" }) };
        foreach (var (reward, names) in groups)
        {
            // A GameManager field can hold an array of objects, a single object or a Button
            // itself; the last arm casts, so a field of any other type throws here.
            var buttons = names.SelectMany(n => Play.Field<object>(Gm, n) switch
            {
                GameObject[] gos => gos.Select(g => g.GetComponent<Button>()),
                GameObject go => new[] { go.GetComponent<Button>() },
                var b => new[] { (Button)b },
            }).ToList();
            // The buttons are disabled first, so seeing them interactable again afterwards proves
            // that this reward's cancel path ran.
            buttons.ForEach(b => b.interactable = false);
            AdsManager.instance.RewardIndex = reward;
            // A reward from an earlier show does not count for the next one; an interstitial's close
            // is no video close.
            Native(10017, 10013, 10026);
            Assert.All(buttons, b => Assert.False(b.interactable));
            // Only this video close follows the latest 10013 with no reward in between, and the
            // buttons are checked only after 3.1 seconds of game time.
            Native(10016);
            Play.Do("wait 3.1");
            Assert.All(buttons, b => Assert.True(b.interactable, reward + " cancel"));
        }
        // No grant ran: the wheel's would have started the fight.
        Assert.Contains("enemies in play 0", Play.Do("wait 3", "show"));
    }

    [Fact]
    public void TheLobbyAsksForAnInterstitialOnStartAndGetsTheShowFailure()
    {
        // Starting the Lobby alone, with no native result fed in, is expected to log a failed
        // interstitial show.
        var log = Logged(() => Play.Start("Lobby"));
        Assert.Contains("InterstitialAdDelegate--adEvent:-----AdEventShowFail", log);
        Assert.Contains("Interstitial ad show failed", log);
    }

    [Fact]
    public void TheSdkScreensButtonsCallTheSdkAndAnalytics()
    {
        var log = Logged(() =>
        {
            Play.Start("Sdk");
            foreach (var b in new[] { "OnLoadRewardAd", "OnShowRewardAd", "OnLoadInterstitial", "OnShowInterstitial", "OnUserLevelUp",
                "OnLevelStart", "OnLevelFinished", "OnLevelFailed", "OnEvent", "OnShowPolicy" })
                Assert.Equal("clicked " + b, Play.Do("click " + b));
            // After the ten clicks, a video load result (10011) and an interstitial one (10021)
            // are fed in, so the "ad loaded" lines below come through the listener.
            Native(10011, 10021);
        });
        foreach (var line in new[] { "SetUserGuideByStep 1_initsdk", "SetUserGuideByStep 2_loadreward", "SetUserGuideByStep 3_showreward",
            "unity: load interstitial", "SetUserLevel 12", "StartLevel 1", "FinishLevel 1", "FailLevel 1", "Event test_event",
            "unity: OnShowPolicy", "unity: ad loaded", "unity: interstitial ad loaded" })
            Assert.Contains(line, log);
    }

    [Fact]
    public void RetentionCountsTheDaysSinceItsStamp()
    {
        // Play.Start returns the data directory it used, so the second start below can reuse the
        // same saved data.
        var dir = Play.Start("Lobby");
        var retention = UnityEngine.Object.FindObjectOfType<Retention>();
        Assert.Equal(0, retention.Day);
        // The stamp is stored as the DateTime.ToBinary value, in text, of three days before today,
        // which should make the next launch count Day as 3.
        PlayerPrefs.SetString("retentionStamp", retention.GetToday(0).AddDays(-3).ToBinary().ToString());
        Play.Start("Lobby", dir);
        Assert.Equal(3, UnityEngine.Object.FindObjectOfType<Retention>().Day);
        // Read before its Awake on a first launch, it stamps the day first.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir + "-new");
        EngineLoop.Reset();
        var early = new GameObject("early");
        // The object is made inactive before the component is added, so Awake has not run when Day
        // is read on the next line.
        early.SetActive(false);
        Assert.Equal(0, early.AddComponent<Retention>().Day);
    }

    /// <summary>
    /// The following camera is expected to sit exactly this far from its target: 29 units up and 30
    /// units back along z.
    /// </summary>
    static readonly Vector3 Offset = new Vector3(0f, 29f, -30f);
    /// <summary>
    /// The camera's parent is the rig whose yaw is turned around for the cut scene.
    /// </summary>
    static Transform Cam => Camera.main.transform;
    static Vector3 Hero => PlayerMove.instance.transform.position;

    [Fact]
    public void TheCameraTurnsForTheCutSceneThenFollowsAndShakes()
    {
        StartGame();
        Play.Do("click buffButton1", "wait 2.5");
        // Part way into the cut scene, the rig faces backwards (yaw 180) with a narrow 15-degree
        // view.
        Assert.Equal(180f, Cam.parent.eulerAngles.y, 1);
        Assert.Equal(15f, Camera.main.fieldOfView, 1);
        UntilFight();
        // The finger goes down at screen y 500 and is dragged 400 pixels up the screen to 900, so
        // the hero walks in +z for a second.
        Play.Do("touch 540 500", "wait 0.1", "drag 540 900", "wait 1", "release");
        Assert.Equal(0f, Cam.parent.eulerAngles.y, 1);
        Assert.Equal(30f, Camera.main.fieldOfView, 1);
        // The hero must have actually walked more than five units in +z, so the exact follow check
        // on the next assertions is not trivially true.
        Assert.True(Hero.z > 5f);
        Assert.Equal(Hero + Offset, Cam.position);
        PlayerMove.instance.PlayerGetDamage(10f, Gm.EnemyList[0]);
        Play.Do("wait 0.05");
        // Shortly after the hit, the shake has pushed the camera off its follow point along x.
        Assert.True(Cam.position.x - Hero.x > 0.03f);
        Play.Do("wait 0.2");
        // After another 0.2 seconds the shake is over and the camera is back exactly on hero plus
        // Offset.
        Assert.Equal(Hero + Offset, Cam.position);
    }

    [Fact]
    public void TheCameraVisitsTheDefeatedBossAndZoomsOnTheDeadHero()
    {
        StartGame();
        BossMove boss = null;
        // Plays stage after stage, up to 100 times, clearing every ordinary enemy with
        // overwhelming damage until one whose enemy list holds a boss comes up while time runs at
        // normal speed.
        for (int i = 0; i < 100 && boss == null; i++)
        {
            Play.Do("click buffButton1", "wait 0.5");
            // ToList copies the enemies before any is hit, because dying takes an enemy out of
            // EnemyList, which would otherwise change during the loop.
            foreach (var ai in Gm.EnemyList.Select(e => e.GetComponent<AI>()).Where(a => a != null).ToList()) ai.EnemyGetDamage(1e6f);
            boss = Gm.EnemyList.Select(e => e.GetComponent<BossMove>()).FirstOrDefault(b => b != null && Time.timeScale == 1f);
        }
        // If no boss appeared in the 100 tries, boss is still null and this line throws.
        boss.BossGetDamage(1e7f);
        Play.Do("wait 0.4");
        // Once the boss is dead the camera moves to the boss's body, and two seconds later it is
        // back on the hero.
        Assert.Equal(boss.transform.position + Offset, Cam.position);
        Play.Do("wait 2");
        Assert.Equal(Hero + Offset, Cam.position);

        StartGame();
        Play.Do("click buffButton1");
        UntilFight();
        // Hits until the revive panel pauses the game (a shield buff takes up to three).
        for (int i = 0; i < 5 && !PlayerMove.instance.isDead; i++) PlayerMove.instance.PlayerGetDamage(1000f, Gm.EnemyList[0]);
        // Refusing the revive lets the death play out: the camera zooms to a 20-degree view and
        // the outline effect is switched off.
        Play.Do("wait 0.5", "click reviveNoBtn", "wait 1");
        Assert.Equal(20f, Camera.main.fieldOfView, 1);
        Assert.False(Camera.main.GetComponent<CameraMove>().Outline.enabled);
    }
}
