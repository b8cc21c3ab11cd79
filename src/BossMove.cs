/*
 * Holds the health, special-gauge and movement state shared by boss subclasses and ties it to the
 * boss health UI in GameManager. OnEnable registers the boss, scales HP, attack interval and
 * damage by stage, binds the fill images, then starts a coroutine that adds one SP per second.
 * Subclasses steer by writing Speed, which FixedUpdate copies to the Rigidbody each physics step.
 * BossGetDamage lowers HP, and at zero or below BossDead hides the UI, stops the coroutines,
 * freezes the body, plays the death animation, fades the mesh and reports the win.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BossMove : MonoBehaviour
{
    #region BasicStatus

    [Header("Basic Status")]
    public float MaxHP;

    public float MaxSP;
    [HideInInspector]
    public float CurHP;
    [HideInInspector]
    public float CurSP;
    public float MaxSpeed;
    public Vector3 Speed;

    public float AttackBetweenTimer;
    public float Damage;

    public Animator _ani;
    [HideInInspector]
    public GameObject Player;

    public SkinnedMeshRenderer _material;

    Rigidbody _rb;
    Image HPFillImage;//체력바 이미지
    Image SPFillImage;//mp바 이미지
    #endregion

    private void Awake()
    {
        Player = GameManager.instance.Player;
        _rb = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        GameManager.instance.EnemyList.Add(gameObject);
        GameManager.instance.EnemyCount++;
        Speed = Vector3.zero;

        // Stage scaling uses StageIndex + 1. For index 0 this gives 1000 HP, an interval of 2 -
        // 1/11 ≈ 1.91 s and 15 damage. The interval approaches 1 s as stages rise.
        MaxHP = (DataManager.instance.StageIndex + 1) * 1000;
        AttackBetweenTimer = 2.0f - ((DataManager.instance.StageIndex + 1) / (DataManager.instance.StageIndex + 1 + 10.0f));
        Damage = (DataManager.instance.StageIndex + 1) * 15;

        CurHP = MaxHP;
        CurSP = 0.0f;
        GameManager.instance.BossHPObj.SetActive(true);
        GameManager.instance.BossHPObj.GetComponent<HPBossScript>().bossObj = gameObject;
        HPFillImage = GameManager.instance.BossHPFillImage;
        SPFillImage = GameManager.instance.BossSPFillImage;
        SPFillImage.fillAmount = CurSP / MaxSP;

        StartCoroutine(SPPlusCor());
       
    }

    /// <summary>
    /// CurSP keeps rising past MaxSP here. BossSpear reads it with &gt;= and resets it to zero.
    /// </summary>
    IEnumerator SPPlusCor()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            CurSP++;
            SPFillImage.fillAmount = CurSP / MaxSP;
        }
    }

    private void FixedUpdate()
    {
        _rb.velocity = Speed;
    }
    public void BossGetDamage(float damage)
    {
        // Hits are ignored once the player is dead. Otherwise the bar tweens over 0.2 s to the new
        // HP ratio.
        if (PlayerMove.instance.isDead)
            return;
        CurHP -= damage;
        HPFillImage.DOFillAmount(CurHP / MaxHP, 0.2f);

        GameManager.instance.EnemyGetHit(gameObject);

        if (CurHP <= 0.0f)
        {
            BossDead();
        }
    }

    private void BossDead()
    {
        GameManager.instance.BossHPObj.SetActive(false);
        GameManager.instance.EnemyList.Remove(gameObject);
        GetComponent<Collider>().enabled = false;
        StopAllCoroutines();
        Speed = Vector3.zero;
        // FixedUpdate stops with the script, so the body is halted here.
        _rb.velocity = Vector3.zero;
        enabled = false;
        _ani.SetInteger("animation", 4);
        // This stops the player's running routines at the moment of the win.
        Player.GetComponent<PlayerMove>().StopAllCoroutines();
        _material.material.DOColor(Color.black, 1.0f).OnComplete(() =>
        {
            _material.material.SetFloat("_Mode", 2.0f);
            _material.material.DOFade(0.0f, 1.0f);
        });
        _material.material.DOFloat(1.0f, "_Metallic", 1.0f)
            .OnComplete(() =>
            {
                _material.material.DOFloat(0.0f, "_Metallic", 1.0f);
            });
        GameManager.instance.BossWin();
    }
    public virtual void BossDeadChild()
    {
        
    }
}
