using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Base of every normal enemy (ArcherMove, MageMove, KnightMove, SpearMove, Enemy0).
/// The subclasses own Awake/OnEnable/Update and the charge/attack loop; this base finds the
/// player, moves the body by Speed, and turns hits into damage, stagger and knockback.
/// </summary>
public class AI : ObjectStatus
{
    [Header("Status")]
    public float Damage;
    public float MaxSpeed;
    public float Range;
    // Pause between two attacks, and charge time of one attack (both set from MonsterCSV).
    public float AttackBetweenTimer;
    public float AttackCoolTime;
    // Endure threshold; GameManager scales the prefab value at spawn.
    public float Indurance;

    [Header("Effect")]
    public GameObject TrailEffect;
    public GameObject AttackEffect;
    public GameObject RangeEffect;

    [HideInInspector] public GameObject HPBar;
    [HideInInspector] public Image CooltimeImage;
    [HideInInspector] public float BulletTimerTemp;
    // Damage taken since the last stagger; a stagger happens once it reaches Indurance.
    [HideInInspector] public float IsEndure;
    [HideInInspector] public bool IsGetHit;
    [HideInInspector] public bool IsAttackReady;
    [HideInInspector] public Color _color;
    [HideInInspector] public Rigidbody _rb;
    [HideInInspector] public Animator _ani;
    [HideInInspector] public GameObject Player;

    const float GetHitTime = 0.3f;
    float getHitTimer;

    protected void Start()
    {
        Player = GameManager.instance.Player;
        _rb = GetComponent<Rigidbody>();
        _ani = GetComponentInChildren<Animator>();
        // The HP bar was handed over by GameManager.EnemySpawn right after Instantiate: park it
        // off screen until HPScript places it above this enemy.
        if (HPBar != null)
        {
            HPBar.GetComponent<HPScript>().HPBarInit();
        }
    }

    protected void FixedUpdate()
    {
        // A kinematic body ignores velocity, so it is moved by hand: the spear walks kinematic
        // after a lunge, and a charging enemy has Speed zero anyway.
        if (_rb.isKinematic)
        {
            transform.position += Speed * Time.fixedDeltaTime;
        }
        else
        {
            _rb.velocity = Speed;
        }
    }

    protected void LateUpdate()
    {
        // The knockback state ends after GetHitTime; the subclasses then steer again.
        if (IsGetHit)
        {
            getHitTimer -= Time.deltaTime;
            if (getHitTimer <= 0f)
            {
                IsGetHit = false;
            }
        }
    }

    /// <summary>
    /// Entry for every player weapon (sword, spinning sword, lightning, dragon missile).
    /// </summary>
    public void EnemyGetDamage(float _damage)
    {
        // A dead enemy ignores further hits, so EnemyDeadCor and EnemyOneDead run only once.
        if (CurHP <= 0f || PlayerMove.instance.isDead)
            return;
        GameManager.instance.EnemyGetHit(gameObject);
        IsEndure += _damage;
        // The subclass lowers CurHP, tests IsEndure against Indurance and starts its death.
        EnemyGetDamageChild(_damage);
        if (IsEndure >= Indurance)
        {
            IsEndure = 0f;
            if (CurHP > 0f)
            {
                Stagger();
            }
        }
    }

    public virtual void EnemyGetDamageChild(float _damage)
    {
        CurHP -= _damage;
    }

    /// <summary>
    /// Cancels the charge and pushes the enemy away from the player for GetHitTime.
    /// </summary>
    void Stagger()
    {
        IsGetHit = true;
        getHitTimer = GetHitTime;
        IsAttackReady = false;
        BulletTimerTemp = 0f;
        CooltimeImage.fillAmount = 0f;
        _color.a = 0.2f;
        CooltimeImage.color = _color;
        if (RangeEffect != null)
        {
            RangeEffect.SetActive(false);
        }
        // Speed keeps (1 - Friction) per frame, so a push v slides about v / (60 * Friction): 2 units here.
        Vector3 back = (transform.position - Player.transform.position).normalized * (120f * Friction);
        Speed = back;
        BackMove();
    }

    /// <summary>
    /// Starts the slide given by the Speed just set: the body turns dynamic and gets that velocity
    /// at once; Update's friction then slows it down.
    /// </summary>
    public void BackMove()
    {
        Speed.y = 0f;
        _rb.isKinematic = false;
        _rb.velocity = Speed;
    }

    /// <summary>
    /// Death flash: every skinned mesh glows white over 0.3 s.
    /// </summary>
    public void MakeCharWhite()
    {
        foreach (SkinnedMeshRenderer r in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            r.material.DOColor(Color.white, "_EmissionColor", 0.3f);
        }
    }
}
