/*
 * Drives the spear boss as a state machine on top of BossMove. Update starts one coroutine per
 * state and parks the status at Idle until that coroutine sets the next state. ChaseCor waits out
 * the attack interval, then turns and moves toward the player. It picks the whirlwind when SP is
 * full, otherwise the smash or slash skill whose ready flag is set. Each skill coroutine shows
 * pooled warning markers built in SkillInitCor, returns the boss to Chase and keeps running to
 * re-arm its flag after the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class BossSpear : BossMove
{


    Status status;
    Vector3 Dir;
    float AttackBetweenTimertemp;
    int stage_int;

    #region BossStatus
    [Header("BossArcher Status")]
    [SerializeField]
    [Tooltip("0-SlashDown 1-SmashDown 2 - WhirlWind")]
    private float[] SkillCooltime;

    public bool[] IsSkillOK;

    [SerializeField]
    [Tooltip("0 - SlashDown 1 - SmashDown  2- WhirlWind")]
    float[] SkillReadyTime;
    #endregion



    #region BossSkill



    [Header("BossSkill")]
    public GameObject SlashDownReadyPrefab;
    //기본공격 준비
    public GameObject SlashDownParent;
    GameObject[] SlashDownReady;

    public GameObject SmashDownReadyPrefab;
    //스킬 1번 공격 준비
    public GameObject SmashDownParent;
    GameObject[] SmashDownReady;
    int SmashDownIndex;

    public GameObject WhirlWindReady;
    //스킬 2번 공격 준비
    #endregion


    #region Base
    // Start is called before the first frame update
    void Start()
    {
        Player = GameManager.instance.Player;
        AttackBetweenTimertemp = 0.0f;

        status = Status.Chase;

        // The flags start false, so no skill fires before SkillInitCor's staggered timers run.
        IsSkillOK = new bool[SkillCooltime.Length];//skill 확인
        for (int i = 0; i < SkillCooltime.Length; i++)
        {
            IsSkillOK[i] = false;
        }
        StartCoroutine(SkillInitCor());
    }
    IEnumerator SkillInitCor()
    {
        stage_int = DataManager.instance.StageIndex + 1;

        for (int i = 0; i < SkillReadyTime.Length; i++)
        {
            // Ready times shrink with stage. For stage_int 1 the factor is 1 - 1/21 ≈ 0.952, and
            // it tends toward zero as stages rise.
            SkillReadyTime[i] = SkillReadyTime[i] * (1.0f - ((float)stage_int / (stage_int + 20)));
        }

        //Slash 준비 생성
        SlashDownReady = new GameObject[5];
        for (int i = 0; i < SlashDownReady.Length; i++)
        {
            SlashDownReady[i] = Instantiate(SlashDownReadyPrefab, SlashDownParent.transform);
            SlashDownReady[i].transform.localPosition = Vector3.zero;
            // 90/(5-1) is integer division giving 22, so the five markers are turned to -45, -23,
            // -1, 21 and 43 degrees about local Z.
            SlashDownReady[i].transform.localRotation = Quaternion.Euler(90.0f, 0.0f, ((90/(SlashDownReady.Length-1)) * i) - 45);
            SlashDownReady[i].GetComponent<SlashDownReady>().Damage = Damage;
            SlashDownReady[i].GetComponent<SlashDownReady>().AttackReadyTimer = SkillReadyTime[0];
        }

        //Smash 준비 생성
        SmashDownReady = new GameObject[6];
        SmashDownIndex = 0;
        for (int i = 0; i < SmashDownReady.Length; i++)
        {
            SmashDownReady[i] = Instantiate(SmashDownReadyPrefab, SmashDownParent.transform);
            SmashDownReady[i].transform.localPosition = Vector3.zero;
            SmashDownReady[i].GetComponent<SmashReady>().Damage = Damage;
            SmashDownReady[i].GetComponent<SmashReady>().AttackReadyTimer = SkillReadyTime[1];
        }

        //WhirlWind 준비 생성
        WhirlWindReady.GetComponent<WhirlWindReady>().Damage = Damage;
        WhirlWindReady.GetComponent<WhirlWindReady>().AttackReadyTimer = SkillReadyTime[2];
        WhirlWindReady.GetComponent<WhirlWindReady>()._ani = _ani;


        for (int i = 0; i < IsSkillOK.Length; i++)
        {
            IsSkillOK[i] = false;
        }

        // The waits add up, so each skill is first enabled after the sum of its own and the
        // earlier cooldowns. With cooldowns 3, 5 and 8, the flags turn true at 3, 8 and 16
        // seconds.
        for (int i = 0; i < IsSkillOK.Length; i++)
        {
            yield return new WaitForSeconds(SkillCooltime[i]); //스킬 개별 쿨타임 체크
            IsSkillOK[i] = true;//적합할경우 스킬사용
        }



        yield return null;
    }


    // Update is called once per frame
    void Update()
    {

        // Setting Idle before StartCoroutine keeps the same state coroutine from starting again on
        // the next frame. The coroutine itself writes the following state.
        switch (status)
        {
            case Status.Chase:
                status = Status.Idle;
                StartCoroutine(ChaseCor());
                break;
            case Status.SlashDown:
                status = Status.Idle;
                StartCoroutine(SlashDownCor());
                break;
            case Status.SmashDown:
                status = Status.Idle;
                StartCoroutine(SmashDownCor());
                break;
            case Status.WhirlWind:
                status = Status.Idle;
                StartCoroutine(WhirlWindCor());
                break;
            case Status.Idle:
                break;
        }
    }
    #endregion

    #region Chase
    IEnumerator ChaseCor()//적을 쫒아감
    {



        // Time accumulates across calls and only a skill choice resets it. A plain chase loop
        // therefore skips this wait and re-aims on each frame.
        while (AttackBetweenTimer > AttackBetweenTimertemp)
        {
            AttackBetweenTimertemp += Time.deltaTime;
            yield return null;
        }
        _ani.SetInteger("animation", 1);

        Dir = Player.transform.position - transform.position;
        Dir.y = 0.0f;
        Dir.Normalize();
        Speed = Dir * MaxSpeed;

        // Dir is reused to hold Euler angles: the yaw from atan2(x, z) turns the boss to face its
        // direction of travel.
        Dir.y = Mathf.Atan2(Dir.x, Dir.z) * Mathf.Rad2Deg;
        Dir.x = 0.0f;
        Dir.z = 0.0f;
        transform.rotation = Quaternion.Euler(Dir);

        // A full SP gauge wins over the smash skill, which wins over the slash skill. Each skill
        // choice stops the body so the attack is cast in place.
        if(CurSP >= MaxSP)
        {
            CurSP = 0.0f;
            AttackBetweenTimertemp = 0.0f;
            Speed = Vector3.zero;
            status = Status.WhirlWind;
        }
        else if(IsSkillOK[1])
        {
            AttackBetweenTimertemp = 0.0f;
            Speed = Vector3.zero;
            status = Status.SmashDown;
        }
        else if (IsSkillOK[0])
        {
            AttackBetweenTimertemp = 0.0f;
            Speed = Vector3.zero;
            status = Status.SlashDown;
        }
        else
        {
            status = Status.Chase;
        }

        yield return null;
    }
    #endregion
    #region SlashDown
    IEnumerator SlashDownCor()
    {

        //애니메이션 담당
        _ani.SetInteger("animation", 0);
        for (int i = 0; i < SlashDownReady.Length; i++)
        {
            SlashDownReady[i].SetActive(true);
        }
        yield return new WaitForSeconds(SkillReadyTime[0]);

        _ani.SetInteger("animation", 7);
        yield return new WaitForSeconds(0.1f);

        _ani.SetInteger("animation", 0);

        IsSkillOK[0] = false;

        // Chase resumes before the cooldown wait, so the boss moves again while this coroutine
        // times the re-arm.
        status = Status.Chase;
        

        yield return new WaitForSeconds(SkillCooltime[0]);

        IsSkillOK[0] = true;
    }
    #endregion

    #region SmashDown
    /// <summary>
    /// Places the next pooled smash marker at the player's current position.
    /// </summary>
    public void SmashReadyStart()
    {
        StartCoroutine(SmashReadyCor());
    }
    IEnumerator SmashReadyCor()
    {

        SmashDownReady[SmashDownIndex].transform.position = Player.transform.position;
        SmashDownReady[SmashDownIndex].SetActive(true);
        // The index wraps over six slots, so a seventh placement reuses and re-enables the first
        // marker.
        SmashDownIndex = (SmashDownIndex + 1) % SmashDownReady.Length;
        yield return null;
    }
    IEnumerator SmashDownCor()
    {

        //애니메이션 담당

        _ani.SetInteger("animation", 0);
        yield return null;
        _ani.SetInteger("animation", 9);
        // Animation 9 is held for three times the smash ready time before returning to Chase.
        yield return new WaitForSeconds(3.0f * SkillReadyTime[1]);

        _ani.SetInteger("animation", 0);
        IsSkillOK[1] = false;
        status = Status.Chase;


        yield return new WaitForSeconds(SkillCooltime[1]);

        IsSkillOK[1] = true;
    }
    #endregion
    #region WhirlWind
    IEnumerator WhirlWindCor()
    {

        _ani.SetInteger("animation", 0);
        yield return null;
        WhirlWindReady.SetActive(true);
        yield return new WaitForSeconds(SkillReadyTime[2]);
        yield return new WaitForSeconds(3.0f);
        _ani.SetInteger("animation", 0);
        status = Status.Chase;
    }
    #endregion
    
    /// <summary>
    /// Stops every coroutine on this boss, including any cooldown still waiting to re-arm a skill
    /// flag.
    /// </summary>
    public override void BossDeadChild()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Idle means a state coroutine is running and owns the next transition.
    /// </summary>
    private enum Status
    {
        Idle,
        Chase,
        SlashDown,
        SmashDown,
        WhirlWind,
    }
}
