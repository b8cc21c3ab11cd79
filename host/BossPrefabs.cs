// Host-side stand-in for the four boss prefab assets (Archer, Mage, Knight, Spear) and the skill templates
// they instantiate: blank placeholders carrying the components, colliders and references the scripts use.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class BossPrefabs
{
    public static GameObject[] Build() => [Archer(), Mage(), Knight(), Spear()];

    // Sets inspector fields by name/value pairs (what the inspector would have saved).
    static T Set<T>(T c, params object[] kv) where T : Component
    {
        for (int i = 0; i < kv.Length; i += 2) B.Set(c, (string)kv[i], kv[i + 1]);
        return c;
    }

    static T C<T>(GameObject go, params object[] kv) where T : Component => Set(go.AddComponent<T>(), kv);

    // Template (prefab asset): saved inactive so owners can write Damage/timers before its Awake.
    static GameObject Tpl(string name, bool active = false)
    {
        var go = B.Prefab(name);
        go.SetActive(active);
        return go;
    }

    static GameObject Kid(string name, GameObject parent) => B.Obj(name, parent, false);

    // Warning marker: SpriteRenderer plus a ReadyEffect child with a SpriteRenderer.
    static T Mark<T>(GameObject go, params object[] kv) where T : Component
    {
        B.Sprite(go);
        var ready = B.Obj("ReadyEffect", go);
        B.Sprite(ready);
        return C<T>(go, [.. kv, "ReadyEffect", ready]);
    }

    // Attack: sphere trigger (+ kinematic body when it must meet static walls), an effect child named fx
    // (switching itself off 1 s after the attack switches it on), then T.
    static T Atk<T>(GameObject go, float radius, bool body, string fx, params object[] kv) where T : Component
    {
        var col = B.Sphere(go, radius, true);
        if (body) B.Body(go, true);
        var list = new List<object>(kv);
        if (typeof(T).GetField("_col", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) list.AddRange(["_col", col]);
        if (fx != null) list.AddRange([fx, B.Fx("AttackEffect", go, 1f)]);
        return C<T>(go, [.. list]);
    }

    // Marker with its attack as the inactive child "AttackEffect"; returns the attack object.
    static GameObject MarkAtk<TR, TA>(GameObject marker, float radius, bool body, string fx, params object[] kv)
        where TR : Component where TA : Component
    {
        var attack = Kid("AttackEffect", marker);
        Atk<TA>(attack, radius, body, fx, kv);
        Mark<TR>(marker, "AttackEffect", attack);
        return attack;
    }

    // Boss root: tag Boss, dynamic body without gravity, solid collider, Animator and skinned renderer on the root.
    static T Boss<T>(string name, float[] cooltime, float[] readyTime) where T : BossMove
    {
        var go = B.Prefab(name);
        go.tag = "Boss";
        go.transform.position = new Vector3(0, 1, 10);
        B.Body(go, false);
        B.Box(go, new Vector3(3, 4, 3), false);
        return C<T>(go, "MaxSP", 20f, "MaxSpeed", 6f, "_ani", go.AddComponent<Animator>(),
            "_material", go.AddComponent<SkinnedMeshRenderer>(), "SkillCooltime", cooltime, "SkillReadyTime", readyTime);
    }

    static GameObject Archer()
    {
        var boss = Boss<BossArcher>("BossArcher", [3f, 5f, 8f, 20f], [1.5f, 1f, 2f, 2f]);
        var go = boss.gameObject;
        var spread = Tpl("SpreadArrowPrefab");
        Atk<SpreadArrow>(spread, 0.5f, true, "AttackEffect");
        var random = Tpl("RandomArrowPrefab");
        MarkAtk<RandomArrowReady, RandomArrowAttack>(random, 1f, false, "AttackEffect");
        var around = Tpl("AroundArrowPrefab");
        MarkAtk<AroundArrowReady, AroundArrowAttack>(around, 0.5f, true, "AttackEffect");
        var ult = Tpl("UltArrowPrefab");
        Atk<UltArrowAttack>(ult, 0.5f, true, "AttackEffect");
        Set(boss, "SpreadSkillReady", Mark<SpreadReady>(Kid("SpreadSkillReady", go)).gameObject,
            "UltArrowReady", Mark<UltArrow>(Kid("UltArrowReady", go)).gameObject,
            "SpreadArrowPrefab", spread, "RandomArrowPrefab", random, "AroundArrowPrefab", around, "UltArrowPrefab", ult,
            "SpreadParent", B.Obj("SpreadParent", go), "RandomArrowParent", B.Obj("RandomArrowParent", go),
            "AroundArrowParent", B.Obj("AroundArrowParent", go), "UltArrowParent", B.Obj("UltArrowParent", go));
        return go;
    }

    static GameObject Mage()
    {
        var boss = Boss<BossMage>("BossMage", [3f, 5f, 8f, 10f], [2f, 2.5f, 1.5f, 2f]);
        var go = boss.gameObject;
        var meteor = Kid("MeteorSkillReady", go);
        var big = MarkAtk<MeteorReady, MeteorBigAttack>(meteor, 8f, false, "AttackEffect", "_Parent", meteor.transform);
        var small = Tpl("MeteorSmallPrefab");
        MarkAtk<MeteorSmallReady, MeteorSmallAttack>(small, 0.5f, false, "AttackEffect", "_Parent", small.transform);
        // Quake arm: pieces along the marker's local Y (scaled 5 by the boss), fired one by one.
        var quake = Tpl("QuakePrefab");
        var pieces = new GameObject[6];
        for (int i = 0; i < pieces.Length; i++)
        {
            pieces[i] = B.Fx("AttackEffect" + i, quake, 1f);
            pieces[i].transform.localPosition = new Vector3(0, i + 1, 0);
            Atk<QuakeAttack>(pieces[i], 0.5f, false, null);
        }
        Mark<QuakeReady>(quake, "AttackEffect", pieces);
        var burst = Tpl("BurstAttackPrefab");
        Atk<BurstAttack>(burst, 1f, true, "AttackEffect");
        var rotate = Tpl("RotatePrefab");
        MarkAtk<RotateReady, RotateAttack>(rotate, 1f, false, "attackEffect");
        Set(boss, "MeteorSkillReady", meteor, "MeteorSkillBig", big, "MeteorSmallPrefab", small, "QuakePrefab", quake,
            "BurstReday", Mark<BurstReady>(Kid("BurstReday", go), "AttackPrefab", burst).gameObject, "RotatePrefab", rotate,
            "MeteorSmallParent", B.Obj("MeteorSmallParent", go), "QuakeParent", B.Obj("QuakeParent", go),
            "RotateParent", B.Obj("RotateParent", go));
        return go;
    }

    static GameObject Knight()
    {
        var boss = Boss<BossKnight>("BossKnight", [3f, 5f, 8f, 10f], [1.5f, 1.5f, 1.5f, 2f]);
        var go = boss.gameObject;
        // Slash and dash attacks are siblings of their markers: the markers switch off 0.1 s after firing.
        var slash = Kid("SlashAroundAttack", go);
        Atk<SlashAroundAttack>(slash, 12f, false, "Effect");
        var slashReady = Mark<SlashAroundReady>(Kid("SlashAroundReday", go), "AttackEffect", slash).gameObject;
        var dash = B.Obj("DashAttack", go, new Vector3(0, 0, 2), false);
        var trails = new GameObject[2];
        for (int i = 0; i < trails.Length; i++)
            C<fastEffect>(trails[i] = B.Obj("fastEffect" + i, dash, new Vector3(i - 0.5f, 0, -2), false), "parentObj", dash, "timer", 0.5f);
        Atk<DashAttack>(dash, 2f, true, "AttackEffect", "Boss", boss, "fastEffect", trails);
        var dashReady = Mark<DashReady>(Kid("DashReady", go), "AttackEffect", dash).gameObject;
        // The black hole leaves a live damage field (made active: nothing switches it on) under Parent_HoleReady.
        var field = Tpl("FieldEffectPrefab", true);
        field.transform.localScale = Vector3.one * 8;
        B.Sphere(field, 1f, true);
        C<HoleEffect>(field);
        var hole = Kid("BlackHoleReady", go);
        MarkAtk<HoleReady, HoleAttack>(hole, 6f, false, "AttackEffect", "FieldEffectPrefab", field,
            "Parent_HoleReady", B.Obj("Parent_HoleReady", go));
        var push = Tpl("PushReadyPrefab");
        var pushAttack = MarkAtk<PushReady, PushAttack>(push, 0.3f, true, "AttackEffect");
        var sub = B.Obj("subAttackEffect", pushAttack);
        B.Sphere(sub, 0.3f, true);
        C<PushSubAttack>(sub);
        Set(push.GetComponent<PushReady>(), "subAttackEffect", sub);
        Set(boss, "SlashAroundReday", slashReady, "DashReady", dashReady, "BlackHoleReady", hole,
            "PushReadyPrefab", push, "PushParent", B.Obj("PushParent", go));
        return go;
    }

    static GameObject Spear()
    {
        var boss = Boss<BossSpear>("BossSpear", [3f, 5f, 10f], [1.5f, 1.5f, 2f]);
        var go = boss.gameObject;
        // Animation event of the smash clip (anim 9, held 3 x SkillReadyTime[1]): a marker every 0.8 s.
        C<SmashDown>(go, "_bossSpear", boss);
        boss._ani.AddEvent("animation", 9, "SmashDownHit", 0.5f, 0.8f);
        var particle = Tpl("AttackParticlePrefab");
        Atk<WhirldWindParticle>(particle, 0.3f, false, "AttackEffect", "Damage", 15f);
        var whirl = Kid("WhirlWindReady", go);
        var whirlAttack = Kid("AttackEffect", whirl);
        Atk<WhirldWindAttack>(whirlAttack, 6f, false, null);
        Mark<WhirlWindReady>(whirl, "AttackEffect", whirlAttack, "AttackParticlePrefab", particle);
        var particleReady = Tpl("ParticleReadyPrefab");
        Mark<SlashDownParticleReady>(particleReady);
        var particleAttack = Tpl("ParticlePrefab");
        Atk<SlashDownParticleAttack>(particleAttack, 0.5f, false, "AttackEffect");
        var slash = Tpl("SlashDownReadyPrefab");
        MarkAtk<SlashDownReady, SlashDownAttack>(slash, 0.5f, true, "AttackEffect",
            "ParticlePrefab", particleAttack, "ParticleParent", B.Obj("ParticleParent", slash),
            "ParticleReadyPrefab", particleReady, "ParticleReadyParent", B.Obj("ParticleReadyParent", slash));
        var smash = Tpl("SmashDownReadyPrefab");
        var smashAttack = B.Fx("AttackEffect", smash, 1f);
        Atk<SmashDownAttack>(smashAttack, 3f, false, null);
        Mark<SmashReady>(smash, "AttackEffect", smashAttack);
        Set(boss, "SlashDownReadyPrefab", slash, "SlashDownParent", B.Obj("SlashDownParent", go),
            "SmashDownReadyPrefab", smash, "SmashDownParent", B.Obj("SmashDownParent", go), "WhirlWindReady", whirl);
        return go;
    }
}
