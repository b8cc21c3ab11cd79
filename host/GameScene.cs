// The "Game" scene built in code: arena, player, camera, overlay UI, buffs, effects
// and the prefabs GameManager instantiates. Blank placeholders: each object carries only what its scripts use.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

public static class GameScene
{
    // Scene objects by name: GameManager's inspector fields are filled from the objects named after them.
    static Dictionary<string, GameObject> named;

    public static void Build()
    {
        named = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        // Player and camera first: their Awake runs before GameManager's, so CameraMove keeps the offset to the
        // player standing at y=1 and PlayerMove.instance exists when the start panel opens.
        var player = Player();
        var rig = O("cameraRotObj");
        var cam = O("Main Camera", rig, new Vector3(0f, 30f, -30f));
        cam.tag = "MainCamera";
        cam.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        cam.AddComponent<Camera>().fieldOfView = 30f;
        cam.AddComponent<AmplifyOcclusionEffect>();
        var move = cam.AddComponent<CameraMove>();
        move.Outline = cam.AddComponent<EPOOutline.Outliner>();
        Wire(move);
        O("MainLight").AddComponent<Light>();
        O("MapManager").AddComponent<MapManager>().MapObjs = new[] { Map(0), Map(1) };
        foreach (var n in new[] { "BulletParent", "EnemyParent", "obstaclesParent" }) O(n);
        // No script places PathFinder or ObjectMove (no callers): a chaser that walks at the hero avoiding what is
        // ahead, and a crate (tag Obj, saws bounce off it) that slides by its Speed, in opposite corners.
        Mover(O("PathFinder", null, new Vector3(-30f, 1f, 45f))).gameObject.AddComponent<PathFinder>().period = 0.5f;
        var crate = O("ObjectMove", null, new Vector3(30f, 1f, 45f));
        crate.tag = "Obj";
        B.Box(crate, new Vector3(2f, 2f, 2f), false);
        Mover(crate);
        crate.AddComponent<ObjectMove>();
        Ui();
        Wire(player.GetComponent<PlayerMove>());
        Effects();
        Buffs();

        var gm = O("GameManager").AddComponent<GameManager>();
        Wire(gm);
        gm.BulletList = new List<GameObject>();
        gm.EnemyList = new List<GameObject>();
        gm.sawList = new List<GameObject>();
        gm.crossbowList = new List<GameObject>();
        gm.Bullets = new[] { Bullet<Bullet0>("BulletNormal", 15f, 0.5f), Bullet<Bullet0>("BulletFast", 25f, 0.5f),
            Bullet<Bullet0>("BulletGreat", 12f, 1.2f), Bullet<Bullet1>("BulletHoming", 10f, 0.5f) };
        gm.Enemys = EnemyPrefabs.Build();
        gm.EnemyHPBarPrefab = HPBar();
        gm.BossPrefab = BossPrefabs.Build();
        gm.obstacles = new[] { SawPrefab(), CrossBowPrefab() };
        B.Set(gm, "buffSprite", Sprites("Sword", "Shield", "Damage", "MaxHP", "Heal", "Dragon", "Electric", "SwordSize"));
        B.Set(gm, "boxOpenSprite", Sprites("BoxOpen")[0]);
        B.Set(gm, "boxNormalSprite", Sprites("BoxNormal")[0]);
        named = null;
    }

    // ---- scene objects -------------------------------------------------------------------------------------

    static GameObject Player()
    {
        var p = O("Player", null, Vector3.up);
        p.tag = "Player";
        Mover(p);
        B.Sphere(p, 1f, false);
        var model = B.Obj("Model", p);
        model.AddComponent<Animator>();
        // The sword's hit zone in front of the hero; PlayerMove re-enables it for each swing.
        var sword = O("Sword", p, new Vector3(0f, 0f, 2.5f), false);
        B.Box(sword, new Vector3(6f, 2f, 4f), true);
        var se = sword.AddComponent<SwordEffect>();
        B.Set(se, "SwordHitEffect", Many(3, i => Fx("SwordHitEffect" + i, null, 0.5f)));
        B.Set(se, "HitEffect", Fx("HitEffect", p, 0.5f));
        O("buffDamage", p, false);
        p.AddComponent<PlayerMove>();
        return p;
    }

    static void Ui()
    {
        var c = B.Canvas("Canvas");
        c.AddComponent<InGameScaler>();
        O("EnemyHPParent", c).AddComponent<RectTransform>();
        var my = O("HPMyBar", c);
        my.AddComponent<RectTransform>();
        my.AddComponent<HPMyScript>();
        I("HPBarFill", my);
        var boss = O("BossHPObj", c, false);
        boss.AddComponent<RectTransform>();
        boss.AddComponent<HPBossScript>();
        I("BossHPFillImage", boss);
        I("BossSPFillImage", boss);
        T("lv_txt", c);
        T("stage_txt", c);
        I("comboBack", c);
        I("comboImage", c);
        T("ComboText", c);
        Fx("ComboEffect", c, 0.5f);
        I("Joystick", I("JoystickBack", c, false).gameObject);
        Wire(c.AddComponent<UIManager>());
        I("FocusLine", c).color = Color.clear;
        I("ReadyFightBack", c, false);
        I("ReadyTxt0", c, false);
        I("ReadyTxt1", c, false);
        I("Gotxt", c, false);
        I("bossFightTxt", c, false);
        foreach (var n in new[] { "ReadyEffect", "GoEffect" })
        {
            var fx = O(n, c, false);
            fx.AddComponent<ParticleSystem>();
            fx.AddComponent<ParticleAnimator>();
        }
        O("BossImage", c, false);
        O("BossWarning", c, false);

        var start = I("StartPanel", c).gameObject;
        var paper = O("Paper", start);
        paper.AddComponent<RectTransform>();
        T("StageTxt", paper);
        T("StagenumTxt", paper);
        I("StageLine", paper);
        for (int i = 0; i < 4; i++) I("StageImage" + i, paper);
        for (int i = 0; i < 3; i++) I("StageCompleteImage" + i, paper, false);
        var circle = O("BuffCircle", O("rullet", paper));
        for (int i = 0; i < 4; i++) I("buffImage" + i, circle);
        Bt("buffButton0", paper, () => GM.RollBuff());
        Bt("buffButton1", paper, () => GM.PressStartBtn());
        Bt("buffButton2", paper, () => GM.RollADBuff(), false);
        T("keyTxt", named["buffButton0"]);
        // The home button sits on the start panel (it locks the buff buttons), so it shows wherever that panel does.
        Bt("GoBacktoLobby", start, () => GM.GoBacktoLobby());

        var win = O("WinPanel", c, false);
        foreach (var n in new[] { "WinStageTxt", "moneyTxt", "moenyMoreTxt" }) T(n, win);
        for (int i = 0; i < 3; i++) { I("Stars" + i, win); O("StartsEffect" + i, win, false); }
        Bt("WinNextBtn", win, () => GM.ClickNextStage());
        Bt("WinNextADBtn", win, () => GM.ClickNextStageAD());
        O("StageClearObj", win);
        O("BossClearObj", c, false);

        var box = O("boxPanel", c, false);
        T("goldTxt", box);
        for (int i = 0; i < 9; i++)
        {
            int k = i;
            var b = Bt("boxButton" + i, box, () => GM.BoxClick(k));
            T("boxGoldTxt" + i, b.gameObject, false);
            Fx("boxOpenEffect" + i, b.gameObject, 1f);
        }
        Bt("boxOpenAdBtn", box, () => GM.BoxOpenAD(), false);
        Bt("boxOpenBtn", box, () => GM.BoxOpen(), false);

        I("GameoverTxt", O("GameoverObj", c, false));
        var lose = O("LosePaper", c, false);
        foreach (var n in new[] { "loseStageTxt", "loseTxt", "loseTripleTxt" }) T(n, lose);
        Bt("loseNextBtn", lose, () => GM.ClickLose());
        Bt("loseNextADBtn", lose, () => GM.ClickLoseAD());
        var revive = O("revivePanel", c, false);
        Bt("reviveOKBtn", revive, () => GM.ReviveBtnClick());
        Bt("reviveNoBtn", revive, () => GM.ReviveNoBtnClick());
        Bt("tutorialPanel", c, () => GM.TutoClick(), false);
        Fx("moneyEffect", c, 2f);
        var black = I("blackPanel", c);
        black.color = Color.clear;
        black.raycastTarget = false;
    }

    static void Effects()
    {
        var fx = O("Effects");
        for (int i = 0; i < 3; i++)
        {
            Fx("EnemyDeadEffect" + i, fx, 1f);
            Fx("EnemyHitEffect" + i, fx, 0.5f);
        }
        O("CelebrateEffect", fx, false);
        Fx("KeyEffect", fx, 1.5f);
        Fx("StartEndPortalEffect", fx, 3f);
        Fx("electricHitEffect", fx, 0.5f);
    }

    // Buff objects, inactive until GameManager.GetBuff turns them on.
    static void Buffs()
    {
        var root = O("Buffs");
        for (int i = 0; i < 4; i++)
        {
            // CTRWeaponMove spins about its local Z, turned to point up; the blade sits 3 units out.
            var s = O("buffSword" + i, root, false);
            s.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
            s.AddComponent<CTRWeaponMove>();
            float a = i * Mathf.PI * 0.5f;
            var blade = B.Obj("CTRWeapon", s, new Vector3(3f * Mathf.Cos(a), 3f * Mathf.Sin(a), 0f));
            B.Box(blade, new Vector3(2f, 2f, 2f), true);
            // The hit effect detaches at the enemy and comes back to the blade when it ends.
            var hit = O("HitEffect", blade, false);
            var back = hit.AddComponent<DeactiveAndSetparent>();
            back.Timer = 0.5f;
            B.Set(back, "Parent", blade);
            B.Set(blade.AddComponent<CTRWeapon>(), "HitEffect", hit);

            // Dragon i: the "Attack" parameter is 1 while enemies live; each 1.5 s the clip launches a missile.
            var d = O("dragonEffect" + i, root, false);
            d.AddComponent<Animator>().AddEvent("Attack", 1, "Attack", 0.5f, 1.5f);
            var de = d.AddComponent<draonEffect>();
            de.index = i;
            de.missilePrefab = Many(3, k =>
            {
                var m = B.Obj("dragonMissile", d, false);
                B.Sphere(m, 0.5f, true);
                B.Body(m, true);
                var dm = m.AddComponent<dragonMissile>();
                dm.effect = Fx("effect", m, 0.5f);
                dm.Trail = new[] { B.Obj("Trail", m) };
                return m;
            });
        }
        // Three shield charges; PlayerMove hides one per blocked hit.
        for (int i = 0; i < 3; i++)
        {
            var shield = O("buffShield" + i, root, false);
            shield.AddComponent<BuffShield>();
            B.Obj("Shield", shield, Quaternion.Euler(0f, 120f * i, 0f) * Vector3.forward * 2f);
        }
        var e = O("electricEffect", root, false);
        B.Sphere(e, 0.5f, true);
        B.Body(e, true);
        B.Set(e.AddComponent<ElectricBuff>(), "HitEffect", Fx("HitEffect", e, 0.5f));
    }

    // ---- prefabs ---------------------------------------------------------------------------------------------

    // Arena k: walls (tag Wall, layer 9) with inner faces at x=±40, z=±55, and three obstacle layouts (tag Obj).
    // No floor collider: the spawn loops need the y=-4.5..5 band free inside the walls.
    static GameObject Map(int k)
    {
        var m = B.Prefab("Map" + k);
        for (int i = 0; i < 4; i++)
        {
            bool x = i < 2;
            float s = i % 2 == 0 ? 1f : -1f;
            var w = B.Obj("Wall", m, x ? new Vector3(45f * s, 1f, 0f) : new Vector3(0f, 1f, 60f * s));
            w.tag = "Wall";
            w.layer = 9;
            B.Box(w, x ? new Vector3(10f, 10f, 130f) : new Vector3(100f, 10f, 10f), false);
        }
        var layouts = new GameObject[3];
        for (int l = 0; l < 3; l++)
        {
            layouts[l] = B.Obj("lv_Obstalce" + l, m);
            for (int j = 0; j < 4; j++)
            {
                var part = B.Obj("Obj", layouts[l], new Vector3((j % 2 == 0 ? 1 : -1) * (12 + 5 * l + 3 * k), 1f, (j < 2 ? 1 : -1) * (18 + 8 * l)));
                part.tag = "Obj";
                B.Box(part, new Vector3(4f, 4f, 4f), false);
            }
        }
        m.AddComponent<MapObstacle>().lv_Obstalce = layouts;
        return m;
    }

    // Enemy bullet: trigger + kinematic body (to meet walls), identity rotation, a Bullet0Effect hit burst child.
    static GameObject Bullet<T>(string name, float speed, float radius) where T : BulletStatus
    {
        var g = B.Prefab(name);
        g.SetActive(false);
        B.Sphere(g, radius, true);
        B.Body(g, true);
        var b = g.AddComponent<T>();
        b.Speed = speed;
        b.BulletLifeTime = 5f;
        var fx = B.Obj("AttackEffect", g, false);
        B.Sphere(fx, radius + 1f, true);
        B.Set(fx.AddComponent<Bullet0Effect>(), "Parent", g);
        B.Set(b, "AttackEffect", fx);
        return g;
    }

    static GameObject HPBar()
    {
        var g = B.Prefab("EnemyHPBar");
        g.AddComponent<RectTransform>();
        var h = g.AddComponent<HPScript>();
        h.HPFill = B.Img("HPFill", g);
        h.cooltimeImage = B.Img("cooltimeImage", g);
        h.EnemyClass = B.Img("EnemyClass", g);
        h.EnemyClassSprites = Sprites("Archer", "Knight", "Mage", "Spear");
        return g;
    }

    // Saw: bounces off Wall/Obj through OnCollisionEnter, so a non-trigger collider on a dynamic body.
    static GameObject SawPrefab()
    {
        var g = B.Prefab("Saw");
        B.Sphere(g, 1.5f, false);
        Mover(g);
        g.AddComponent<Saw>().hitEffect = Fx("hitEffect", g, 0.5f);
        return g;
    }

    // CrossBow: placed at y=-2 and yawed 90·j toward the farthest wall; the arrow (at y=1) flies along its +X,
    // turned to the bow's forward. The clip's event on animation=1 releases it.
    static GameObject CrossBowPrefab()
    {
        var g = B.Prefab("CrossBow");
        g.AddComponent<Animator>().AddEvent("animation", 1, "CrossBowShot");
        g.AddComponent<NavMeshObstacle>();
        var bow = g.AddComponent<CrossBow>();
        bow.Timer = 2f;
        var arrow = B.Obj("arrow", g, new Vector3(0f, 3f, 0f));
        arrow.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
        B.Box(arrow, new Vector3(2f, 0.5f, 0.5f), true);
        B.Body(arrow, true);
        var a = arrow.AddComponent<CrossBowArrow>();
        a._crossbow = bow;
        a.trailEffect = B.Obj("trailEffect", arrow, false);
        a.hitEffect = Fx("hitEffect", arrow, 0.5f);
        bow.arrow = arrow;
        return g;
    }

    // ---- helpers ---------------------------------------------------------------------------------------------

    static GameObject O(string n, GameObject p = null, bool active = true) => Reg(B.Obj(n, p, active));
    static GameObject O(string n, GameObject p, Vector3 pos, bool active = true) => Reg(B.Obj(n, p, pos, active));
    static Image I(string n, GameObject p, bool active = true) { var i = B.Img(n, p, active); Reg(i.gameObject); return i; }
    static Text T(string n, GameObject p, bool active = true) { var t = B.Txt(n, p, active); Reg(t.gameObject); return t; }
    static Button Bt(string n, GameObject p, UnityAction a, bool active = true) { var b = B.Btn(n, p, a, active); Reg(b.gameObject); return b; }

    static GameObject Reg(GameObject g)
    {
        if (named != null) named.TryAdd(g.name, g);
        return g;
    }

    // B.Fx, registered by name for Wire.
    internal static GameObject Fx(string n, GameObject p, float timer) => Reg(B.Fx(n, p, timer));

    // A dynamic body sliding on the ground: no gravity, height and rotation kept (pushes stay horizontal).
    internal static Rigidbody Mover(GameObject g)
    {
        var rb = B.Body(g, false);
        rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        return rb;
    }

    internal static T[] Many<T>(int n, Func<int, T> make)
    {
        var a = new T[n];
        for (int i = 0; i < n; i++) a[i] = make(i);
        return a;
    }

    static Sprite[] Sprites(params string[] names) => Array.ConvertAll(names, n => new Sprite { name = n });

    // Buttons call the scene's GameManager (made after its UI).
    static GameManager GM => GameManager.instance;

    // Fills every unset inspector field (public, or [SerializeField]) holding a GameObject or a component, or an
    // array of them, from the scene objects named after it (arrays: name0, name1, ...).
    static void Wire(Component c)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            bool inspector = f.IsPublic ? !f.IsDefined(typeof(HideInInspector)) : f.IsDefined(typeof(SerializeField));
            var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (!inspector || f.GetValue(c) != null || (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))) continue;
            if (!f.FieldType.IsArray)
            {
                if (named.TryGetValue(f.Name, out var g)) f.SetValue(c, B.As(g, t));
                continue;
            }
            var list = new List<GameObject>();
            while (named.TryGetValue(f.Name + list.Count, out var g)) list.Add(g);
            if (list.Count > 0) B.Set(c, f.Name, list.ToArray());
        }
    }
}
