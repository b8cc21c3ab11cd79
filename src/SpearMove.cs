/*
 * Drives an enemy that walks toward Player, stops within Range and shows RangeEffect while a
 * charge bar fills over AttackCoolTime. When the bar fills, the enemy lunges at speed 80. After
 * each enable, Update starts ChaseCor once, turns the enemy toward the player, decays Speed and
 * ends a lunge once friction has slowed it. OnCollisionEnter damages the player at most once per
 * lunge while IsAttack holds. Lethal damage replaces ChaseCor with EnemyDeadCor, which knocks the
 * body back and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpearMove : AI {
    public enum AttackState
    {
        // 창 찌르기
        Normal,
        // 돌기
        Whirlwind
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
    /// When set, facing keeps following the player during a charge, and the lunge is re-aimed at
    /// the player when it fires; otherwise it goes where the player stood when the charge began.
    /// </summary>
    public bool IsChase;

    [Header("Level")]
    public AttackState Level;
    /// <summary>
    /// All entries are enabled 0.1 s into each lunge; for Whirlwind, the first must carry a
    /// WhirldWind.
    /// </summary>
    public GameObject[] AttackPrefabs;

    bool IsRotationStop;
    /// <summary>
    /// True from lunge start until the lunge slows down or hits the player; OnCollisionEnter checks
    /// it.
    /// </summary>
    bool IsAttack;

    float AttackBetweenTimertemp;

    Vector3 vec3temp;
    /// <summary>
    /// Lunge direction, taken toward the player on the first frame of a charge.
    /// </summary>
    Vector3 AttackDir;

    Status status;

    /// <summary>
    /// Gives the WhirldWind its owner so that its Start can read this enemy's Damage.
    /// </summary>
    private void Awake()
    {
        switch (Level)
        {
            case AttackState.Whirlwind:
                {
                    AttackPrefabs[0].GetComponent<WhirldWind>().parnet_Enemy = gameObject;
                    break;
                }
        }
    }

    private void OnEnable()
    {
        CurHP = MaxHP;
        IsAttack = false;
        IsRotationStop = false;
        AttackBetweenTimertemp = 0;

        BulletTimerTemp = 0;
        _color = Color.white;
        _color.a = 0.2f;
        // Death switched the collider off.
        GetComponent<Collider>().enabled = true;

        status = Status.Moving;
    }

    private void Update()
    {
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

        // IsChase lets the facing follow the player even while charging.
        if ((!IsGetHit && !IsAttackReady && !IsRotationStop) || (IsAttackReady && IsChase))
        {
            vec3temp = transform.position - Player.transform.position;
            vec3temp.y = Mathf.Atan2(vec3temp.x, vec3temp.z) * Mathf.Rad2Deg + 180;
            vec3temp.x = 0;
            vec3temp.z = 0;
            transform.rotation = Quaternion.Euler(vec3temp);
        }
        Speed *= (1 - Friction);

        // A lunge ends when friction has slowed it to speed 1 or below. The body then turns
        // kinematic again. Its effect marks the lunge, as a hit on the player clears IsAttack.
        if(AttackEffect.activeSelf && Speed.magnitude <= 1)
        {
            IsAttack = false;
            AttackEffect.SetActive(false);
            _rb.isKinematic = true;
        }
    }

    IEnumerator ChaseCor()
    {
        while (true)
        {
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

            if (Range > Vector3.Distance(transform.position, Player.transform.position) || (IsAttackReady))
            {
                if (!IsGetHit)
                {
                    if (!IsAttackReady)
                    {
                        _ani.SetInteger("animation", 0);
                        Speed = Vector3.zero;
                        vec3temp = transform.position - Player.transform.position;
                        // Unless IsChase refreshes it when the lunge fires, AttackDir keeps this
                        // mage-to-player direction from charge start.
                        AttackDir = -vec3temp;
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
                                    RangeEffect.GetComponent<EnemyStraightAttack>().AttackReadyTimer = AttackCoolTime;
                                    RangeEffect.SetActive(true);
                                    break;
                                }
                            case AttackState.Whirlwind:
                                {
                                    // Whirlwind prepares the warning exactly as Normal does.
                                    RangeEffect.GetComponent<EnemyStraightAttack>().AttackReadyTimer = AttackCoolTime;
                                    RangeEffect.SetActive(true);
                                    break;
                                }
                        }
                    }

                    BulletTimerTemp += Time.deltaTime;

                    CooltimeImage.fillAmount = BulletTimerTemp / AttackCoolTime;

                    _color.a = 0.2f + 0.8f * BulletTimerTemp / AttackCoolTime;
                    CooltimeImage.color = _color;

                    // 공격을 함
                    if (BulletTimerTemp > AttackCoolTime)
                    {
                        _ani.SetInteger("animation", 2);
                        BulletTimerTemp = 0;
                        AttackBetweenTimertemp = 0;

                        if (IsChase)
                        {
                            AttackDir = Player.transform.position - transform.position;
                        }
                        AttackDir.y = 0;
                        AttackDir.Normalize();
                        // The lunge speed of 80 decays by (1 - Friction) each frame; with Friction
                        // 0.1 it drops to 1 or below after 42 frames, when Update ends the lunge.
                        Speed = AttackDir * 80;
                        BackMove();

                        IsAttack = true;
                        _rb.isKinematic = false;
                        RangeEffect.SetActive(false);

                        // AttackPrefabs and AttackEffect appear 0.1 s after the lunge starts, and
                        // Update's lunge-end check waits until AttackEffect is active.
                        yield return new WaitForSeconds(0.1f);

                        for (int i = 0; i < AttackPrefabs.Length; i++)
                        {
                            AttackPrefabs[i].SetActive(true);
                        }
                        AttackEffect.SetActive(true);
                        
                        CooltimeImage.fillAmount = 0;
                        _color.a = 0.2f;
                        CooltimeImage.color = _color;
                        IsAttackReady = false;

                        // 공격준비 해제
                        _ani.SetInteger("animation", 0);
                    }
                }
            }
            else if (!IsGetHit && !IsAttackReady)
            {
                _ani.SetInteger("animation", 1);
                Speed = targetDir * MaxSpeed;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Only contact during a lunge counts, and clearing IsAttack limits it to one hit per lunge.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Player") && IsAttack)
        {
            PlayerMove _playerMove = Player.GetComponent<PlayerMove>();
            _playerMove.PlayerGetDamage(Damage, gameObject);
            IsAttack = false;
        }
    }

    /// <summary>
    /// Once IsEndure reaches Indurance, only RangeEffect is hidden; AttackPrefabs are left as they
    /// are.
    /// </summary>
    public override void EnemyGetDamageChild(float _damage)
    {
        CurHP -= _damage;
        if (IsEndure >= Indurance)
        {
            RangeEffect.SetActive(false);
        }

        if (CurHP <= 0)
        {
            status = Status.Dead;

            StopAllCoroutines();
            StartCoroutine(EnemyDeadCor());
        }
    }

    IEnumerator EnemyDeadCor()
    {
        if (Random.Range(0, 100) < GameManager.instance.KeyChance)
        {
            GameManager.instance.GetKeyEffect(gameObject);
        }

        GetComponent<Collider>().enabled = false;
        GameManager.instance.EnemyOneDead(gameObject);

        _ani.SetInteger("animation", 4);
        IsRotationStop = true;
        IsAttackReady = false;
        _rb.isKinematic = false;
        TrailEffect.SetActive(true);
        RangeEffect.SetActive(false);

        // The knock-back size is 4 / Friction, so Friction 0.2 gives 20.
        Vector3 back_pos_dir = (transform.position - Player.transform.position).normalized * (4 / Friction);
        back_pos_dir.y = 0;
        Speed = back_pos_dir;

        BackMove();
        yield return new WaitForSeconds(0.3f);

        MakeCharWhite();
        yield return new WaitForSeconds(0.7f);
        gameObject.SetActive(false);
    }
}
