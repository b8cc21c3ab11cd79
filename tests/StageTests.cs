using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// GameManager's stage flow, start panel to lobby: waves, keys and portal, boxes, win/lose panels, revive, tutorial.
public class StageTests
{
    static GameManager GM => GameManager.instance;
    static PlayerMove P => PlayerMove.instance;
    static int Money => ES3.Load<int>("Money");
    /// <summary>
    /// Scene and money sit in one tuple, so a failure shows both.
    /// </summary>
    static void InLobby(int money) => Assert.Equal(("Lobby", money), (SceneManager.GetActiveScene().name, Money));
    static void Has(string shown, params string[] lines) { foreach (var l in lines) Assert.Contains(l, shown); }

    static void StartAt(int stage, int tuto = 3, int hp = 0, int atk = 0)
        => Play.StartGame(("StageIndex", stage), ("TutoCount", tuto), ("HPLevel", hp), ("AttackLevel", atk));

    // Enemies die and the hero is hit as weapons do it. Fight checks the first wave against the stage's pool.
    static void Kill() { foreach (var e in GM.EnemyList.ToList()) e.GetComponent<AI>().EnemyGetDamage(1e6f); }
    static void Hurt() => P.PlayerGetDamage(1e6f, GM.gameObject);
    static void Fight(string pool)
    {
        Play.Do("click buffButton1", "wait 11.5");
        // Spawned names, with "(Clone)" removed, must all be among the pool's space-separated
        // names.
        Assert.All(GM.EnemyList, e => Assert.Contains(e.name.Replace("(Clone)", ""), pool.Split(' ')));
    }
    static void KillBoss(string pool)
    {
        Fight(pool);
        // Three times: clear the wave, wait for the next start panel, start the next wave. The
        // fourth start brings the boss.
        for (int n = 0; n < 3; n++) { Kill(); Play.Do("wait 5.5", "click buffButton1", "wait 4.5"); }
        Object.FindObjectOfType<BossMove>().BossGetDamage(1e9f);
    }
    const string Archers = "ArcherNormal ArcherThreeSmall ArcherFive";

    // By GetBuff's cases: swords, shield charges, damage, max HP, HP, dragons, lightning, sword power.
    static float[] Buffs() => new[] { GM.buffSword.Count(s => s.activeSelf), GM.buffShieldInt, P.Damage, P.MaxHP, P.CurHP,
        GM.dragonEffect.Count(d => d.activeSelf), P.ElectricPower, P.SwordPower };

    // The wheel stops at 360·5 + 90·rand + rot, rot in -45..44; buffIndex[rand] must have been granted.
    static void Granted(float[] before)
    {
        // Rand 0 with rot -45 stops at z 315, and (315 + 45.5) / 90 = 4.005, which % 4 wraps to 0.
        // Rand 1 with rot 44 stops at 134, giving 1.
        int b = Play.Field<int[]>(GM, "buffIndex")[(int)((Play.Field<GameObject>(GM, "BuffCircle").transform.eulerAngles.z + 45.5f) / 90f) % 4];
        Assert.True(Buffs()[b] > before[b], "buff " + b);
    }

    [Fact]
    public void StartPanelTextsLineBuffsKeysAndHome()
    {
        StartAt(2, hp: 1, atk: 2);
        var shown = Play.Do("wait 2.5", "show");
        // StageIndex 2 is shown as stage 3, and a new run starts with one key.
        Has(shown, "StageTxt = 关卡 3", "StagenumTxt = 3-1", "stage_txt = 3-1", "lv_txt = 4", "keyTxt = X   1", "buffButton0 (interactable)");
        Assert.DoesNotContain("buffButton2", shown);
        // This is the first of four parts, so the line is a quarter full. It is full at the boss.
        Assert.Equal(0.25f, Play.Field<Image>(GM, "StageLine").fillAmount, 3);
        var b = Play.Field<int[]>(GM, "buffIndex");
        // Four different buffs, each wheel image showing that buff's sprite.
        Assert.Equal(4, b.Distinct().Count());
        for (int i = 0; i < 4; i++) Assert.Same(Play.Field<Sprite[]>(GM, "buffSprite")[b[i]], Play.Field<Image[]>(GM, "buffImage")[i].sprite);
        // Going home locks both the home button and the start button.
        Has(Play.Do("click GoBacktoLobby", "show"), "GoBacktoLobby (locked)", "buffButton1 (locked)");
        Play.Do("wait 1.5");
        InLobby(10);
    }

    [Fact]
    public void WheelByKeyOrVideoGrantsItsBuffAndLeadsOn()
    {
        StartAt(0);
        var before = Buffs();
        // Spinning by key spends the one key.
        Has(Play.Do("click buffButton0", "wait 2.1", "show"), "keyTxt = X   0");
        Granted(before);
        Play.Do("wait 9.5");
        Assert.Equal(5, GM.EnemyList.Count);
        Kill();
        GM.keyCount = 0; // a key the wave may have dropped
        // No key, no video off Android: the video button stays hidden; its tap would spin at once.
        Assert.Equal("no active button: buffButton2", Play.Do("wait 4", "click buffButton2"));
        before = Buffs();
        // The hidden video button is tapped through its onClick. That spin must not take a key.
        Play.Field<GameObject[]>(GM, "buffButton")[2].GetComponent<Button>().onClick.Invoke();
        Play.Do("wait 2.1");
        Granted(before);
        Assert.Equal(0, GM.keyCount);
        Play.Do("wait 2");
        // The next wave has one enemy more, 6 in all.
        Assert.Equal(6, GM.EnemyList.Count);
    }

    [Fact]
    public void FightStartCutSceneRiseWaveObstaclesReadyTutorial()
    {
        StartAt(6, tuto: 0);
        Assert.Equal(-5f, P.transform.position.y, 2);
        Play.Do("click buffButton1", "wait 1");
        // One second in, the camera rig is turned round to 180°.
        Assert.Equal(180f, GameObject.Find("cameraRotObj").transform.eulerAngles.y, 1);
        Play.Do("wait 3.6");
        Assert.True(GM.StartEndPortalEffect.activeSelf);
        Assert.Equal(1f, P.transform.position.y, 2);
        Assert.Equal(6, GM.EnemyList.Count);
        foreach (var e in GM.EnemyList)
            Assert.Equal(7 * float.Parse(DataManager.instance.MonsterCSV.First(r => r["Name"] + "(Clone)" == e.name)["MaxHP"] + ""), e.GetComponent<AI>().MaxHP);
        var bow = Assert.Single(GM.crossbowList).transform;
        Assert.Equal((0f, -2f, 0f), (Assert.Single(GM.sawList).transform.position.y, bow.position.y, bow.eulerAngles.y % 90f));
        Assert.Equal(0f, Time.timeScale);
        Has(Play.Do("wait 3.5", "show"), "tutorialPanel (interactable)");
        float t = Time.time;
        Play.Do("wait 2");
        // Time.time standing still for 2 s shows the tutorial pause, and TutoCount is saved as 1.
        Assert.Equal((t, 1), (Time.time, ES3.Load<int>("TutoCount")));
        Play.Do("click tutorialPanel", "wait 0.3");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ClearedWavesOpenSubStagesThenTheBoss()
    {
        StartAt(0);
        Fight(Archers);
        for (int n = 0; n < 3; n++)
        {
            Assert.Equal(5 + n, GM.EnemyList.Count);
            Kill();
            Play.Do("wait 1.5");
            // The boss warning shows only after the third wave.
            Assert.Equal(n == 2, Play.Field<GameObject>(GM, "BossWarning").activeSelf);
            Has(Play.Do("wait 4", "show"), "StagenumTxt = 1-" + (n + 2), "buffButton1 (interactable)");
            // Stage 0 pays 10 per kill on top of the opening 10: 5, 11, then 18 kills give 60,
            // 120, 190.
            Assert.Equal(10 + 10 * (5 * (n + 1) + n * (n + 1) / 2), Money);
            if (n < 2) Play.Do("click buffButton1", "wait 4.5");
        }
        Assert.True(GM.IsBoss && Play.Field<GameObject>(GM, "BossImage").activeSelf);
        Play.Do("click buffButton1", "wait 4.5");
        Assert.StartsWith("BossArcher", Object.FindObjectOfType<BossMove>().name);
        Assert.Equal(-10f, P.transform.position.z, 2);
        Assert.Equal(1f, Play.Field<Image>(GM, "StageLine").fillAmount, 3);
    }

    [Fact]
    public void BossWinSavesStagePaysBoxesAndTripleMoney()
    {
        StartAt(3);
        KillBoss("SpearWhirlChase SpearSmallChase SpearSmall SpearWhirl MageNormal");
        // Time slows after the boss falls, and the next StageIndex is saved.
        Assert.Equal((0.1f, 4), (Time.timeScale, ES3.Load<int>("StageIndex")));
        int run = 13 * 18 + 300; // 18 kills at StageIndex + 10, then the boss's StageIndex × 100
        int money = Money, all;
        // Each kill was paid as it fell; the boss adds only its bonus.
        Assert.Equal(10 + run, money);
        var box = Play.Field<int[]>(GM, "boxMoney");
        Play.Do("wait 2.5");
        // Shares are percents of run (534) with integer division, in shuffled order, so 180% is
        // 961.
        Assert.Equal(new[] { 180, 36, 21, 18, 15, 12, 9, 6, 3 }.Select(s => s * run / 100).OrderBy(x => x), box.OrderBy(x => x));
        // Only three boxes open, and the fourth click pays nothing.
        Play.Do("click boxButton0", "click boxButton4", "click boxButton8", "click boxButton2", "wait 0.5");
        Assert.Equal(money + box[0] + box[4] + box[8], Money);
        // The video opens every box, the unpicked ones too.
        Play.Do("click boxOpenAdBtn", "wait 0.5");
        Assert.Equal(all = money + box.Sum(), Money);
        Has(Play.Do("wait 5", "show"), "moneyTxt = " + run + "\n", "moenyMoreTxt = " + run * 3);
        Assert.All(Play.Field<Image[]>(GM, "Stars"), s => Assert.Equal(1f, s.color.a));
        Play.Do("click WinNextADBtn", "wait 1.5");
        // The video "next" pays run twice more, three times run in all.
        InLobby(all + 2 * run);
    }

    [Fact]
    public void NoVideoPaysOnlyThreeBoxes()
    {
        StartAt(0);
        KillBoss(Archers);
        int money = Money;
        var box = Play.Field<int[]>(GM, "boxMoney");
        Play.Do("wait 2.5", "click boxButton1", "click boxButton2", "click boxButton3", "wait 0.5", "click boxOpenBtn");
        // Stage 0 gives 18 kills at 10, and the boss bonus is 0 × 100.
        Has(Play.Do("wait 3", "show"), "moneyTxt = 180\n");
        Play.Do("click WinNextBtn", "wait 1.5");
        InLobby(money + box[1] + box[2] + box[3]);
    }

    [Fact]
    public void DefeatDeclineOrReviveThenLosePanelAndMoney()
    {
        StartAt(0);
        Fight(Archers);
        GM.EnemyList[0].GetComponent<AI>().EnemyGetDamage(1e6f);
        Hurt();
        Play.Do("wait 0.3", "click reviveNoBtn", "wait 2", "click loseNextBtn", "wait 1");
        // One kill at 10 on the opening 10. Declining the revive adds nothing.
        InLobby(20);

        StartAt(1);
        Fight("MageNormal MageFast MageRemain");
        Kill();
        Play.Do("wait 5.5", "click buffButton1", "wait 4.5");
        Hurt();
        Assert.Equal(0f, Time.timeScale);
        Play.Do("wait 0.3", "click reviveOKBtn", "wait 0.5");
        // Revive restores full HP and normal time. The next death goes straight to the lose panel.
        Assert.Equal((1f, P.MaxHP), (Time.timeScale, P.CurHP));
        Hurt();
        // Stage 1 pays 11 per kill, so 5 kills give 55, tripled 165. The video button adds the
        // other 110.
        Has(Play.Do("wait 2", "show"), "loseStageTxt = 关卡 2", "loseTxt = 55", "loseTripleTxt = 165");
        Assert.Equal(65, Money);
        Play.Do("click loseNextADBtn", "wait 1");
        InLobby(65 + 110);
    }
}
