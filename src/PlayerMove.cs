using System.Collections;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero. Moves with the UIManager joystick, swings the sword every AttackTime / 10 s, takes
/// damage (shields first), and runs the revive / death flow with GameManager.
/// Animator "animation": 0 idle, 1 run, 2 swing, 3 dead, 4 portal, 5 victory.
/// </summary>
public class PlayerMove : ObjectStatus
{
    public static PlayerMove instance;

    [Header("Scene")]
    // Child with SwordEffect and its trigger collider, in front of the hero.
    public GameObject Sword;
    // Fill image of the HPMyScript bar (a child of that bar).
    public Image HPBarFill;

    [Header("Move")]
    // Replaced by DataManager.PlayerDatas[0] when that entry is filled in.
    public float MaxSpeed = 10f;
    // Speed gained per frame toward the joystick direction (Friction is also per frame).
    public float Accelerate = 1f;
    // Seconds the joystick is ignored after a hit.
    public float CannotMoveTimer = 0.3f;

    [HideInInspector] public float Damage;
    [HideInInspector] public float ElectricPower;
    [HideInInspector] public int SwordPower;
    // "Stamina time" of the lobby's SP upgrade: the time of ten sword swings (3 s at level 0).
    [HideInInspector] public float AttackTime;
    const int SwingsPerStamina = 10;
    [HideInInspector] public bool isDead;
    // Set while a boss push wave carries the hero.
    [HideInInspector] public bool IsCatch;

    Rigidbody _rb;
    Animator _ani;
    Vector3 swordScale;
    float attackTimer;
    float swingTimer;
    float cannotMoveTimer;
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
        // Same formulas as the lobby's upgrade texts: attack 10+10L, HP 100+50L, 3-2L/(20+L) s.
        Damage = 10f + 10f * data.AttackLevel;
        MaxHP = 100f + 50f * data.HPLevel;
        CurHP = MaxHP;
        AttackTime = 3f - 2f * data.SPLevel / (20f + data.SPLevel);
        if (data.PlayerDatas != null && data.PlayerDatas.Length > 0 && data.PlayerDatas[0].MaxSpeed > 0f)
        {
            MaxSpeed = data.PlayerDatas[0].MaxSpeed;
            Accelerate = data.PlayerDatas[0].Accelerate;
            Friction = data.PlayerDatas[0].Friction;
            CannotMoveTimer = data.PlayerDatas[0].CannotMoveTimer;
        }
    }

    void Update()
    {
        Vector3 dir = UIManager.instance.JoystickDir;
        dir.y = 0f;
        cannotMoveTimer -= Time.deltaTime;
        bool isMove = dir.magnitude > 0.1f && !IsCatch && cannotMoveTimer <= 0f;
        if (isMove)
        {
            dir.Normalize();
            Speed = Vector3.MoveTowards(Speed, dir * MaxSpeed, Accelerate);
            transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, 0f);
        }
        else
        {
            Speed *= 1f - Friction;
        }

        // The sword swings on its own; re-enabling SwordEffect opens its hit window (3 frames)
        // and clears its list of enemies already hit.
        float swingTime = AttackTime / SwingsPerStamina;
        attackTimer += Time.deltaTime;
        swingTimer -= Time.deltaTime;
        if (attackTimer >= swingTime)
        {
            attackTimer = 0f;
            swingTimer = swingTime * 0.5f;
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

    public void ChangeAnimator(int index)
    {
        _ani.SetInteger("animation", index);
    }

    /// <summary>
    /// Hit by a projectile, an effect or an enemy (src). A buff shield takes the hit first.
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
            // Three charges; each one used hides one shield (the last visual goes with the last).
            gm.buffShieldInt--;
            if (gm.buffShieldInt < gm.buffShield.Length)
            {
                gm.buffShield[gm.buffShieldInt].SetActive(false);
            }
            cameraMove.CameraShake(0.1f, 0.2f, 30);
            return;
        }
        CurHP -= _damage;
        if (CurHP < 0f)
        {
            CurHP = 0f;
        }
        ChangeHPBarImage();
        cameraMove.CameraShake(0.2f, 0.5f, 30);
        MMVibrationManager.Haptic(HapticTypes.LightImpact, false);
        // Short push away from the source; the joystick is ignored meanwhile.
        Vector3 back = transform.position - src.transform.position;
        back.y = 0f;
        Speed = back.normalized * MaxSpeed;
        cannotMoveTimer = CannotMoveTimer;
        if (CurHP <= 0f && isRevived)
        {
            // One revive per run: the revive panel's buttons stay locked after it was used.
            PlayerDead();
        }
        else if (CurHP <= 0f)
        {
            // The game pauses behind the revive panel; ReviveGetReward or ReviveNoBtnClick resume.
            isDead = true;
            Speed = Vector3.zero;
            _rb.velocity = Vector3.zero;
            enabled = false;
            Time.timeScale = 0f;
            gm.RevivePanelOn();
        }
    }

    /// <summary>
    /// Stage end: stops moving, swinging and being carried, and hides the joystick. Works while
    /// disabled and keeps the current animation.
    /// </summary>
    public void EndInit()
    {
        Speed = Vector3.zero;
        _rb.velocity = Vector3.zero;
        attackTimer = 0f;
        swingTimer = 0f;
        IsCatch = false;
        Sword.SetActive(false);
        UIManager.instance.JoystickBack.SetActive(false);
    }

    public void PlayerRevive()
    {
        isRevived = true;
        CurHP = MaxHP;
        isDead = false;
        cannotMoveTimer = 0f;
        ChangeAnimator(0);
        ChangeHPBarImage();
        HPBarFill.GetComponentInParent<HPMyScript>().HPBarInit();
    }

    /// <summary>
    /// Revive declined: death pose, buffs and camera off, then the lose panel. The wait runs on
    /// GameManager because this script is disabled now.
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
        {
            Camera.main.GetComponent<CameraMove>().CameraShake(0.1f, 0.2f, 30);
        }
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
