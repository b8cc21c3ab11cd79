// The 19 enemy prefabs of GameManager.Enemys, in the order of its `monster` enum (= MonsterCSV rows).
// Attack and warning children are inactive; the owners switch them on.
using UnityEngine;
using static GameScene;

public static class EnemyPrefabs
{
    public static GameObject[] Build()
    {
        var remain = B.Prefab("ExplosionRemain");
        B.Sphere(remain, 3f, true);
        remain.AddComponent<ExplosionRemain>();
        return new[]
        {
            Archer("ArcherBulletFast", ArcherMove.FireState.Normal, 1),
            Archer("ArcherFastThreeShot", ArcherMove.FireState.FastThreeShot, 0),
            Archer("ArcherFive", ArcherMove.FireState.FiveBullet, 0),
            Archer("ArcherHoming", ArcherMove.FireState.Normal, 3),
            Archer("ArcherNormal", ArcherMove.FireState.Normal, 0),
            Archer("ArcherThreeSmall", ArcherMove.FireState.ThreeBullet, 0, 0.8f),
            Mage("MageCross", MageMove.AttackState.Cross, 4),
            Mage("MageFan", MageMove.AttackState.Fan, 4),
            Mage("MageFast", MageMove.AttackState.Fast, 3),
            Mage("MageNormal", MageMove.AttackState.Normal, 0),
            Mage("MageRemain", MageMove.AttackState.Remain, 0, remain),
            Mage("MageStraight", MageMove.AttackState.Straight, 3),
            Knight("KnightFan", KnightMove.AttackState.Fan),
            Knight("KnightStraight", KnightMove.AttackState.Straight),
            Knight("KnightStraightCross", KnightMove.AttackState.StraightCross),
            Spear("SpearSmall", SpearMove.AttackState.Normal, false, 0.8f),
            Spear("SpearSmallChase", SpearMove.AttackState.Normal, true, 0.8f),
            Spear("SpearWhirl", SpearMove.AttackState.Whirlwind, false),
            Spear("SpearWhirlChase", SpearMove.AttackState.Whirlwind, true),
        };
    }

    // Root: tag AI, the AI script, a dynamic body without gravity and a solid collider; the Animator sits on a
    // "Model" child (HPScript reads its scale). HP, timers and damage come from MonsterCSV at spawn. Friction sets
    // the knockback slides (about v / (60 * Friction)): 0.1 carries the archer's and spear's death push (4/Friction)
    // and the spear's lunge (80, its Range) about 7 and 13 units; the mage and knight push 40/Friction, so 0.3.
    static T Enemy<T>(string name, float range, float speed, float scale) where T : AI
    {
        var g = B.Prefab(name);
        g.tag = "AI";
        Mover(g);
        B.Sphere(g, 1f, false);
        var model = B.Obj("Model", g);
        model.transform.localScale = Vector3.one * scale;
        model.AddComponent<Animator>();
        model.AddComponent<SkinnedMeshRenderer>();
        var ai = g.AddComponent<T>();
        ai.Friction = 0.1f;
        ai.Range = range;
        ai.MaxSpeed = speed;
        ai.Indurance = 0.1f;
        ai.Damage = 10f;
        ai.MaxHP = 100f;
        ai.AttackCoolTime = 2f;
        ai.AttackBetweenTimer = 1f;
        ai.TrailEffect = B.Obj("TrailEffect", g, false);
        ai.AttackEffect = Fx("AttackEffect", g, 1f);
        ai.AttackEffect.transform.localPosition = new Vector3(0f, 0f, 2f);
        return ai;
    }

    static GameObject Archer(string name, ArcherMove.FireState level, int bullet, float scale = 1f)
    {
        var a = Enemy<ArcherMove>(name, 20f, 8f, scale);
        a.Level = level;
        a.BulletIndex = bullet;
        var ani = a.GetComponentInChildren<Animator>();
        ani.gameObject.AddComponent<PowerAttack>();
        ani.AddEvent("animation", 2, "ArcherPowerAttack");
        return a.gameObject;
    }

    // RangeEffect circle plus n more; Cross reads their offsets around RangeEffect in Awake (6 units, 90° apart),
    // the other levels place them at each attack.
    static GameObject Mage(string name, MageMove.AttackState level, int n, GameObject remain = null)
    {
        var m = Enemy<MageMove>(name, 18f, 8f, 1f);
        m.Friction = 0.3f;
        m.Level = level;
        m.RangeEffect = Circle("RangeEffect", m, Vector3.zero, remain);
        m.RangePrefabs = Many(n, i => Circle("RangePrefabs" + i, m, Quaternion.Euler(0f, 90f * i, 0f) * Vector3.forward * 6f, null));
        return m.gameObject;
    }

    static GameObject Circle(string name, AI owner, Vector3 local, GameObject remain)
    {
        var g = Warning<EnemyCircleAttack>(name, owner.gameObject, local, 0f);
        B.Sphere(g, 3f, true);
        var c = g.GetComponent<EnemyCircleAttack>();
        B.Set(c, "AttackEffect", Fx("AttackEffect", g, 1f));
        B.Set(c, "_ai", owner);
        B.Set(c, "RemainEffect", remain);
        return g;
    }

    // A warning marker: sprite + growing "ReadyEffect" sprite child, inactive.
    static GameObject Warning<T>(string name, GameObject parent, Vector3 local, float yaw) where T : MonoBehaviour
    {
        var g = B.Obj(name, parent, local, false);
        g.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
        B.Sprite(g);
        var ready = B.Obj("ReadyEffect", g);
        B.Sprite(ready);
        B.Set(g.AddComponent<T>(), "ReadyEffect", ready);
        return g;
    }

    // Fan: an EnemySwordAttack child (hits within ±45° of the knight's yaw). Straight / StraightCross: warning
    // lines per arm and StraightAttack segments under one parent per arm (AttackPrefabs[ring * arms + arm]).
    static GameObject Knight(string name, KnightMove.AttackState level)
    {
        bool fan = level == KnightMove.AttackState.Fan;
        var k = Enemy<KnightMove>(name, fan ? 6f : 9f, 10f, 1f);
        k.Friction = 0.3f;
        var g = k.gameObject;
        k.Level = level;
        if (fan)
        {
            k.RangeEffect = Warning<EnemySwordAttack>("RangeEffect", g, Vector3.zero, 0f);
            B.Sphere(k.RangeEffect, 7f, true);
            k.AttackPrefabsParent = k.AttackPrefabs = k.RangePrefabs = new GameObject[0];
            return g;
        }
        int arms = level == KnightMove.AttackState.Straight ? 1 : 4, rings = arms == 1 ? 5 : 3;
        k.RangeEffect = Warning<EnemyStraightAttack>("RangeEffect", g, Vector3.zero, 0f);
        k.RangePrefabs = Many(arms - 1, j => Warning<EnemyStraightAttack>("RangePrefabs" + j, g, Vector3.zero, 90f * (j + 1)));
        k.AttackPrefabsParent = Many(arms, j =>
        {
            var p = B.Obj("AttackPrefabsParent" + j, g);
            p.transform.localRotation = Quaternion.Euler(0f, 90f * j, 0f);
            return p;
        });
        k.AttackPrefabs = Many(arms * rings, n =>
        {
            var s = B.Obj("AttackPrefabs" + n, k.AttackPrefabsParent[n % arms], new Vector3(0f, 0f, 2.5f * (n / arms + 1)), false);
            B.Box(s, new Vector3(2f, 2f, 2.5f), true);
            s.AddComponent<StraightAttack>();
            return s;
        });
        return g;
    }

    // The lunge hits through the root's OnCollisionEnter; Whirlwind adds a spinning WhirldWind trigger child.
    static GameObject Spear(string name, SpearMove.AttackState level, bool chase, float scale = 1f)
    {
        var s = Enemy<SpearMove>(name, 12f, 8f, scale);
        var g = s.gameObject;
        s.Level = level;
        s.IsChase = chase;
        s.RangeEffect = Warning<EnemyStraightAttack>("RangeEffect", g, Vector3.zero, 0f);
        s.AttackPrefabs = new GameObject[0];
        if (level == SpearMove.AttackState.Whirlwind)
        {
            var w = B.Obj("WhirldWind", g, false);
            B.Sphere(w, 3f, true);
            w.AddComponent<WhirldWind>();
            s.AttackPrefabs = new[] { w };
        }
        return g;
    }
}
