/*
 * Drives the archer boss as a state machine. Update turns each action state into one coroutine and
 * parks the state at Idle, and the coroutine hands control back by setting Chase. Chase turns the
 * boss toward the player and picks the next skill, while SkillInitCor builds pooled arrows and
 * markers and then unlocks the skills one after another. Each skill but the ult clears its
 * IsSkillOK flag and returns to Chase before a trailing cooldown wait sets the flag again, so the
 * boss chases while that skill cools down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossArcher : BossMove
{
    enum Status
    {
        Idle,
        Chase,
        SpreadArrow,
        RandomArrow,
        AroundArrow,
        RemainArrow,
        NovaArrow,
        Ult
    };
    Status status;
    Vector3 Dir;


    /// <summary>
    /// Seconds waited in Chase since the last skill, reset to zero only when a skill is chosen.
    /// </summary>
    float AttackBetweenTimertemp;
    int stage_int;

    [HeaderAttribute("BossArcher Status")]
    [SerializeField]
    [TooltipAttribute("0-SpreadArrow 1-RandomArrow 2-AroundArrow 3-Ult")]
    float[] SkillCooltime;

    /// <summary>
    /// One ready flag per entry of SkillCooltime, indexed as in its tooltip; ChaseCor reads entries
    /// 0 to 2, so the array needs at least three entries.
    /// </summary>
    bool[] IsSkillOK;

    [SerializeField]
    [TooltipAttribute("0 - SpreadArrow 1 - RandomArrow 2 - AroundArrow 3 - Ult")]
    float[] SkillReadyTime;

    /// <summary>
    /// Spread arrows are used only when the player is closer than this distance.
    /// </summary>
    const float SpreadArrowRange = 25f;


    [HeaderAttribute("BossSkill")]
    [SerializeField]
    GameObject SpreadSkillReady;
    public GameObject SpreadArrowPrefab;
    public GameObject SpreadParent;
    GameObject[] SpreadSkillAttack;

    public GameObject RandomArrowPrefab;
    public GameObject RandomArrowParent;
    GameObject[] RandomArrowReady;

    public GameObject AroundArrowPrefab;
    public GameObject AroundArrowParent;
    GameObject[] AroundArrowReady;

    public GameObject UltArrowReady;
    public GameObject UltArrowParent;
    public GameObject UltArrowPrefab;
    GameObject[] UltArrowAttack;

    void Start()
    {
        Player = GameManager.instance.Player;
        AttackBetweenTimertemp = 0f;
        status = Status.Chase;

        IsSkillOK=new bool[SkillCooltime.Length];
        for(int i=0;i<SkillCooltime.Length;i++)
        {
            IsSkillOK[i]=false;
        }
        StartCoroutine(SkillInitCor());
    }
    IEnumerator SkillInitCor()
    {
        stage_int = DataManager.instance.StageIndex+1;
        for(int i=0;i<SkillReadyTime.Length;i++)
        {
            // Ready times shrink by the factor 1 - n/(n+20), with n = StageIndex+1: stage index 0
            // gives about 0.95 and index 19 gives 0.5, and the factor stays above zero. The
            // serialized array itself is scaled.
            SkillReadyTime[i]=SkillReadyTime[i]*(1f-(float)stage_int/(stage_int+20));
        }
        SpreadSkillReady.GetComponent<SpreadReady>().AttackReadyTimer = SkillReadyTime[0];
        // Ten spread arrows are pooled and fanned from -45 to 45 degrees in 10 degree steps;
        // SpreadArrowCor later gives each one its flight direction.
        SpreadSkillAttack = new GameObject[10];
        for (int i = 0; i < SpreadSkillAttack.Length; i++)
        {
            SpreadSkillAttack[i] = Instantiate(SpreadArrowPrefab, SpreadParent.transform);
            SpreadSkillAttack[i].transform.localPosition = Vector3.up;
            SpreadSkillAttack[i].transform.localRotation = Quaternion.Euler(-90f, 0, -45 + 10 * i);
            SpreadSkillAttack[i].transform.localScale = Vector3.one * 3;
            SpreadSkillAttack[i].GetComponent<SpreadArrow>().damage = Damage;
            SpreadSkillAttack[i].GetComponent<SpreadArrow>().Speed = 30f;
            SpreadSkillAttack[i].SetActive(false);
        }
        // One extra falling arrow per stage index: index 0 gives 10 markers and index 5 gives 15.
        RandomArrowReady = new GameObject[10+DataManager.instance.StageIndex];
        for (int i = 0; i < RandomArrowReady.Length; i++)
        {
            RandomArrowReady[i] = Instantiate(RandomArrowPrefab, RandomArrowParent.transform);
            RandomArrowReady[i].transform.localPosition = Vector3.zero;
            RandomArrowReady[i].transform.localRotation = Quaternion.Euler(-90f, 0, 0f);
            RandomArrowReady[i].transform.localScale = Vector3.one * 5;
            RandomArrowReady[i].GetComponent<RandomArrowReady>().AttackReadyTimer = SkillReadyTime[1];
            RandomArrowReady[i].GetComponent<RandomArrowReady>().Damage = Damage;
            RandomArrowReady[i].SetActive(false);
        }

        // Forty ring markers, which AroundArrowCor spaces 9 degrees apart.
        AroundArrowReady = new GameObject[40];
        for (int i = 0; i < AroundArrowReady.Length; i++)
        {
            AroundArrowReady[i] = Instantiate(AroundArrowPrefab, AroundArrowParent.transform);
            AroundArrowReady[i].transform.localPosition = Vector3.zero;
            AroundArrowReady[i].transform.localRotation = Quaternion.Euler(-90f, 0, 0f);
            AroundArrowReady[i].transform.localScale = Vector3.one +Vector3.up*4;
            AroundArrowReady[i].GetComponent<AroundArrowReady>().AttackReadyTimer = SkillReadyTime[2];
            AroundArrowReady[i].GetComponent<AroundArrowReady>().Damage = Damage;
            AroundArrowReady[i].SetActive(false);
        }

        UltArrowReady.GetComponent<UltArrow>().AttackReadyTimer = SkillReadyTime[3];
        UltArrowReady.GetComponent<UltArrow>().Damage = Damage;

        // The 144 ult arrows are handed to the ult marker as its AttackEffect array.
        UltArrowAttack = new GameObject[144];
        
        for(int i=0;i<UltArrowAttack.Length;i++)
        {
            UltArrowAttack[i] = Instantiate(UltArrowPrefab, UltArrowParent.transform);
            UltArrowAttack[i].transform.localPosition = Vector3.up;
            UltArrowAttack[i].transform.localRotation = Quaternion.Euler(-90f, 0, 0f);
            UltArrowAttack[i].transform.localScale = Vector3.one * 3;
            UltArrowAttack[i].GetComponent<UltArrowAttack>().damage = Damage;
            UltArrowAttack[i].GetComponent<UltArrowAttack>().Speed = 30f;
            UltArrowAttack[i].SetActive(false);
        }
        UltArrowReady.GetComponent<UltArrow>().AttackEffect = UltArrowAttack;

        for(int i=0;i<IsSkillOK.Length;i++)
        {
            IsSkillOK[i]=false;
        }
        // The waits run one after another, so skill i unlocks after the sum of cooldowns 0 to i:
        // cooldowns 3, 5 and 8 unlock skills 0, 1 and 2 at 3, 8 and 16 seconds.
        for(int i=0;i<IsSkillOK.Length;i++)
        {
            yield return new WaitForSeconds(SkillCooltime[i]);
            IsSkillOK[i]=true;
        }
        yield return null;
    }
    private void Update()
    {
        // Each action case sets Idle before starting its coroutine, so that coroutine starts only
        // once.
        switch (status)
        {
            case Status.Idle:
                break;
            case Status.Chase:
                status = Status.Idle;
                StartCoroutine(ChaseCor());
                break;
            case Status.SpreadArrow:
                status = Status.Idle;
                StartCoroutine(SpreadArrowCor());

                break;
            case Status.RandomArrow:
                status = Status.Idle;
                StartCoroutine(RandomArrowCor());

                break;
            case Status.AroundArrow:
                status = Status.Idle;
                StartCoroutine(AroundArrowCor());

                break;
            case Status.RemainArrow:
                break;
            case Status.NovaArrow:
                break;
            case Status.Ult:
                status = Status.Idle;
                StartCoroutine(UltCor());
                break;
        }
    }
    IEnumerator ChaseCor()
    {
        // Waits until AttackBetweenTimer has passed. The counter keeps its value across Chase
        // passes, so later passes skip this loop until a skill resets it.
        while (AttackBetweenTimer > AttackBetweenTimertemp)
        {
            AttackBetweenTimertemp += Time.deltaTime;
            yield return null;
        }
        _ani.SetInteger("animation", 1);
        // A flat direction to the player, scaled by MaxSpeed into Speed.
        Dir = Player.transform.position - transform.position;
        Dir.y = 0f;
        Dir.Normalize();
        Speed = Dir * MaxSpeed;


        // Dir is reused as Euler angles holding only a yaw: a player along +x gives atan2(1, 0) =
        // 90 degrees.
        Dir.y = Mathf.Atan2(Dir.x, Dir.z) * Mathf.Rad2Deg;
        Dir.x = 0f;
        Dir.z = 0f;

        transform.rotation = Quaternion.Euler(Dir);
        // Priority order: a full SP bar starts the ult and empties SP, then the ring, then the
        // falling arrows, then the spread if the player is in range. Otherwise Chase runs again
        // next frame.
        if (CurSP >= MaxSP)
        {
            AttackBetweenTimertemp = 0;
            Speed = Vector3.zero;
            CurSP = 0;
            status = Status.Ult;
        }
        else if(IsSkillOK[2])
        {
            AttackBetweenTimertemp = 0;
            Speed = Vector3.zero;
            status = Status.AroundArrow;
        }
        else if(IsSkillOK[1])
        {
            AttackBetweenTimertemp = 0;
            Speed = Vector3.zero;
            status = Status.RandomArrow;
        }
        else if (SpreadArrowRange > Vector3.Distance(transform.position, Player.transform.position) && IsSkillOK[0])
        {
            AttackBetweenTimertemp = 0;
            Speed = Vector3.zero;
            status = Status.SpreadArrow;
        }
        else
            status = Status.Chase;
        yield return null;
    }
    IEnumerator SpreadArrowCor()
    {
        Vector3 Spread_Dir = Player.transform.position - transform.position;
        Spread_Dir.y = 0;
        Spread_Dir.Normalize();

        _ani.SetInteger("animation", 0);

        // The start angle of the fan is the player's yaw plus 90, minus 5 degrees per arrow.
        float Degree_temp = (Mathf.Atan2(Spread_Dir.x, Spread_Dir.z) * Mathf.Rad2Deg)+90-(5* SpreadSkillAttack.Length);

        SpreadSkillReady.SetActive(true);


        for(int i=0;i<SpreadSkillAttack.Length;i++)
        {
            SpreadSkillAttack[i].transform.localPosition =Vector3.up;
            SpreadSkillAttack[i].SetActive(false);
        }
        yield return new WaitForSeconds(SkillReadyTime[0]);

        _ani.SetInteger("animation", 2);

        for(int i=0;i<SpreadSkillAttack.Length;i++)
        {
            // With a = yaw + 90 + d, the vector (-cos a, sin a) points d degrees off the player's
            // yaw, so the ten arrows cover offsets -50 to 40 in 10 degree steps. For a player
            // straight along +z, the arrows fly at yaw -50, -40 and so on up to 40.
            Spread_Dir = new Vector2(-Mathf.Cos(Mathf.Deg2Rad *(Degree_temp+10*i)),Mathf.Sin(Mathf.Deg2Rad*(Degree_temp+10*i)));
            Spread_Dir.z = Spread_Dir.y;
            Spread_Dir.y = 0;
            Spread_Dir.Normalize();

            SpreadSkillAttack[i].GetComponent<SpreadArrow>().Dir = Spread_Dir;
            SpreadSkillAttack[i].SetActive(true);
        }
        yield return new WaitForSeconds(0.1f);
        _ani.SetInteger("animation", 0);

        // The flag and the state change before the cooldown wait, so the boss resumes chasing
        // while this skill cools down.
        IsSkillOK[0]=false;
        status=Status.Chase;

        yield return new WaitForSeconds(SkillCooltime[0]);
        IsSkillOK[0]=true;
    }
    IEnumerator RandomArrowCor()
    {
        _ani.SetInteger("animation", 0);
        _ani.SetInteger("animation", 5);

        WaitForSeconds waittime = new WaitForSeconds(0.1f);
        for (int i = 0; i < RandomArrowReady.Length; i++)
        {
            // Each marker goes to a random point within 40 units of the boss on x and z, one every
            // 0.1 seconds.
            RandomArrowReady[i].transform.position = transform.position + Vector3.right * Random.Range(-40f, 40f) + Vector3.forward * Random.Range(-40f, 40f);
            yield return waittime;
            RandomArrowReady[i].SetActive(true);
        }
        yield return waittime;
        _ani.SetInteger("animation", 0);
        // Waits one ready time so the last marker fires before the boss moves on.
        yield return new WaitForSeconds(SkillReadyTime[1]);
        IsSkillOK[1]=false;
        status=Status.Chase;

        yield return new WaitForSeconds(SkillCooltime[1]);
        IsSkillOK[1]=true;
    }
    IEnumerator AroundArrowCor()
    {
        _ani.SetInteger("animation", 0);
        // Spreading the 40 placements over SkillReadyTime[2] makes laying the ring take about one
        // ready time.
        WaitForSeconds waittime = new WaitForSeconds(SkillReadyTime[2] / AroundArrowReady.Length);
        for (int i = 0; i < AroundArrowReady.Length; i++)
        {
            AroundArrowReady[i].transform.position = transform.position;
            // Marker i gets a z angle of 360*i/40 = 9*i degrees, so marker 10 points at 90 degrees
            // and marker 39 closes the ring.
            AroundArrowReady[i].transform.rotation = Quaternion.Euler(Vector3.right * -90 + Vector3.forward * 360 * i / AroundArrowReady.Length);
            yield return waittime;
            AroundArrowReady[i].SetActive(true);
        }
        _ani.SetInteger("animation", 6);
        yield return new WaitForSeconds(0.1f);
        _ani.SetInteger("animation", 0);
        yield return new WaitForSeconds(SkillReadyTime[2]);
        IsSkillOK[2]=false;
        status=Status.Chase;

        yield return new WaitForSeconds(SkillCooltime[2]);
        IsSkillOK[2]=true;
    }
    IEnumerator UltCor()
    {
        _ani.SetInteger("animation", 0);
        UltArrowReady.transform.position = transform.position;
        UltArrowReady.SetActive(true);

        // This wait matches the ready time that SkillInitCor gave the ult marker.
        yield return new WaitForSeconds(SkillReadyTime[3]);
        _ani.SetInteger("animation", 6);
        yield return new WaitForSeconds(0.1f);
        _ani.SetInteger("animation", 0);

        // Unlike the other skills, the boss stays Idle through this cooldown before chasing again.
        yield return new WaitForSeconds(SkillCooltime[3]);
        status = Status.Chase;
    }
    public override void BossDeadChild()
    {
        // Stops every coroutine on this boss, including pending cooldown waits, so no skill flag
        // is set afterward.
        StopAllCoroutines();
    }
}
