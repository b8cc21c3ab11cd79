using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemy endurance and attack damage as spawning and firing set them.</summary>
public class SpawnStatsTests
{
    static string StartAtStage(int stage) => Play.StartGame(("StageIndex", stage), ("TutoCount", 3));

    [Fact]
    public void EnemiesOfANewSaveHaveAFiniteEndurance()
    {
        StartAtStage(0);
        // buffButton1 starts the fight, and 6 s lets the first wave spawn.
        Play.Do("click buffButton1", "wait 6");
        var enemies = GameManager.instance.EnemyList.Select(e => e.GetComponent<AI>()).ToList();
        Assert.NotEmpty(enemies);
        // Every level is zero on a new save, yet endurance must still come out finite and above
        // zero.
        Assert.All(enemies, ai => Assert.True(float.IsFinite(ai.Indurance) && ai.Indurance > 0));
    }

    [Fact]
    public void StraightKnightsStrikeWithTheirStageScaledDamage()
    {
        StartAtStage(2);
        Play.Do("click buffButton1", "wait 6");
        var knights = GameManager.instance.EnemyList.Select(e => e.GetComponent<KnightMove>())
            .Where(k => k != null && k.Level != KnightMove.AttackState.Fan).ToList();
        Assert.NotEmpty(knights);
        // Polls up to 40 × 0.5 s = 20 s for one knight to fire.
        for (int i = 0; i < 40 && !knights.Any(k => k.AttackPrefabs[0].activeSelf); i++) Play.Do("wait 0.5");
        var knight = knights.First(k => k.AttackPrefabs[0].activeSelf);
        Assert.Equal(knight.Damage, knight.AttackPrefabs[0].GetComponent<StraightAttack>().Damage);
    }

    [Fact]
    public void APooledBulletHitsWithItsLatestShootersDamage()
    {
        StartAtStage(0);
        var bullet = GameManager.instance.BulletMake(0);
        var effect = bullet.GetComponent<Bullet0>().AttackEffect.GetComponent<Bullet0Effect>();
        foreach (var damage in new[] { 5f, 9f })
        {
            bullet.SetActive(false);
            bullet.GetComponent<BulletStatus>().Damage = damage;
            bullet.SetActive(true);
            Play.Do("wait 0.1");
            Assert.Equal(damage, effect.Damage);
        }
    }

    [Theory]
    [InlineData(0)]
    [InlineData(3)]
    public void ABulletThatHitsTheHeroLeavesTheBulletList(int kind)
    {
        StartAtStage(0);
        Play.Do("click buffButton1", "wait 8");
        var bullet = GameManager.instance.BulletMake(kind);
        // Placed 3 units right of the hero and sent left, it reaches him within the 0.5 s wait.
        bullet.transform.position = PlayerMove.instance.transform.position + Vector3.right * 3f;
        bullet.GetComponent<BulletStatus>().Dir = Vector3.left;
        bullet.SetActive(true);
        Play.Do("wait 0.5");
        Assert.False(bullet.activeSelf);
        Assert.DoesNotContain(bullet, GameManager.instance.BulletList);
    }
}
