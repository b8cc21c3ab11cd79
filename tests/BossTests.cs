/*
 * Checks each boss's skills and death, along with boss stat scaling, through short fights in the
 * Game scene. Fight starts a run from saved values; Watch spawns a boss the same way the boss
 * sub-stage does and samples the scene every quarter second for warning-marker scripts.
 * HurtThenDies then requires that the skills hurt the hero and runs the kill sequence. The stat
 * test reads a boss spawned on stage 4 and follows its SP and HP bars over time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BossTests
{
    static GameManager GM => GameManager.instance;
    static PlayerMove Hero => PlayerMove.instance;

    // A run started from saved data (first Play.Start writes the defaults), start pressed, tutorial closed.
    static void Fight(int stage = 0, int hpLevel = 200)
    {
        // A high HPLevel of 200 lets the hero live through a whole boss rotation, which Check
        // relies on when it asserts he is not dead.
        Play.StartGame(("StageIndex", stage), ("HPLevel", hpLevel));
        Play.Do("click buffButton1", "wait 8", "click tutorialPanel", "wait 0.5");
    }

    // Spawns boss i as the boss sub-stage does, lets it fight the standing hero for the given time and
    // returns the warning markers (Ready scripts) seen on screen.
    static HashSet<string> Watch(int i, float seconds, out BossMove boss)
    {
        GM.BossSpawn(i);
        // Takes the first BossMove found, so it expects exactly one boss to be in the scene.
        boss = Object.FindObjectOfType<BossMove>();
        var seen = new HashSet<string>();
        // Samples every 0.25 seconds, so 27 seconds gives 108 samples; a marker that lives for
        // less than a sample can be missed.
        for (float t = 0; t < seconds; t += 0.25f)
        {
            Play.Do("wait 0.25");
            foreach (var m in Object.FindObjectsOfType<MonoBehaviour>())
                if (m.GetType().Name.EndsWith("Ready") || m is UltArrow) seen.Add(m.GetType().Name);
        }
        return seen;
    }

    // Hero hurt, then the boss killed through BossGetDamage: bar off, dark fade, slow motion, stage saved.
    static void HurtThenDies(BossMove boss, float heroHP)
    {
        Assert.True(Hero.CurHP < heroHP, "the skills never hurt the hero");
        Assert.False(Hero.isDead);
        // Damage equal to the boss's current HP is exactly lethal.
        boss.BossGetDamage(boss.CurHP);
        Assert.False(boss.enabled);
        Assert.False(GM.BossHPObj.activeSelf);
        // The kill puts the game into slow motion at a tenth of normal speed.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.DoesNotContain(boss.gameObject, GM.EnemyList);
        Play.Do("wait 3");
        Assert.Equal(Color.black.r, boss._material.material.color.r);
        Assert.Equal(0f, boss._material.material.color.a);
        // Killing the boss on stage 0 saves StageIndex 1 for the next run.
        Assert.Equal(1, ES3.Load<int>("StageIndex"));
        Assert.Equal(4, boss._ani.GetInteger("animation"));
    }

    static void Check(int index, float seconds, params string[] warnings)
    {
        Fight();
        // HP is read before the boss spawns, so any drop during Watch comes from the boss.
        float hp = Hero.CurHP;
        var seen = Watch(index, seconds, out var boss);
        foreach (var w in warnings) Assert.Contains(w, seen);
        HurtThenDies(boss, hp);
    }

    [Fact]
    public void ArcherSpreadsRainsCirclesAndFiresTheUltimate() =>
        Check(0, 27, "SpreadReady", "RandomArrowReady", "AroundArrowReady", "UltArrow");

    [Fact]
    public void MageDropsMeteorsQuakesSpinsBladesAndBursts() =>
        Check(1, 23, "MeteorReady", "MeteorSmallReady", "QuakeReady", "RotateReady", "BurstReady");

    [Fact]
    public void KnightSlashesDashesPushesAndOpensTheBlackHole() =>
        Check(2, 32, "SlashAroundReady", "DashReady", "PushReady", "HoleReady");

    [Fact]
    public void SpearSlashesDownSmashesAndWhirls() =>
        Check(3, 27, "SlashDownReady", "SlashDownParticleReady", "SmashReady", "WhirlWindReady");

    [Fact]
    public void AQuakeMarkerFiresItsShockwavesAroundItselfEachTime()
    {
        Fight();
        GM.BossSpawn(1);
        Play.Do("wait 0.1");
        // Reads the first element of the mage's private QuakeReady array, 0.1 seconds after the
        // spawn.
        var marker = Play.Field<GameObject[]>(Object.FindObjectOfType<BossMage>(), "QuakeReady")[0];
        // Detaching the marker keeps the boss's movement from shifting it between the two
        // measurements.
        marker.transform.SetParent(null);
        // [^1] picks the last AttackEffect, whose distance from the marker shows how far the
        // shockwave reached.
        var last = Play.Field<GameObject[]>(marker.GetComponent<QuakeReady>(), "AttackEffect")[^1].transform;
        var reach = new float[2];
        for (int n = 0; n < 2; n++)
        {
            marker.SetActive(true);
            Play.Do("wait 3.5");
            reach[n] = Vector3.Distance(marker.transform.position, last.position);
        }
        // Both firings must reach the same distance to two decimals, so the effects start again
        // from the marker each time instead of carrying on from where the first ended.
        Assert.Equal(reach[0], reach[1], 2);
    }

    [Fact]
    public void BossStatsScaleWithTheStageAndSpFillsEachSecond()
    {
        Fight(stage: 4);
        // The modulo keeps the boss index in range whatever the number of boss prefabs.
        GM.BossSpawn(4 % GM.BossPrefab.Length);
        var boss = Object.FindObjectOfType<BossMove>();
        Assert.Equal(5000f, boss.MaxHP);
        Assert.Equal(75f, boss.Damage);
        // Expected value for stage 4: 2 − 5/15 ≈ 1.6667, compared to four decimals.
        Assert.Equal(2f - 5f / 15f, boss.AttackBetweenTimer, 4);
        Assert.True(GM.BossHPObj.activeSelf);
        Assert.Same(boss.gameObject, GM.BossHPObj.GetComponent<HPBossScript>().bossObj);
        Play.Do("wait 3.05");
        // 3.05 seconds after the spawn, SP should be exactly 3, one point per whole second.
        Assert.Equal(3f, boss.CurSP);
        Assert.Equal(3f / boss.MaxSP, GM.BossSPFillImage.fillAmount, 4);
        float hp = boss.CurHP;
        boss.BossGetDamage(1000f);
        // The 0.3-second wait gives the HP bar time to catch up before its fill is compared.
        Play.Do("wait 0.3");
        Assert.Equal(hp - 1000f, boss.CurHP);
        // With MaxHP 5000, a boss left with 4000 HP should show a fill of 0.8.
        Assert.Equal(boss.CurHP / 5000f, GM.BossHPFillImage.fillAmount, 3);
        Assert.True(boss.enabled);
    }
}
