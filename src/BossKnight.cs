/*
 * Runs the boss through a state machine in which Update reads status, sets it to Idle and starts
 * one coroutine for that state. Each coroutine sets status back to Chase when it is done, and the
 * next frame starts another chase step. Chase steps steer toward the player and pick the next
 * skill by priority, gated by the per-skill flags in IsSkillOK. SkillInitCor first scales the
 * warning times by stage and hands ready times and Damage to the warning objects, then unlocks the
 * skills one after another. After each skill, its own coroutine waits out the cooldown and sets
 * its flag again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossKnight : BossMove
{
    Status status;

    Vector3 Dir;
    /// <summary>
    /// ChaseCor acts only once this exceeds AttackBetweenTimer, and it is reset to zero only when a
    /// skill is picked.
    /// </summary>
    float AttackBetweenTimertemp; //Boss Attack Timer
    int stage_int;

    #region Skill Variable
    [Header("BossArcher Status")]
    [SerializeField]
    [Tooltip("0-SlashAround 1-Dash 2-Push 3-BlackHoleReady")]
    float[] SkillCooltime;
    /// <summary>
    /// One flag per skill index, false until the startup delay or that skill's own cooldown has
    /// passed.
    /// </summary>
    bool[] IsSkillOK;
    [SerializeField]
    [Tooltip("0 - SlashAround 1 - Dash 2 - Push 3 - BlackHoleReady")]
    float[] SkillReadyTime;

    //Ready
    [Header("BossSkill")]
    [SerializeField]
    GameObject SlashAroundReday;
    [SerializeField]
    GameObject DashReady;
    [SerializeField]
    GameObject BlackHoleReady;


    /// <summary>
    /// Slash is only chosen when the player is within this many world units.
    /// </summary>
    const float SlashRange = 15f;

    public GameObject PushReadyPrefab;
    GameObject[] PushReady;

    public GameObject PushParent;
    #endregion

    void Start()
    {
        Player = GameManager.instance.Player;
        AttackBetweenTimertemp = 0f;

        status = Status.Chase;

        // Flags start false so no skill is picked before SkillInitCor unlocks it.
        IsSkillOK = new bool[SkillCooltime.Length];
        for (int a = 0; a < SkillCooltime.Length; a++)
        {
            IsSkillOK[a] = false;
        }
        StartCoroutine(SkillInitCor());
    }
    IEnumerator SkillInitCor()
    {
        stage_int = DataManager.instance.StageIndex + 1;

        //readytime 설정
        for (int a = 0; a < SkillReadyTime.Length; a++)
        {
            // Multiplies by 1 - s/(s+20). StageIndex 0 gives s = 1 and a factor of 20/21, so 2 s
            // becomes about 1.9 s. StageIndex 19 gives s = 20 and halves it. The factor stays
            // above zero.
            SkillReadyTime[a] *= (1f - (float)stage_int / (stage_int + 20));
        }
        SlashAroundReday.GetComponent<SlashAroundReady>().AttackReadyTimer = SkillReadyTime[0];
        SlashAroundReday.GetComponent<SlashAroundReady>().Damage = Damage;

        DashReady.GetComponent<DashReady>().AttackReadyTimer = SkillReadyTime[1];
        DashReady.GetComponent<DashReady>().Damage = Damage;

        // Thirty-two warnings turned 22.5 degrees apart span 720 degrees, so indices b and b + 16
        // face the same way. PushCor relies on this to fire the same pattern twice.
        PushReady = new GameObject[32];
        for (int a = 0; a < PushReady.Length; a++)
        {
            PushReady[a] = Instantiate(PushReadyPrefab, PushParent.transform);
            PushReady[a].transform.localPosition = Vector3.zero;
            PushReady[a].transform.localRotation = Quaternion.Euler(90f, 0f, 22.5f * a);
            PushReady[a].transform.localScale = new Vector3(3, 10, 1);
            PushReady[a].GetComponent<PushReady>().AttackReadyTimer = SkillReadyTime[2];
            PushReady[a].GetComponent<PushReady>().Damage = Damage;
            PushReady[a].SetActive(false);
        }

        BlackHoleReady.GetComponent<HoleReady>().AttackReadyTimer = SkillReadyTime[3];
        BlackHoleReady.GetComponent<HoleReady>().Damage = Damage;

        //skill
        for (int a = 0; a < IsSkillOK.Length; a++)
        {
            IsSkillOK[a] = false;
        }

        for (int a = 0; a < IsSkillOK.Length; a++)
        {
            // Waits run one after another, so skill a unlocks after the sum of the first a+1
            // cooldowns. Cooldowns 3, 5, 8, 10 unlock slash at 3 s, dash at 8 s, push at 16 s and
            // black hole at 26 s.
            yield return new WaitForSeconds(SkillCooltime[a]);
            IsSkillOK[a] = true;
        }

        yield return null;
    }

    void Update()
    {
        // Setting Idle before starting the coroutine keeps Update from starting the same coroutine
        // again on later frames while it runs.
        switch (status)
        {
            case Status.Chase:
                status = Status.Idle;
                StartCoroutine(ChaseCor());
                break;
            case Status.SlashAround:
                status = Status.Idle;
                StartCoroutine(SlashAroundCor());
                break;
            case Status.Dash:
                status = Status.Idle;
                StartCoroutine(DashCor());
                break;
            case Status.Push:
                status = Status.Idle;
                StartCoroutine(PushCor());
                break;
            case Status.BlackHoleReady:
                status = Status.Idle;
                StartCoroutine(BlackHoleCor());
                break;
            default:
                break;
        }
    }
    IEnumerator ChaseCor()
    {
        // Waits out the gap between attacks here. The counter is not reset when no skill is
        // chosen, so chase steps after the gap pass straight through.
        while (AttackBetweenTimer > AttackBetweenTimertemp)
        {
            AttackBetweenTimertemp += Time.deltaTime;
            yield return null;
        }

        _ani.SetInteger("animation", 1);

        // Flattened to the ground plane before normalizing, so a height difference doesn't shorten
        // the horizontal velocity.
        Dir = Player.transform.position - transform.position;
        Dir.y = 0;
        Dir.Normalize();
        Speed = Dir * MaxSpeed;

        // Dir is reused to hold Euler angles, with yaw from Atan2(x, z). A player straight along
        // +x gives 90 degrees.
        Dir.y = Mathf.Atan2(Dir.x, Dir.z) * Mathf.Rad2Deg;
        Dir.x = 0f;
        Dir.z = 0f;
        transform.rotation = Quaternion.Euler(Dir);

        // Priority is full SP (black hole), then push, then dash, then slash in range. The black
        // hole depends only on CurSP, not on IsSkillOK[3].
        if (CurSP >= MaxSP)
        {
            CurSP = 0f;
            AttackBetweenTimertemp = 0f;
            Speed = Vector3.zero;
            status = Status.BlackHoleReady;
        }
        else if (IsSkillOK[2])
        {
            AttackBetweenTimertemp = 0f;
            Speed = Vector3.zero;
            status = Status.Push;
        }
        else if (IsSkillOK[1])
        {
            AttackBetweenTimertemp = 0f;
            Speed = Vector3.zero;
            status = Status.Dash;
        }
        else if (IsSkillOK[0] && Vector3.Distance(Player.transform.position, transform.position) <= SlashRange)
        {
            AttackBetweenTimertemp = 0f;
            Speed = Vector3.zero;
            status = Status.SlashAround;
        }
        else
        {
            status = Status.Chase;
        }

        yield return null;
    }
    IEnumerator SlashAroundCor() 
    {
        _ani.SetInteger("animation", 0);

        SlashAroundReday.SetActive(true);

        yield return new WaitForSeconds(SkillReadyTime[0]);

        _ani.SetInteger("animation", 2);

        yield return new WaitForSeconds(0.1f);

        _ani.SetInteger("animation", 0);

        // Chasing resumes before the cooldown ends, and this coroutine keeps running only to set
        // the flag back.
        IsSkillOK[0] = false;
        AttackBetweenTimer = SkillCooltime[0];
        status = Status.Chase;

        yield return new WaitForSeconds(SkillCooltime[0]);
        IsSkillOK[0] = true;
    }
    IEnumerator DashCor() 
    {
        _ani.SetInteger("animation", 0);

        // The direction is taken before the warning, so the dash heads to where the player was
        // when the warning appeared.
        var DashDir = Player.transform.position - transform.position;
        DashDir.y = 0;
        DashDir.Normalize();

        DashReady.SetActive(true);

        yield return new WaitForSeconds(SkillReadyTime[1]);

        _ani.SetInteger("animation", 2);

        // Not cleared here. DashAttack zeroes Boss.Speed when it reaches a wall, and the next
        // chase step also overwrites it.
        Speed = DashDir * 100f;

        yield return new WaitForSeconds(0.1f);

        _ani.SetInteger("animation", 0);

        IsSkillOK[1] = false;
        AttackBetweenTimer = SkillReadyTime[1];
        status = Status.Chase;

        yield return new WaitForSeconds(SkillCooltime[1]);
        IsSkillOK[1] = true;
    }
    IEnumerator PushCor() 
    {
        _ani.SetInteger("animation", 0);

        // Delay between push waves is 2 s at StageIndex 0 and 2 - 30/40 = 1.25 s at StageIndex 20,
        // tending toward 0.5 s. It uses StageIndex without the +1 used for ready times.
        float timerBetween = 2f - 1.5f * DataManager.instance.StageIndex / (DataManager.instance.StageIndex + 20);

        // Two waves, even indices then odd. Each wave has eight warnings 45 degrees apart, and the
        // odd set is offset 22.5 degrees.
        for (int a = 0; a < 2; a++)
        {
            for (int b = a; b < PushReady.Length / 2; b += 2)
            {
                PushReady[b].SetActive(true);
            }
            yield return new WaitForSeconds(timerBetween);
        }

        // Repeats the two waves from indices 16 and 17, which face the same directions as 0 and 1.
        // This gives four times timerBetween before the attack animation.
        for (int a = PushReady.Length / 2; a < PushReady.Length / 2 + 2; a++)
        {
            for (int b = a; b < PushReady.Length; b += 2)
            {
                PushReady[b].SetActive(true);
            }
            yield return new WaitForSeconds(timerBetween);
        }


        _ani.SetInteger("animation", 2);

        yield return new WaitForSeconds(0.1f);

        _ani.SetInteger("animation", 0);

        IsSkillOK[2] = false;
        status = Status.Chase;

        yield return new WaitForSeconds(SkillCooltime[2]);
        IsSkillOK[2] = true;
    }
    IEnumerator BlackHoleCor() 
    {
        _ani.SetInteger("animation", 0);

        // Placed once at the player's position and does not follow the player during the ready
        // time.
        BlackHoleReady.transform.position = Player.transform.position;
        BlackHoleReady.SetActive(true);

        yield return new WaitForSeconds(SkillReadyTime[3]);

        _ani.SetInteger("animation", 2);

        yield return new WaitForSeconds(0.1f);

        _ani.SetInteger("animation", 0);

        IsSkillOK[3] = false;

        status = Status.Chase;
        yield return new WaitForSeconds(SkillCooltime[3]);
        IsSkillOK[3] = true;
    }

    public override void BossDeadChild()
    {
        // Also stops pending cooldown waits, so no skill flag is set back after death.
        StopAllCoroutines();
    }

    enum Status
    {
        /// <summary>
        /// Idle means a chase or skill coroutine currently owns the boss, and Update starts
        /// nothing.
        /// </summary>
        Idle,
        Chase,
        SlashAround,
        Dash,
        Push,
        BlackHoleReady,
    }
}
