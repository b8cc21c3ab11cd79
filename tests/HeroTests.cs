using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HeroTests
{
    static PlayerMove Hero => PlayerMove.instance;
    static GameManager GM => GameManager.instance;
    // What the buff wheel grants (GetBuff is private).
    static void Buff(int n) => typeof(GameManager).GetMethod("GetBuff", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GM, new object[] { n });

    // The first fight of a run: start button, ready/go intro, tutorial closed.
    static void Fight(string dir = null)
    {
        Play.Start("Game", dir);
        Play.Do("click buffButton1", "wait 8", "click tutorialPanel", "wait 0.5");
    }

    static bool WaitFor(Func<bool> done, float seconds)
    {
        // Polls every 0.25 s and returns the final state, so a condition met on the last step
        // still counts.
        for (float t = 0f; t < seconds && !done(); t += 0.25f) Play.Do("wait 0.25");
        return done();
    }

    // Holds the stick toward the first enemy, re-aiming every 0.2 s, until done or time is up.
    static bool Chase(Func<bool> done, float seconds)
    {
        Play.Do("touch 540 500", "wait 0.05");
        // Stops early once no enemy is left to aim at.
        for (float t = 0f; t < seconds && !done() && GM.EnemyList.Count > 0; t += 0.2f)
        {
            var d = GM.EnemyList[0].transform.position - Hero.transform.position;
            d.y = 0f;
            // 150 px is the stick's full tilt: a 200 px drag leaves the knob at 150.
            d = d.normalized * 150f;
            Play.Do($"drag {540 + d.x} {500 + d.z}", "wait 0.2");
        }
        Play.Do("release");
        return done();
    }

    [Fact]
    public void StatsFollowTheLobbyLevelsAndTheFirstBuffsSurviveTheStart()
    {
        Play.StartGame(("AttackLevel", 2), ("HPLevel", 1), ("SPLevel", 5));
        Assert.Equal(30f, Hero.Damage);
        Assert.Equal(150f, Hero.MaxHP);
        // AttackLevel 2, HPLevel 1 and SPLevel 5 give damage 30, MaxHP 150 and a 2.6 s attack
        // time.
        Assert.Equal(2.6f, Hero.AttackTime, 3);
        // On the first sub-stage the wheel grants its buff before the hero is first enabled.
        Buff(2);
        Buff(3);
        Play.Do("click buffButton1", "wait 8", "click tutorialPanel", "wait 0.5");
        Assert.True(Hero.enabled);
        // Both stats are doubled (30 to 60, 150 to 300) and HP is full, so the wheel's grants were
        // not reset by the first enabling.
        Assert.Equal(60f, Hero.Damage);
        Assert.Equal(300f, Hero.MaxHP);
        Assert.Equal(300f, Hero.CurHP);
    }

    [Fact]
    public void JoystickRunsAndTurnsTheHeroAndTheCameraFollows()
    {
        Fight();
        var ui = UIManager.instance;
        var cam = Camera.main.transform;
        float camOffset = cam.position.x - Hero.transform.position.x;
        Play.Do("touch 300 400", "wait 0.05", "drag 500 400", "wait 0.3");
        // The stick base sits at the touch point, and the knob is clamped to 150 of the 200 px
        // drag.
        Assert.Equal(new Vector3(300f, 400f, 0f), ui.JoystickBack.transform.position);
        Assert.Equal(new Vector3(150f, 0f, 0f), ui.Joystick.transform.localPosition);
        Assert.Equal(DataManager.instance.PlayerDatas[0].MaxSpeed, Hero.GetComponent<Rigidbody>().velocity.x, 2);
        // Running toward +x faces the hero at 90°.
        Assert.Equal(90f, Hero.transform.eulerAngles.y, 1);
        Assert.True(Hero.transform.position.x > 1.5f);
        Assert.Equal(camOffset, cam.position.x - Hero.transform.position.x, 1);
        Play.Do("release", "wait 0.5");
        Assert.Equal(Vector3.zero, ui.Joystick.transform.localPosition);
        Assert.True(Hero.GetComponent<Rigidbody>().velocity.magnitude < 0.1f, Hero.GetComponent<Rigidbody>().velocity + " " + Hero.CurHP);
        // A push wave holding him overrides the stick.
        Hero.IsCatch = true;
        var at = Hero.transform.position;
        Play.Do("touch 300 400", "wait 0.05", "drag 300 600", "wait 0.3");
        Assert.Equal(at.z, Hero.transform.position.z, 2);
    }

    [Fact]
    public void SwordSwingsAtAnEnemyInReachOncePerStaminaTimeAndKillsIt()
    {
        Fight();
        var enemy = GM.EnemyList[0].GetComponent<AI>();
        Assert.False(Hero.Sword.activeSelf);
        Assert.True(Chase(() => enemy.CurHP < enemy.MaxHP, 5f));
        float firstHit = Time.time;
        Assert.Equal(1, GM.ComboInt);
        Assert.Equal(enemy.MaxHP - Hero.Damage, enemy.CurHP);
        Assert.True(Chase(() => !GM.EnemyList.Contains(enemy.gameObject), 6f));
        // The first hit was seen up to one 0.2 s step late.
        Assert.True(Time.time - firstHit >= Hero.AttackTime - 0.2f, "" + (Time.time - firstHit));
        Assert.True(enemy.CurHP <= 0f);
    }

    [Fact]
    public void ShieldsTakeTheFirstHitsThenHPDropsAndTheBarFollows()
    {
        Fight();
        Buff(1);
        // The shields soak every hit until they run out, so HP is still full then.
        Assert.True(WaitFor(() => GM.buffShieldInt == 0, 20f));
        Assert.Equal(Hero.MaxHP, Hero.CurHP);
        Assert.All(GM.buffShield, s => Assert.False(s.activeSelf));
        Assert.True(WaitFor(() => Hero.CurHP < Hero.MaxHP, 10f));
        Assert.Equal(Hero.CurHP / Hero.MaxHP, Hero.HPBarFill.fillAmount, 3);
    }

    [Fact]
    public void DeathOpensTheRevivePanelReviveRestoresHimAndASecondDeathLoses()
    {
        Fight();
        Buff(0);
        Buff(5);
        Hero.CurHP = 1f;
        Assert.True(WaitFor(() => Hero.isDead, 20f));
        Assert.True(Play.Field<GameObject>(GM, "revivePanel").activeSelf);
        // The revive panel pauses time.
        Assert.Equal(0f, Time.timeScale);
        Play.Do("click reviveOKBtn", "wait 0.25");
        Assert.False(Hero.isDead);
        Assert.True(Hero.enabled);
        Assert.Equal(Hero.MaxHP, Hero.CurHP);
        Assert.Equal(1f, Time.timeScale);

        Hero.CurHP = 1f;
        Assert.True(WaitFor(() => Hero.isDead, 20f));
        // The second death opens no revive panel.
        Assert.False(Play.Field<GameObject>(GM, "revivePanel").activeSelf);
        // Animation 3 is the death pose.
        Assert.Equal(3, Hero.GetComponentInChildren<Animator>().GetInteger("animation"));
        Assert.False(GM.buffSword[0].activeSelf);
        Assert.False(GM.dragonEffect[0].activeSelf);
        Assert.False(UIManager.instance.JoystickBack.activeSelf);
        Play.Do("wait 2");
        Assert.Equal(20f, Camera.main.fieldOfView, 1);
        Assert.Contains("loseNextBtn", Play.Do("show"));
    }

    [Fact]
    public void StageEndStopsTheHeroInHisVictoryPose()
    {
        Fight();
        Play.Do("touch 300 400", "wait 0.05", "drag 500 400", "wait 0.2");
        foreach (var e in GM.EnemyList.ToArray()) e.GetComponent<AI>().EnemyGetDamage(1000f);
        Play.Do("wait 1.5");
        var at = Hero.transform.position;
        Play.Do("wait 1");
        Assert.False(Hero.enabled);
        Assert.Equal(at, Hero.transform.position);
        // Animation 5 is the victory pose.
        Assert.Equal(5, Hero.GetComponentInChildren<Animator>().GetInteger("animation"));
        Assert.False(Hero.Sword.activeSelf);
    }

    [Fact]
    public void EveryBuffActsInTheFight()
    {
        Fight();
        Hero.AttackTime = 1000f; // no sword swings: only the buffs strike
        Hero.CurHP = 50f;
        for (int n = 0; n < 8; n++) Buff(n);
        // After all eight buffs, damage is 20, MaxHP and CurHP are 200 (from 50), there are 3
        // shields and the sword is scaled to 1.25.
        Assert.Equal(20f, Hero.Damage);
        Assert.Equal(200f, Hero.MaxHP);
        Assert.Equal(200f, Hero.CurHP);
        Assert.Equal(3, GM.buffShieldInt);
        Assert.Equal(1.25f, Hero.Sword.transform.localScale.x, 3);
        var blade = GM.buffSword[0].GetComponentInChildren<CTRWeapon>();
        var missiles = GM.dragonEffect[0].GetComponent<draonEffect>().missilePrefab;
        var spark = Play.Field<GameObject>(GM.electricEffect.GetComponent<ElectricBuff>(), "HitEffect");
        var bladeHit = Play.Field<GameObject>(blade, "HitEffect");
        bool bladeStruck = false;
        // The predicate always returns false, so the chase runs its full 4 s while recording
        // whether the blade's hit effect was seen detached.
        Chase(() => { bladeStruck |= bladeHit.activeSelf && bladeHit.transform.parent == null; return false; }, 4f);
        Assert.Equal(Hero.transform.position, GM.buffSword[0].transform.position);
        // A hit shows each weapon's hit effect detached at the enemy.
        Assert.True(bladeStruck);
        Assert.Contains(missiles, m => m.GetComponent<dragonMissile>().effect.transform.parent == null);
        Assert.Null(spark.transform.parent);
    }
}
