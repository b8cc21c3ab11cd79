/*
 * Checks enemy and obstacle behaviour in the Game scene by starting runs with fixed random seeds
 * and stepping time through the Play helper. Begin looks for a run in which an enemy of the wanted
 * family appears and can switch the other enemies off; Kill then steers the hero into it with the
 * on-screen joystick. The tests watch enemy state flags such as IsAttackReady and IsGetHit, the
 * hero's HP and world positions at fixed time steps, so their thresholds depend on the game's
 * speeds and delays.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies of each family and the obstacles fight the hero in the Game scene.</summary>
public class EnemyTests
{
    static GameManager GM => GameManager.instance;
    static PlayerMove Hero => PlayerMove.instance;

    // Starts the stage with a sturdy hero and returns the first enemy whose name starts with `kind` (trying a
    // few seeds), the others switched off so every hit on the hero is its own.
    static AI Begin(int stage, string kind = "", bool alone = true)
    {
        // Tries seeds 1 to 19; if no enemy's name starts with kind in any of them, null is
        // returned and the caller fails on first use. An empty kind matches any enemy.
        for (int seed = 1; seed < 20; seed++)
        {
            Play.StartGame(("StageIndex", stage), ("TutoCount", 3), ("HPLevel", 40));
            // The seed is set after the start and before the stage is entered, so the seed decides
            // which enemies appear.
            Random.InitState(seed);
            Play.Do("click buffButton1", "wait 8");
            // Assumes every entry in EnemyList has an AI component.
            var ai = GM.EnemyList.Select(e => e.GetComponent<AI>()).FirstOrDefault(a => a.name.StartsWith(kind));
            if (ai == null) continue;
            if (alone) foreach (var e in GM.EnemyList) if (e != ai.gameObject) e.SetActive(false);
            return ai;
        }
        return null;
    }

    // Walks the hero at the enemy with the joystick until his sword kills it.
    static void Kill(AI ai)
    {
        // A thousand damage per swing is meant to make any contact lethal.
        Hero.Damage = 1000f;
        // The joystick is anchored at screen (540, 900), and each drag below sets a direction
        // relative to that point.
        Play.Do("touch 540 900", "wait 0.02");
        var last = Vector3.zero;
        for (int i = 0; i < 200 && ai.CurHP > 0; i++)
        {
            // Stuck on an obstacle: side-step.
            var d = (ai.transform.position - Hero.transform.position).normalized;
            // If the hero moved less than 0.2 since the last step, he is taken to be blocked, and
            // the direction is turned 90 degrees about y.
            if (Vector3.Distance(last, Hero.transform.position) < 0.2f) d = Quaternion.Euler(0f, 90f, 0f) * d;
            last = Hero.transform.position;
            // World x maps to screen x and world z to screen y, 100 pixels out: d = (0.6, 0, 0.8)
            // drags to (600, 980).
            Play.Do($"drag {540 + d.x * 100} {900 + d.z * 100}", "wait 0.1");
        }
        Play.Do("release", "wait 0.02");
    }

    [Theory]
    [InlineData(0, "Archer")]
    [InlineData(1, "Mage")]
    [InlineData(2, "Knight")]
    [InlineData(3, "Spear")]
    public void EachFamilyChargesHurtsTheHeroAndFallsToTheSword(int stage, string family)
    {
        var ai = Begin(stage, family);
        float hp = Hero.CurHP, before = Vector3.Distance(ai.transform.position, Hero.transform.position);
        bool charged = false, faced = false;
        // Polls in 0.1-second steps for up to 30 seconds, stopping on the first damage to the
        // hero.
        for (int i = 0; i < 300 && Hero.CurHP == hp; i++)
        {
            var toHero = Hero.transform.position - ai.transform.position;
            // Height is removed, so facing is judged on the ground plane only.
            toHero.y = 0f;
            // Facing counts only while the enemy is charging and pointing within 5 degrees of the
            // hero.
            faced |= ai.IsAttackReady && Vector3.Angle(ai.transform.forward, toHero) < 5f;
            charged |= ai.IsAttackReady && ai.CooltimeImage.fillAmount > 0.5f;
            Play.Do("wait 0.1");
        }
        Assert.True(charged && faced);
        Assert.True(Hero.CurHP < hp);
        // The enemy must have ended nearer than its starting distance or within its range, so
        // either it closed in or it was already close enough to attack.
        Assert.True(Vector3.Distance(ai.transform.position, Hero.transform.position) < System.Math.Max(before, ai.Range));
        Kill(ai);
        Assert.True(ai.CurHP <= 0);
        Play.Do("wait 1.1");
        // 1.1 seconds after death, the enemy's object has been switched off.
        Assert.False(ai.gameObject.activeSelf);
    }

    // A pool hands a dead enemy out again: it comes back hittable and not mid-charge.
    [Theory]
    [InlineData(0, "Archer")]
    [InlineData(1, "Mage")]
    [InlineData(2, "Knight")]
    [InlineData(3, "Spear")]
    public void AnEnemyKilledMidChargeComesBackWholeWhenEnabledAgain(int stage, string family)
    {
        var ai = Begin(stage, family);
        // The enemy is first brought into its charge, so the kill happens mid-charge.
        for (int i = 0; i < 300 && !ai.IsAttackReady; i++) Play.Do("wait 0.1");
        Assert.True(ai.IsAttackReady);
        ai.EnemyGetDamage(ai.MaxHP);
        Play.Do("wait 1.1");
        Assert.False(ai.gameObject.activeSelf);
        ai.gameObject.SetActive(true);
        Assert.True(ai.GetComponent<Collider>().enabled);
        // When re-enabled, the enemy's collider must be active again and its charge flag cleared.
        Assert.False(ai.IsAttackReady);
    }

    [Fact]
    public void ASpearSettlesAfterALungeThatHitTheHero()
    {
        var ai = Begin(3, "SpearSmall");
        float hp = Hero.CurHP;
        // Polls every 0.05 seconds for up to 30 seconds until the lunge lands.
        for (int i = 0; i < 600 && Hero.CurHP == hp; i++) Play.Do("wait 0.05");
        Assert.True(Hero.CurHP < hp);
        Play.Do("wait 0.9");
        // 0.9 seconds after the hit, the rigidbody must be kinematic, so the spear no longer
        // slides from the lunge.
        Assert.True(ai._rb.isKinematic);
    }

    [Fact]
    public void KillsPayMoneyDropKeysRingTheDeathEffectsAndWinTheStage()
    {
        // Every enemy stays active so the whole stage can be cleared.
        Begin(0, alone: false);
        // A chance of 100 makes every kill drop a key, which the key count check at the end relies
        // on.
        GM.KeyChance = 100f;
        int money = DataManager.instance.Money, keys = GM.keyCount;
        var enemies = GM.EnemyList.Select(e => e.GetComponent<AI>()).ToList();
        for (int k = 0; k < enemies.Count; k++)
        {
            Kill(enemies[k]);
            Assert.Equal(enemies.Count - k - 1, GM.EnemyCount);
            // Three death effects are used in turn: the fourth kill (k = 3) uses effect 0 again.
            Assert.True(GM.EnemyDeadEffect[k % 3].activeSelf);
            Assert.False(enemies[k].HPBar.activeSelf);
        }
        Assert.Equal(money + 10 * enemies.Count, DataManager.instance.Money);
        Assert.Equal(keys + enemies.Count, GM.keyCount);
        // After the last kill and four seconds, the stage number shown should read 1-2.
        Assert.Contains("StagenumTxt = 1-2", Play.Do("wait 4", "show"));
    }

    [Fact]
    public void HitsBuildEnduranceUntilAStaggerKnocksBackAndDeadEnemiesIgnoreHits()
    {
        var ai = Begin(2, "Knight");
        for (int i = 0; i < 100 && !ai.IsAttackReady; i++) Play.Do("wait 0.1");
        // Each hit is 40% of the endurance value: two hits (80%) should not stagger, while a third
        // (120%) should.
        float hit = ai.Indurance * 0.4f;
        ai.EnemyGetDamage(hit);
        ai.EnemyGetDamage(hit);
        Play.Do("wait 0.05");
        Assert.True(ai.IsAttackReady && !ai.IsGetHit);
        // Assumes two such hits are below MaxHP, so the enemy is still alive.
        Assert.Equal(ai.MaxHP - 2 * hit, ai.CurHP);
        Assert.Equal(ai.CurHP / ai.MaxHP, ai.HPBar.GetComponent<HPScript>().HPFill.fillAmount, 3);
        // Hit effect index 1 must have been placed at the enemy when it was hit.
        Assert.Equal(ai.transform.position, GM.EnemyHitEffect[1].transform.position);
        var from = ai.transform.position;
        ai.EnemyGetDamage(hit);
        Assert.True(ai.IsGetHit && !ai.IsAttackReady && !ai.RangeEffect.activeSelf);
        // A stagger resets the built-up endurance to zero.
        Assert.Equal(0f, ai.IsEndure);
        Play.Do("wait 0.25");
        // A quarter of a second into the knockback, the enemy must be more than 1.5 units farther
        // from the hero than when it was hit.
        Assert.True(Vector3.Distance(ai.transform.position, Hero.transform.position) > Vector3.Distance(from, Hero.transform.position) + 1.5f);
        Play.Do("wait 0.1");
        Assert.False(ai.IsGetHit);
        int count = GM.EnemyCount;
        ai.EnemyGetDamage(ai.MaxHP);
        // The second lethal hit lands on an already dead enemy, and the count must drop only once.
        ai.EnemyGetDamage(ai.MaxHP);
        Assert.Equal(count - 1, GM.EnemyCount);
    }

    [Fact]
    public void SawSlidesBouncesOffWallsAndCutsTheHeroAsThePathFinderWalksAtHim()
    {
        // With an empty kind the first enemy is accepted; stage 4 is used for its saw and its
        // PathFinder.
        Begin(4);
        var saw = GM.sawList[0].transform;
        var chaser = GameObject.Find("PathFinder").transform;
        float far = Vector3.Distance(chaser.position, Hero.transform.position);
        Vector3 p = saw.position, dir = Vector3.zero;
        Play.Do("wait 0.5");
        // The saw covers 2 units in 0.5 seconds, a speed of 4 units per second, checked to one
        // decimal.
        Assert.Equal(2f, Vector3.Distance(p, saw.position), 1);
        // The scene's PathFinder walks at the hero at one unit a second.
        Assert.Equal(0.5f, far - Vector3.Distance(chaser.position, Hero.transform.position), 1);
        bool bounced = false;
        // Compares the saw's movement over successive 0.1-second steps; a bounce shows as a dot
        // product of the two directions below 0.9, a turn of about 26 degrees or more.
        for (int i = 0; i < 600 && !bounced; i++)
        {
            p = saw.position;
            Play.Do("wait 0.1");
            var d = saw.position - p;
            bounced = dir != Vector3.zero && Vector3.Dot(d.normalized, dir.normalized) < 0.9f;
            dir = d;
        }
        // The saw must turn while still inside the arena bounds checked here: |x| < 40 and |z| <
        // 55.
        Assert.True(bounced && System.Math.Abs(p.x) < 40f && System.Math.Abs(p.z) < 55f);
        Play.Do("wait 0.2");
        float hp = Hero.CurHP;
        // The hero is placed 3 units ahead of the saw along its current travel and 1 unit up, so
        // the saw runs into him.
        Hero.transform.position = saw.position + (saw.position - p).normalized * 3f + Vector3.up;
        Play.Do("wait 0.5");
        // Damage must come in whole multiples of 25, so one or more saw hits and nothing else.
        Assert.True(hp > Hero.CurHP && (hp - Hero.CurHP) % 25f == 0f);
    }

    [Fact]
    public void CrossBowShootsToTheWallAndBackAndHitsTheHeroInItsLine()
    {
        Begin(6);
        var bow = GM.crossbowList[0].GetComponent<CrossBow>();
        var arrow = bow.arrow.GetComponent<CrossBowArrow>();
        // The hero is put on the point that mirrors the bow through the origin in x and z.
        Hero.transform.position = new Vector3(-bow.transform.position.x, 1f, -bow.transform.position.z);
        // Waits up to 2.5 seconds for a shot; while it flies, the arrow has no parent.
        for (int i = 0; i < 50 && !arrow.IsFly; i++) Play.Do("wait 0.05");
        Assert.Null(arrow.transform.parent);
        for (int i = 0; i < 50 && arrow.IsFly; i++) Play.Do("wait 0.05");
        // When the flight is over, the arrow is parented to the bow again and its hit effect is
        // showing.
        Assert.Equal(bow.transform, arrow.transform.parent);
        Assert.True(arrow.hitEffect.activeSelf);
        float hp = Hero.CurHP;
        // A spot six units straight ahead of the bow and three units up, in the arrow's line.
        var spot = bow.transform.position + bow.transform.forward * 6f + Vector3.up * 3f;
        Hero.transform.position = spot;
        Play.Do("wait 2.5");
        // Exactly one hit of 70 is expected within 2.5 seconds.
        Assert.Equal(hp - 70f, Hero.CurHP);
        // The hit shows where the arrow struck the hero, not at its first wall.
        Assert.True(Vector3.Distance(spot, arrow.hitEffect.transform.position) < 3f);
        // Resting in the bow, the arrow is harmless.
        for (int i = 0; i < 50 && arrow.IsFly; i++) Play.Do("wait 0.05");
        // Stopping the bow's coroutines means it should not fire again, so the arrow stays at
        // rest.
        bow.StopAllCoroutines();
        hp = Hero.CurHP;
        Hero.transform.position = arrow.transform.position;
        Play.Do("wait 0.5");
        // With the hero placed right on the resting arrow, HP must not change.
        Assert.Equal(hp, Hero.CurHP);
    }
}
