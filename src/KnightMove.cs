/*
 * Drives a knight enemy through a coroutine loop. Out of Range it walks toward the player. In
 * range it stops, faces the player, shows warning effects and fills a cooldown gauge over
 * AttackCoolTime before firing the pattern chosen by Level. Update restarts ChaseCor on status
 * changes and keeps the knight turned toward the player except while hit, charging or pausing
 * after an attack. Fired attack objects are detached from the knight and put back at poses
 * recorded in Awake before the next shot.
 */
using System.Collections;
using UnityEngine;

public class KnightMove : AI
{
    /// <summary>
    /// Awake and every attack switch read this, so the arrays must fit the pattern: StraightCross
    /// needs at least 12 AttackPrefabs and 4 AttackPrefabsParent entries.
    /// </summary>
    [Header("Level")]
    public AttackState Level;
    public GameObject[] AttackPrefabsParent;
    public GameObject[] AttackPrefabs;
    public GameObject[] RangePrefabs;
    public enum AttackState
    {
        Fan,
        Straight,
        StraightCross
    }
    bool IsRotationStop;
    /// <summary>
    /// Local positions of AttackPrefabs, index for index, restored before each Straight or
    /// StraightCross attack.
    /// </summary>
    Vector3[] AttackPrefabOri_pos;
    /// <summary>
    /// Time spent in the post-attack pause; ChaseCor waits until this exceeds AttackBetweenTimer.
    /// </summary>
    float AttackBetweenTimertemp;
    Vector3 vec3temp;
    Vector3 Ori_AttackPos;
    Quaternion Ori_AttackQuat;
    private void Awake()
    {
        // Every case stores the AttackEffect pose; only Straight and StraightCross also record
        // AttackPrefabs, so AttackPrefabOri_pos stays null for Fan.
        switch (Level)
        {
            case AttackState.Fan:
                Ori_AttackPos = AttackEffect.transform.localPosition;
                Ori_AttackQuat = AttackEffect.transform.localRotation;
                break;
            case AttackState.Straight:
                {
                    Ori_AttackPos = AttackEffect.transform.localPosition;
                    Ori_AttackQuat = AttackEffect.transform.localRotation;
                    AttackPrefabOri_pos = new Vector3[AttackPrefabs.Length];
                    for (int i = 0; i < AttackPrefabs.Length; ++i)
                    {
                        AttackPrefabOri_pos[i] = AttackPrefabs[i].transform.localPosition;
                    }
                }
                break;
            case AttackState.StraightCross:
                {
                    Ori_AttackPos = AttackEffect.transform.localPosition;
                    Ori_AttackQuat = AttackEffect.transform.localRotation;
                    AttackPrefabOri_pos = new Vector3[AttackPrefabs.Length];
                    for (int i = 0; i < AttackPrefabs.Length; ++i)
                    {
                        AttackPrefabOri_pos[i] = AttackPrefabs[i].transform.localPosition;
                    }
                }
                break;
        }
    }
    private void OnEnable()
    {
        // The object is reused through SetActive, so per-life state is reset here; Moving makes
        // the next Update start ChaseCor.
        CurHP = MaxHP;
        IsRotationStop = false;
        AttackBetweenTimertemp = 0f;
        BulletTimerTemp = 0f;
        _color = Color.white;
        _color.a = 0.2f;
        status = Status.Moving;//최초 FSM
        GetComponent<Collider>().enabled = true;
        // A death mid-charge left IsAttackReady set.
        IsAttackReady = false;
    }
    enum Status { Idle, Moving, Chase, Runaway, Dead }
    Status status;
    private void Update()
    {
        // Moving and Chase both become Idle and restart ChaseCor once; ChaseCor loops only while
        // status stays Idle.
        switch (status)
        {
            case Status.Moving:
                status = Status.Idle;
                StopAllCoroutines();
                StartCoroutine(ChaseCor());//추적모드
                break;
            case Status.Chase:
                status = Status.Idle;
                StopAllCoroutines();
                StartCoroutine(ChaseCor());//추적모드
                break;
            case Status.Idle:
                break;
            case Status.Runaway:
                break;
            case Status.Dead:
                break;
        }
        // Faces the player: vec3temp points from player to knight, and +180 turns that bearing
        // around. Example: knight at origin, player at (0,0,10) gives Atan2(0,-10) = 180, plus 180
        // = 360, which faces +Z.
        if (!IsGetHit && !IsAttackReady && !IsRotationStop)
        {
            vec3temp = transform.position - Player.transform.position;
            vec3temp.y = (Mathf.Atan2(vec3temp.x, vec3temp.z) * Mathf.Rad2Deg) + 180;
            vec3temp.x = 0f;
            vec3temp.z = 0f;
            transform.rotation = Quaternion.Euler(vec3temp);
        }
        // Speed decays geometrically; with Friction 0.1 it keeps 90% each frame. Walking reassigns
        // Speed every loop, so the decay mainly affects speeds set once, such as the death push.
        Speed *= (1f - Friction);
    }
    IEnumerator ChaseCor()
    {
        while (status == Status.Idle)
        {
            // The pause counts up to AttackBetweenTimer and holds rotation after its first frame.
            // The counter is zeroed only when an attack fires, so between attacks this loop is
            // skipped.
            while (AttackBetweenTimer > AttackBetweenTimertemp)
            {
                AttackBetweenTimertemp += Time.deltaTime;
                yield return null;
                IsRotationStop = true;
            }
            IsRotationStop = false;

            Vector3 targetDir = Player.transform.position - transform.position;
            targetDir.y = 0;
            targetDir.Normalize();
            // IsAttackReady keeps a started wind-up going even if the player leaves Range.
            if (Range > Vector3.Distance(transform.position, Player.transform.position) || IsAttackReady)
            {//사정거리내 도달
                if (!IsGetHit)
                {
                    if (!IsAttackReady)
                    {
                        _ani.SetInteger("animation", 0);
                        Speed = Vector3.zero;
                        vec3temp = transform.position - Player.transform.position;
                        vec3temp.y = (Mathf.Atan2(vec3temp.x, vec3temp.z) * Mathf.Rad2Deg) + 180;
                        vec3temp.x = 0f;
                        vec3temp.z = 0f;
                        transform.rotation = Quaternion.Euler(vec3temp);
                        _rb.isKinematic = true;
                        IsAttackReady = true;
                        // Warnings get AttackCoolTime as their grow time, matching the gauge, so
                        // they reach full size as the attack fires.
                        switch (Level)
                        {
                            case AttackState.Fan:
                                RangeEffect.GetComponent<EnemySwordAttack>().AttackReadyTimer = AttackCoolTime;
                                RangeEffect.SetActive(true);
                                break;
                            case AttackState.Straight:
                                RangeEffect.GetComponent<EnemyStraightAttack>().AttackReadyTimer = AttackCoolTime;
                                RangeEffect.SetActive(true);
                                break;
                            case AttackState.StraightCross:
                                RangeEffect.GetComponent<EnemyStraightAttack>().AttackReadyTimer = AttackCoolTime;
                                RangeEffect.SetActive(true);
                                for (int i = 0; i < RangePrefabs.Length; ++i)
                                {
                                    RangePrefabs[i].GetComponent<EnemyStraightAttack>().AttackReadyTimer = AttackCoolTime;
                                    RangePrefabs[i].SetActive(true);
                                }
                                break;
                        }
                    }
                    // At half charge, fillAmount is 0.5 and alpha is 0.2 + 0.8 * 0.5 = 0.6.
                    BulletTimerTemp += Time.deltaTime;
                    CooltimeImage.fillAmount = BulletTimerTemp / AttackCoolTime;
                    _color.a = 0.2f + 0.8f * (BulletTimerTemp / AttackCoolTime);
                    CooltimeImage.color = _color;
                    // The charge advances only on frames when the knight is not hit, so a hit
                    // delays the attack rather than cancelling it.
                    if (AttackCoolTime < BulletTimerTemp)
                    {
                        //공격
                        _ani.SetInteger("animation", 2);
                        _rb.isKinematic = false;
                        BulletTimerTemp = 0f;
                        AttackBetweenTimertemp = 0f;
                        IsRotationStop = true;
                        // The pattern coroutine runs alongside this loop; the 0.1-second wait lets
                        // the attack animation start first.
                        yield return new WaitForSeconds(0.1f);
                        switch (Level)
                        {
                            case AttackState.Fan:
                                StartCoroutine(AttackFanCor());
                                break;
                            case AttackState.Straight:
                                StartCoroutine(AttackStraightCor());
                                break;
                            case AttackState.StraightCross:
                                StartCoroutine(AttackStraightCrossCor());
                                break;
                        }
                        CooltimeImage.fillAmount = 0f;
                        _color.a = 0.2f;
                        CooltimeImage.color = _color;
                        IsAttackReady = false;
                        _ani.SetInteger("animation", 0);
                    }
                }
            }
            else
            {
                if (!IsGetHit)//넉백이 아니라건
                {
                    if (!IsAttackReady)
                    {
                        _ani.SetInteger("animation", 1);
                        Speed = targetDir * MaxSpeed;
                    }
                }
            }
            yield return null;
        }
    }
    /// <summary>
    /// The effect is hidden, reattached and reset to its Awake pose, then shown and detached a
    /// frame later, so it appears at the knight's current spot and stays there.
    /// </summary>
    IEnumerator AttackFanCor()
    {
        AttackEffect.SetActive(false);
        AttackEffect.transform.SetParent(transform);
        AttackEffect.transform.localRotation = Ori_AttackQuat;
        AttackEffect.transform.localPosition = Ori_AttackPos;
        yield return null;
        AttackEffect.SetActive(true);
        AttackEffect.transform.SetParent(null);
        yield return null;
    }
    IEnumerator AttackStraightCor()
    {
        //준비단계
        for (int i = 0; i < AttackPrefabs.Length; ++i)
        {
            AttackPrefabs[i].SetActive(false);
            // All prefabs sit under the first parent and are released 0.2 seconds apart; with 5
            // prefabs, the last appears 0.8 seconds after the first.
            AttackPrefabs[i].transform.SetParent(AttackPrefabsParent[0].transform);
            AttackPrefabs[i].transform.localPosition = AttackPrefabOri_pos[i];
            AttackPrefabs[i].GetComponent<StraightAttack>().Damage = Damage;
        }
        AttackEffect.SetActive(false);
        AttackEffect.transform.SetParent(transform);
        AttackEffect.transform.localRotation = Ori_AttackQuat;
        AttackEffect.transform.localPosition = Ori_AttackPos;
        yield return null;
        //공격
        AttackEffect.SetActive(true);
        AttackEffect.transform.SetParent(null);
        for (int i = 0; i < AttackPrefabs.Length; ++i)
        {
            AttackPrefabs[i].transform.SetParent(null);
            AttackPrefabs[i].SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }
    IEnumerator AttackStraightCrossCor()
    {
        // Indices follow i*4+j, row i of 3 and direction j of 4; for example, prefab 6 is row 1 on
        // AttackPrefabsParent[2]. Only the first 12 are placed and fired.
        for (int i = 0; i < AttackPrefabs.Length; ++i)//for초기화
        {
            AttackPrefabs[i].SetActive(false);
            AttackPrefabs[i].GetComponent<StraightAttack>().Damage = Damage;
        }
        for (int i = 0; i < 3; ++i)//for준비
        {
            for (int j = 0; j < 4; ++j)
            {
                AttackPrefabs[i * 4 + j].transform.SetParent(AttackPrefabsParent[j].transform);
                AttackPrefabs[i * 4 + j].transform.localPosition = AttackPrefabOri_pos[i * 4 + j];
            }
        }
        AttackEffect.SetActive(false);
        AttackEffect.transform.SetParent(transform);
        AttackEffect.transform.localRotation = Ori_AttackQuat;
        AttackEffect.transform.localPosition = Ori_AttackPos;
        yield return null;
        //공격
        AttackEffect.SetActive(true);
        AttackEffect.transform.SetParent(null);
        // Each row fires all four directions at once, with 0.2 seconds between rows.
        for (int i = 0; i < 3; ++i)
        {
            for (int j = 0; j < 4; ++j)
            {
                AttackPrefabs[i * 4 + j].transform.SetParent(null);
                AttackPrefabs[i * 4 + j].SetActive(true);
            }
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }
    public override void EnemyGetDamageChild(float _damage)
    {
        CurHP -= _damage;
        // Once IsEndure reaches Indurance, the StraightCross side warnings are hidden;
        // IsAttackReady is not reset here.
        if (IsEndure >= Indurance)//경직도가 넘어서면
        {
            for (int i = 0; i < RangePrefabs.Length; ++i)
            {
                RangePrefabs[i].SetActive(false);
            }
        }
        // Dead stops Update from restarting ChaseCor, and StopAllCoroutines ends any charge in
        // progress.
        if (CurHP <= 0)
        {
            status = Status.Dead;
            StopAllCoroutines();
            StartCoroutine(EnemyDeadCor());
        }
    }
    IEnumerator EnemyDeadCor()
    {
        // Integer Random.Range excludes 100, so KeyChance acts as a percentage: a value of 25
        // drops a key on 25 of the 100 results.
        if (Random.Range(0, 100) < GameManager.instance.KeyChance)
        {
            GameManager.instance.GetKeyEffect(gameObject);
        }
        GetComponent<Collider>().enabled = false;
        GameManager.instance.EnemyOneDead(gameObject);
        _ani.SetInteger("animation", 4);
        IsRotationStop = true;
        RangeEffect.SetActive(false);
        for (int i = 0; i < RangePrefabs.Length; ++i)
        {
            RangePrefabs[i].SetActive(false);
        }
        for (int i = 0; i < AttackPrefabs.Length; ++i)
        {
            AttackPrefabs[i].SetActive(false);
        }
        _rb.isKinematic = false;
        TrailEffect.SetActive(true);
        // Knockback pointing away from the player, flattened to the ground and scaled by
        // 40/Friction; Friction 0.5 gives a starting speed of 80, which Update's decay then slows.
        Vector3 vec3temp2 = (transform.position - Player.transform.position).normalized * (40 / Friction);
        vec3temp2.y = 0;
        Speed = vec3temp2;
        BackMove();
        // After 0.3 seconds of knockback comes the white flash, and the object deactivates one
        // second after death.
        yield return new WaitForSeconds(0.3f);
        MakeCharWhite();
        yield return new WaitForSeconds(0.7f);
        gameObject.SetActive(false);
    }
}
