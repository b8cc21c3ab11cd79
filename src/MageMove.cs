/*
 * Drives an enemy that walks toward Player until it is within Range, then stops, turns kinematic
 * and charges an attack. The charge places RangeEffect and RangePrefabs around the player in a
 * layout chosen by Level. After each enable, Update starts ChaseCor once, except for Dummy, which
 * starts Idle. Update also keeps the enemy facing the player and decays Speed. ChaseCor loops
 * through a rest, then either the approach or the charge, and resets when the charge bar fills.
 * Lethal damage replaces ChaseCor with EnemyDeadCor, which knocks the body back and deactivates it
 * one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MageMove : AI {

    /// <summary>
    /// Selects how RangeEffect and RangePrefabs are laid out when a charge starts; Awake and
    /// ChaseCor both switch on it.
    /// </summary>
    public enum AttackState
    {
        // 성형 폭발
        Normal,
        // 칼 모양
        Cross,
        // 직선형
        Straight,
        // 부채꼴
        Fan,
        // 빠른 6개 생성
        Fast,
        // 플레이어 추적
        Remain,
        // 가만히 있으며 공격 방패로 공격
        Dummy
    }

    // 몬스터의 상태
    enum Status
    {
        Idle,
        Moving,
        Chase,
        Runaway,
        Dead
    }

    /// <summary>
    /// Read in Awake, so it must be set before the object wakes; Cross and Straight also need
    /// RangePrefabs at their scene positions then.
    /// </summary>
    [Header("Level")]
    public AttackState Level;
    /// <summary>
    /// Fan indexes entries 0 to 3, so it needs at least four; Normal and Remain never touch these
    /// objects.
    /// </summary>
    public GameObject[] RangePrefabs;

    /// <summary>
    /// Per-prefab offsets from RangeEffect; left null for levels other than Cross, Straight and
    /// Fan, which are the only ones that read it.
    /// </summary>
    Vector3[] RangePrefabsOriPos;

    /// <summary>
    /// Unit XZ vector perpendicular to the mage-to-player line, used by Fan.
    /// </summary>
    Vector3 range_Dir_temp;

    /// <summary>
    /// True during the rest between attacks and after firing; it freezes the facing update in
    /// Update.
    /// </summary>
    bool IsRotationStop;
    /// <summary>
    /// Seconds spent in the current rest; firing resets it to 0, so the next loop waits the full
    /// AttackBetweenTimer again.
    /// </summary>
    float AttackBetweenTimertemp;

    Vector3 vec3temp;

    /// <summary>
    /// Length of the current charge bar: AttackCoolTime minus the setup waits already spent before
    /// the bar starts filling.
    /// </summary>
    float AttackCooltimeTemp;

    /// <summary>
    /// Private, so only this class changes it; only Moving and Chase make Update act.
    /// </summary>
    Status status;

    /// <summary>
    /// For Cross and Straight, records each prefab's scene offset from RangeEffect; for Fan, only
    /// allocates the array, which is filled at attack time.
    /// </summary>
    private void Awake()
    {
        switch(Level)
        {
            case AttackState.Cross:
                {
                    RangePrefabsOriPos = new Vector3[RangePrefabs.Length];
                    for (int i = 0; i < RangePrefabs.Length; i++)
                    {
                        // Cross later adds these offsets to the moved RangeEffect, so the pattern
                        // keeps its scene layout; Straight overwrites them on every attack.
                        RangePrefabsOriPos[i] = RangePrefabs[i].transform.position - RangeEffect.transform.position;
                    }
                    break;
                }
            case AttackState.Straight:
                {
                    RangePrefabsOriPos = new Vector3[RangePrefabs.Length];
                    for (int i = 0; i < RangePrefabs.Length; i++)
                    {
                        RangePrefabsOriPos[i] = RangePrefabs[i].transform.position - RangeEffect.transform.position;
                    }
                    break;
                }
            case AttackState.Fan:
                {
                    RangePrefabsOriPos = new Vector3[RangePrefabs.Length];
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Resets health, timers, physics and the charge bar on each activation, so an object switched
    /// off by EnemyDeadCor starts fresh when re-enabled.
    /// </summary>
    private void OnEnable()
    {
        CurHP = MaxHP;
        IsRotationStop = false;
        AttackBetweenTimertemp = 0;

        BulletTimerTemp = 0;
        _color = Color.white;
        // The bar's alpha starts at 0.2, and ChaseCor ramps it to 1.0 over a charge.
        _color.a = 0.2f;
        // Death switched the collider off, and a death mid-charge left IsAttackReady set.
        GetComponent<Collider>().enabled = true;
        IsAttackReady = false;

        // Nothing in this class moves a Dummy out of Idle before death, so ChaseCor never runs for
        // it.
        if(Level != AttackState.Dummy)
        {
            status = Status.Moving;
        }
        else
        {
            status = Status.Idle;
        }
    }

    private void Update()
    {
        // Moving or Chase restarts ChaseCor and drops to Idle at once, so the coroutine starts
        // only once rather than every frame.
        switch (status)
        {
            case Status.Moving:
                {
                    status = Status.Idle;
                    StopAllCoroutines();
                    StartCoroutine(ChaseCor());
                    break;
                }
            case Status.Chase:
                {
                    status = Status.Idle;
                    StopAllCoroutines();
                    StartCoroutine(ChaseCor());
                    break;
                }
            case Status.Idle:
                {
                    // 대기 중
                    break;
                }
            case Status.Runaway:
                {

                    break;
                }
            case Status.Dead:
                {

                    break;
                }
        }

        // Faces the player unless hit, charging or resting. Example: with the player 5 units along
        // +z, vec3temp is (0,0,-5), Atan2(0,-5) is 180°, and adding 180 gives 360°, which faces
        // +z.
        if (!IsGetHit && !IsAttackReady && !IsRotationStop)
        {
            vec3temp = transform.position - Player.transform.position;
            vec3temp.y = Mathf.Atan2(vec3temp.x, vec3temp.z) * Mathf.Rad2Deg + 180;
            vec3temp.x = 0;
            vec3temp.z = 0;
            transform.rotation = Quaternion.Euler(vec3temp);
        }
        // Speed keeps a (1 - Friction) share each frame, so Friction 0.1 leaves 90%; while
        // walking, ChaseCor sets it afresh every frame.
        Speed *= ( 1 - Friction );        
    }

    /// <summary>
    /// Runs one pass per frame: rest for AttackBetweenTimer seconds, then either walk toward the
    /// player or advance the charge, resetting when the bar is full.
    /// </summary>
    IEnumerator ChaseCor()
    {
        while (true)
        {
            // IsRotationStop is raised only after the first yield, so a rest of zero length never
            // freezes rotation.
            while (AttackBetweenTimer > AttackBetweenTimertemp)
            {
                AttackBetweenTimertemp += Time.deltaTime;
                yield return null;
                IsRotationStop = true;
            }

            IsRotationStop = false;

            // 타겟을 향하는 노말 벡터 구하기
            Vector3 targetDir = (Player.transform.position - transform.position);
            targetDir.y = 0;
            targetDir.Normalize();

            // IsAttackReady keeps a started charge running even after the player leaves Range.
            if (Range > Vector3.Distance(transform.position, Player.transform.position) || (IsAttackReady))
            {
                // While hit, the charge pauses and BulletTimerTemp does not advance.
                if (!IsGetHit)
                {
                    // On the first frame of a charge: stop, snap to face the player, go kinematic
                    // and place the objects for Level.
                    if (!IsAttackReady)
                    {
                        _ani.SetInteger("animation", 0);
                        Speed = Vector3.zero;
                        vec3temp = transform.position - Player.transform.position;
                        vec3temp.y = Mathf.Atan2(vec3temp.x, vec3temp.z) * Mathf.Rad2Deg + 180;
                        vec3temp.x = 0;
                        vec3temp.z = 0;
                        transform.rotation = Quaternion.Euler(vec3temp);
                        _rb.isKinematic = true;

                        IsAttackReady = true;

                        switch (Level)
                        {
                            case AttackState.Normal:
                                {
                                    // Integer Random.Range returns -5 to 4, so RangeEffect lands
                                    // on one of 10 by 10 whole-unit offsets around the player.
                                    RangeEffect.transform.position = Player.transform.position + Random.Range(-5, 5) * Vector3.right + Random.Range(-5, 5) * Vector3.forward;
                                    RangeEffect.GetComponent<EnemyCircleAttack>().AttackReadyTimer = AttackCoolTime;
                                    RangeEffect.SetActive(true);
                                    AttackCooltimeTemp = AttackCoolTime;
                                    break;
                                }
                            case AttackState.Cross:
                                {
                                    RangeEffect.transform.position = Player.transform.position + Random.Range(-5, 5) * Vector3.right + Random.Range(-5, 5) * Vector3.forward;
                                    RangeEffect.GetComponent<EnemyCircleAttack>().AttackReadyTimer = AttackCoolTime;
                                    // Prefabs left over from the previous attack are switched off
                                    // before the new layout is placed.
                                    for (int i = 0; i < RangePrefabs.Length; i++)
                                    {
                                        RangePrefabs[i].GetComponent<EnemyCircleAttack>().AttackReadyTimer = AttackCoolTime;
                                        RangePrefabs[i].SetActive(false);
                                    }
                                    RangeEffect.SetActive(true);
                                    yield return new WaitForSeconds(0.2f);
                                    // A hit during the 0.2 s wait skips placing the cross prefabs,
                                    // but the charge still continues.
                                    if (!IsGetHit)
                                    {
                                        for (int i = 0; i < RangePrefabs.Length; i++)
                                        {
                                            RangePrefabs[i].transform.position = RangeEffect.transform.position + RangePrefabsOriPos[i];
                                            RangePrefabs[i].SetActive(true);
                                        }
                                    }
                                    // Subtracts the 0.2 s already spent; for example,
                                    // AttackCoolTime 2 gives a 1.8 s bar.
                                    AttackCooltimeTemp = AttackCoolTime - 0.2f;
                                    break;
                                }
                            case AttackState.Straight:
                                {
                                    RangeEffect.transform.position = Player.transform.position + Random.Range(-5, 5) * Vector3.right + Random.Range(-5, 5) * Vector3.forward;
                                    RangeEffect.GetComponent<EnemyCircleAttack>().AttackReadyTimer = AttackCoolTime;
                                    for (int i = 0; i < RangePrefabs.Length; i++)
                                    {
                                        RangePrefabs[i].GetComponent<EnemyCircleAttack>().AttackReadyTimer = AttackCoolTime;
                                        RangePrefabs[i].SetActive(false);
                                    }

                                    RangeEffect.SetActive(true);

                                    for (int i = 0; i < RangePrefabs.Length; i++)
                                    {
                                        yield return new WaitForSeconds(0.2f);
                                        if (IsGetHit)
                                        {
                                            break;
                                        }
                                        // Prefab i goes 6*(i+1) units from RangeEffect along the
                                        // mage-to-player direction, so three prefabs sit at 6, 12
                                        // and 18, one every 0.2 s; a hit stops the rest from
                                        // appearing.
                                        RangePrefabsOriPos[i] = (Player.transform.position - transform.position).normalized * 6 * (i + 1);
                                        RangePrefabs[i].transform.position = RangeEffect.transform.position + RangePrefabsOriPos[i] ;
                                        RangePrefabs[i].SetActive(true);
                                    }
                                    // For example, three prefabs with AttackCoolTime 2 give 2 -
                                    // 0.6 = 1.4 s.
                                    AttackCooltimeTemp = AttackCoolTime - 0.2f * RangePrefabs.Length;
                                    break;
                                }
                            case AttackState.Fan:
                                {
                                    RangeEffect.transform.position = Player.transform.position + Random.Range(-5, 5) * Vector3.right + Random.Range(-5, 5) * Vector3.forward;
                                    RangeEffect.GetComponent<EnemyCircleAttack>().AttackReadyTimer = AttackCoolTime;
                                    for (int i = 0; i < RangePrefabs.Length; i++)
                                    {
                                        RangePrefabs[i].GetComponent<EnemyCircleAttack>().AttackReadyTimer = AttackCoolTime;
                                        RangePrefabs[i].SetActive(false);
                                    }

                                    RangeEffect.SetActive(true);

                                    yield return new WaitForSeconds(0.2f);
                                    if (!IsGetHit)
                                    {
                                        // 플레이어 방향 직선을 구하고 이에 수직인 벡터 구하기
                                        range_Dir_temp.x = -(Player.transform.position - transform.position).z;
                                        range_Dir_temp.z = (Player.transform.position - transform.position).x;
                                        range_Dir_temp.y = 0;
                                        range_Dir_temp.Normalize();

                                        RangePrefabsOriPos[0] = range_Dir_temp * 6;
                                        RangePrefabs[0].transform.position = RangeEffect.transform.position + RangePrefabsOriPos[0];
                                        RangePrefabs[0].SetActive(true);
                                        RangePrefabsOriPos[1] = range_Dir_temp * -6;
                                        RangePrefabs[1].transform.position = RangeEffect.transform.position + RangePrefabsOriPos[1];
                                        RangePrefabs[1].SetActive(true);

                                        yield return new WaitForSeconds(0.2f);
                                        if (!IsGetHit)
                                        {
                                            RangePrefabsOriPos[2] = range_Dir_temp * 12;
                                            RangePrefabs[2].transform.position = RangeEffect.transform.position + RangePrefabsOriPos[2];
                                            RangePrefabs[2].SetActive(true);
                                            RangePrefabsOriPos[3] = range_Dir_temp * -12;
                                            RangePrefabs[3].transform.position = RangeEffect.transform.position + RangePrefabsOriPos[3];
                                            RangePrefabs[3].SetActive(true);
                                        }
                                    }
                                    // Two 0.2 s waits were spent, so 0.4 s is removed.
                                    AttackCooltimeTemp = AttackCoolTime - 0.4f;
                                    break;
                                }
                            case AttackState.Fast:
                                {
                                    RangeEffect.transform.position = Player.transform.position + Random.Range(-5, 5) * Vector3.right + Random.Range(-5, 5) * Vector3.forward;
                                    RangeEffect.GetComponent<EnemyCircleAttack>().AttackReadyTimer = AttackCoolTime;
                                    for (int i = 0; i < RangePrefabs.Length; i++)
                                    {
                                        RangePrefabs[i].GetComponent<EnemyCircleAttack>().AttackReadyTimer = AttackCoolTime;
                                        RangePrefabs[i].SetActive(false);
                                    }

                                    RangeEffect.SetActive(true);

                                    for (int i = 0; i < RangePrefabs.Length; i++)
                                    {
                                        yield return new WaitForSeconds(0.2f);
                                        if (IsGetHit)
                                        {
                                            break;
                                        }
                                        RangePrefabs[i].transform.position = Player.transform.position + Random.Range(-5, 5) * Vector3.right + Random.Range(-5, 5) * Vector3.forward;
                                        RangePrefabs[i].SetActive(true);
                                    }
                                    // As in Straight, one 0.2-second wait passes per prefab; each
                                    // warning is randomly placed around the player's current
                                    // position.
                                    AttackCooltimeTemp = AttackCoolTime - 0.2f * RangePrefabs.Length;
                                    break;
                                }
                            case AttackState.Remain:
                                {
                                    // Places only RangeEffect, exactly as Normal does.
                                    RangeEffect.transform.position = Player.transform.position + Random.Range(-5, 5) * Vector3.right + Random.Range(-5, 5) * Vector3.forward;
                                    RangeEffect.GetComponent<EnemyCircleAttack>().AttackReadyTimer = AttackCoolTime;
                                    RangeEffect.SetActive(true);
                                    AttackCooltimeTemp = AttackCoolTime;
                                    break;
                                }
                        }
                    }

                    BulletTimerTemp += Time.deltaTime;

                    // Progress runs from 0 to AttackCooltimeTemp; halfway gives a fill of 0.5 and
                    // an alpha of 0.2 + 0.4 = 0.6.
                    CooltimeImage.fillAmount = BulletTimerTemp / AttackCooltimeTemp;

                    _color.a = 0.2f + 0.8f * BulletTimerTemp / AttackCooltimeTemp;
                    CooltimeImage.color = _color;

                    // Fires: restores physics, resets both timers so the next loop rests again,
                    // freezes facing, and after 0.1 s clears the bar and IsAttackReady.
                    if (BulletTimerTemp > AttackCooltimeTemp)
                    {
                        _ani.SetInteger("animation", 2);
                        _rb.isKinematic = false;
                        BulletTimerTemp = 0;
                        AttackBetweenTimertemp = 0;

                        IsRotationStop = true;

                        yield return new WaitForSeconds(0.1f);

                        CooltimeImage.fillAmount = 0;
                        _color.a = 0.2f;
                        CooltimeImage.color = _color;
                        IsAttackReady = false;

                        // 공격준비 해제
                        _ani.SetInteger("animation", 0);
                    }
                }
            }
            else if(!IsGetHit && !IsAttackReady)
            {
                // When out of range and neither hit nor charging: play the walk animation and move
                // toward the player at MaxSpeed, flattened to XZ.
                _ani.SetInteger("animation", 1);
                Speed = targetDir * MaxSpeed;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Once IsEndure reaches Indurance, every placed object is hidden; at zero HP or below, the
    /// chase gives way to the death sequence.
    /// </summary>
    public override void EnemyGetDamageChild(float _damage)
    {
        CurHP -= _damage;
        if (IsEndure >= Indurance)
        {
            RangeEffect.SetActive(false);
            for (int i = 0; i < RangePrefabs.Length; i++)
            {
                RangePrefabs[i].SetActive(false);
            }
        }

        if (CurHP <= 0)
        {
            status = Status.Dead;

            // Halts ChaseCor, including a charge paused in one of its waits, before EnemyDeadCor
            // starts.
            StopAllCoroutines();
            StartCoroutine(EnemyDeadCor());
        }
    }

    /// <summary>
    /// Rolls a key drop, disables the collider, reports the death, hides all placed objects, knocks
    /// the body away from the player and switches it off after one second.
    /// </summary>
    IEnumerator EnemyDeadCor()
    {
        // Integer Random.Range(0, 100) yields 0 to 99, so a KeyChance of 30 passes for 30 of the
        // 100 values.
        if (Random.Range(0, 100) < GameManager.instance.KeyChance)
        {
            GameManager.instance.GetKeyEffect(gameObject);
        }

        GetComponent<Collider>().enabled = false;
        GameManager.instance.EnemyOneDead(gameObject);

        _ani.SetInteger("animation", 4);
        IsRotationStop = true;
        RangeEffect.SetActive(false);

        for (int i = 0; i < RangePrefabs.Length; i++)
        {
            RangePrefabs[i].SetActive(false);
        }

        _rb.isKinematic = false;

        TrailEffect.SetActive(true);
        // Knock-back runs along XZ away from the player with size 40 / Friction, so Friction 0.2
        // gives 200; the per-frame decay in Update then slows it.
        Vector3 back_pos_dir = (transform.position - Player.transform.position).normalized * (40 / Friction);
        back_pos_dir.y = 0;
        Speed = back_pos_dir;

        BackMove();
        // The 0.3 s and 0.7 s waits add up to one second before the object is switched off.
        yield return new WaitForSeconds(0.3f);

        MakeCharWhite();
        yield return new WaitForSeconds(0.7f);
        // Deactivating lets a later activation rerun OnEnable.
        gameObject.SetActive(false);
    }
}
