using System.Collections;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero. Runs the way the UIManager joystick points, swings the sword at an enemy in reach once
/// his stamina time has passed, takes damage (shields first), and runs the revive / death flow with
/// GameManager. Animator "animation": 0 idle, 1 run, 2 swing, 3 dead, 4 portal, 5 victory.
/// </summary>
public class PlayerMove : ObjectStatus
{
    public static PlayerMove instance;

    // Child with SwordEffect and its trigger collider, in front of the hero.
    public GameObject Sword;
    // Fill image of the HPMyScript bar.
    public Image HPBarFill;
    // Distance from the hero at which an enemy is struck by the sword (at SwordPower 0).
    public float AttackRange = 4.5f;

    [HideInInspector] public float Damage;
    [HideInInspector] public float ElectricPower;
    [HideInInspector] public int SwordPower;
    // The lobby's "stamina time" (SP upgrade): seconds the hero needs after a swing before the next.
    [HideInInspector] public float AttackTime;
    [HideInInspector] public bool isDead;
    // Set while a boss push wave carries the hero.
    [HideInInspector] public bool IsCatch;

    const float SwingPoseTime = 0.3f;
    Rigidbody _rb;
    Animator _ani;
    Vector3 swordScale;
    float maxSpeed, accelerate, cannotMoveTime;
    float attackTimer, swingTimer, cannotMoveTimer;
    bool isRevived;

    void Awake()
    {
        // Stats are set here, not in Start: GameManager disables this script in its Awake and the
        // first buff can be granted before the first enable.
        instance = this;
        _rb = GetComponent<Rigidbody>();
        _ani = GetComponentInChildren<Animator>();
        swordScale = Sword.transform.localScale;
        DataManager data = DataManager.instance;
        // The lobby's upgrade texts: attack 10+10L, HP 100+50L, stamina 3-2L/(20+L) s.
        Damage = 10f + 10f * data.AttackLevel;
        MaxHP = 100f + 50f * data.HPLevel;
        CurHP = MaxHP;
        AttackTime = 3f - 2f * data.SPLevel / (20f + data.SPLevel);
        attackTimer = AttackTime;
        DataManager.PlayerData move = data.PlayerDatas[0];
        maxSpeed = move.MaxSpeed;
        accelerate = move.Accelerate;
        Friction = move.Friction;
        cannotMoveTime = move.CannotMoveTimer;
    }

    void Update()
    {
        Vector3 dir = UIManager.instance.JoystickDir;
        cannotMoveTimer -= Time.deltaTime;
        swingTimer -= Time.deltaTime;
        attackTimer += Time.deltaTime;
        bool isMove = dir.magnitude > 0.1f && !IsCatch && cannotMoveTimer <= 0f;
        if (isMove)
        {
            dir.Normalize();
            // Accelerate is per frame, as Friction is.
            Speed = Vector3.MoveTowards(Speed, dir * maxSpeed, accelerate);
            if (swingTimer <= 0f)
                Face(dir);
        }
        else
        {
            Speed *= 1f - Friction;
        }
        GameObject target = attackTimer >= AttackTime ? EnemyInReach() : null;
        if (target != null)
        {
            // Re-enabling SwordEffect opens its 3-frame hit window and clears its list of enemies hit.
            attackTimer = 0f;
            swingTimer = SwingPoseTime;
            Face(target.transform.position - transform.position);
            Sword.SetActive(false);
            Sword.SetActive(true);
        }
        ChangeAnimator(swingTimer > 0f ? 2 : isMove ? 1 : 0);
    }

    void FixedUpdate()
    {
        // A push wave carrying the hero sets his position itself.
        Speed.y = 0f;
        _rb.velocity = IsCatch ? Vector3.zero : Speed;
    }

    void Face(Vector3 dir)
    {
        transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, 0f);
    }

    GameObject EnemyInReach()
    {
        // The sword-size buff lengthens the reach as it enlarges the sword.
        float reach = AttackRange * (1f + 0.25f * SwordPower);
        GameObject result = null;
        foreach (GameObject enemy in GameManager.instance.EnemyList)
        {
            Vector3 d = enemy.transform.position - transform.position;
            d.y = 0f;
            if (enemy.activeInHierarchy && d.magnitude <= reach)
            {
                reach = d.magnitude;
                result = enemy;
            }
        }
        return result;
    }

    public void ChangeAnimator(int index)
    {
        _ani.SetInteger("animation", index);
    }

    /// <summary>
    /// Hit by a projectile, an effect or an enemy (src). A shield of the shield buff takes the hit
    /// instead, one shield per hit.
    /// </summary>
    public void PlayerGetDamage(float _damage, GameObject src)
    {
        // No damage while dead or out of play (cut scenes, stage clear: the script is disabled).
        if (isDead || !enabled)
            return;
        CameraMove cameraMove = Camera.main.GetComponent<CameraMove>();
        GameManager gm = GameManager.instance;
        if (gm.buffShieldInt > 0)
        {
            gm.buffShieldInt--;
            gm.buffShield[gm.buffShieldInt].SetActive(false);
            cameraMove.CameraShake(0.1f, 0.2f, 30);
            return;
        }
        CurHP -= _damage;
        if (CurHP < 0f)
            CurHP = 0f;
        ChangeHPBarImage();
        cameraMove.CameraShake(0.2f, 0.5f, 30);
        MMVibrationManager.Haptic(HapticTypes.LightImpact, false);
        // Pushed away from the source; the joystick is ignored meanwhile.
        Vector3 back = transform.position - src.transform.position;
        back.y = 0f;
        Speed = back.normalized * maxSpeed;
        cannotMoveTimer = cannotMoveTime;
        if (CurHP > 0f)
            return;
        if (isRevived)
        {
            // One revive per stage: ReviveGetReward leaves the revive panel's buttons locked.
            PlayerDead();
            return;
        }
        // The game pauses behind the revive panel; ReviveGetReward or ReviveNoBtnClick resume it.
        isDead = true;
        enabled = false;
        Speed = Vector3.zero;
        _rb.velocity = Vector3.zero;
        Time.timeScale = 0f;
        gm.RevivePanelOn();
    }

    /// <summary>
    /// Stage end: stops moving, swinging and being carried. Works while disabled and keeps the
    /// current animation (GameManager hides the joystick).
    /// </summary>
    public void EndInit()
    {
        Speed = Vector3.zero;
        _rb.velocity = Vector3.zero;
        swingTimer = 0f;
        IsCatch = false;
        Sword.SetActive(false);
    }

    public void PlayerRevive()
    {
        isRevived = true;
        isDead = false;
        CurHP = MaxHP;
        cannotMoveTimer = 0f;
        ChangeAnimator(0);
        ChangeHPBarImage();
    }

    /// <summary>
    /// Revive declined (or a second death): death pose, buffs and camera off, then the lose panel.
    /// The wait runs on GameManager because this script is disabled.
    /// </summary>
    public void PlayerDead()
    {
        isDead = true;
        enabled = false;
        Speed = Vector3.zero;
        _rb.velocity = Vector3.zero;
        ChangeAnimator(3);
        GameManager.instance.PlayerDeadEffectOff();
        Camera.main.GetComponent<CameraMove>().DeadCamera();
        UIManager.instance.JoystickBack.SetActive(false);
        GameManager.instance.StartCoroutine(LosePanelCor());
    }

    IEnumerator LosePanelCor()
    {
        yield return new WaitForSeconds(1.5f);
        GameManager.instance.LosePanel();
    }

    public void ChangeHPBarImage()
    {
        HPBarFill.fillAmount = CurHP / MaxHP;
    }

    /// <summary>
    /// Each sword-power buff makes the sword (and its hit zone) 25% larger.
    /// </summary>
    public void WeaponSizeChange()
    {
        Sword.transform.localScale = swordScale * (1f + 0.25f * SwordPower);
    }

    /// <summary>
    /// Every weapon hit counts in the combo; sword hits (isSword) also shake the camera.
    /// </summary>
    public void AttackEffect(bool isSword)
    {
        GameManager.instance.UIComboTexting();
        if (isSword)
            Camera.main.GetComponent<CameraMove>().CameraShake(0.1f, 0.2f, 30);
    }

    /// <summary>
    /// A sword hit re-launches the lightning buff from the hero once its last chain has ended.
    /// </summary>
    public void SwordNormalAttack()
    {
        GameObject electric = GameManager.instance.electricEffect;
        if (ElectricPower > 0f && !electric.activeSelf)
        {
            electric.transform.position = transform.position;
            electric.SetActive(true);
        }
    }
}
