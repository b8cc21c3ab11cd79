/*
 * Runs one circular area attack. Each time it is enabled it detaches from its owner and uses
 * DOTween to grow a warning sprite from zero to full scale over AttackReadyTimer seconds. When the
 * tween ends it arms its trigger, releases AttackEffect into the world, optionally spawns an
 * ExplosionRemain carrying the same damage, and clears its sprites. A tenth of a second later it
 * reparents itself under its owner and deactivates, ready to be enabled again. Damage and the boss
 * flag are fixed once in Awake.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EnemyCircleAttack : MonoBehaviour
{
    /// <summary>
    /// Read when the grow tween starts, so a value set before SetActive(true) applies to that
    /// attack.
    /// </summary>
    public float AttackReadyTimer;

    [SerializeField]
    GameObject ReadyEffect;
    Collider _collider;
    [SerializeField]
    GameObject AttackEffect;
    [SerializeField]
    AI _ai;
    [SerializeField]
    GameObject RemainEffect;
    GameObject RemainEffectTemp;
    BossMove _bossMove;
    float Damage;
    bool IsBoss;
    Color ori_color;
    Color ori_color1;
    void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        _collider = GetComponent<Collider>();
        _collider.enabled = false;
        ReadyEffect.transform.localScale = Vector3.zero;
        // With no AI assigned, the attack belongs to a boss. GetComponentInParent must then find a
        // BossMove, because it is read here and again in DeActiveCor.
        if (_ai != null)
        {
            Damage = _ai.Damage;
            IsBoss = false;
        }
        else
        {
            IsBoss = true;
            _bossMove = GetComponentInParent<BossMove>();
            Damage = _bossMove.Damage;
        }
    }
    void OnEnable()
    {
        // Detaching keeps the telegraph fixed in place while the owner moves or turns during the
        // wind-up; DeActiveCor restores the parent.
        transform.SetParent(null);
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;
        _collider.enabled = false;
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.localScale = Vector3.zero;
        StartCoroutine(AttackReadyCor());
    }
    private void OnDisable()
    {
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        StopAllCoroutines();
        ReadyEffect.transform.localScale = Vector3.zero;
        GetComponent<SpriteRenderer>().color = Color.clear;
        ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;
    }
    IEnumerator AttackReadyCor()
    {
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1f, AttackReadyTimer).OnComplete(() =>
        {
            _collider.enabled = true;
            AttackEffect.SetActive(true);
            AttackEffect.transform.SetParent(null);
            if (RemainEffect != null)
            {
                RemainEffectTemp = Instantiate(RemainEffect, transform.position, Quaternion.Euler(-90, 0, 0));
                RemainEffectTemp.GetComponent<ExplosionRemain>().Damage = Damage;
            }
            GetComponent<SpriteRenderer>().color = Color.clear;
            ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;
            // Unity cannot start a coroutine on an inactive object, so the reparent-and-hide step
            // is skipped if the tween completes after the object was switched off.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(DeActiveCor());
            }
        });
        yield return null;
    }
    IEnumerator DeActiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        if (IsBoss)
        {
            transform.SetParent(_bossMove.transform);
        }
        else
        {
            transform.SetParent(_ai.transform);
        }
        gameObject.SetActive(false);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage, gameObject);
        }
    }
}
