/*
 * Telegraphs and delivers a fan-shaped melee hit. The ReadyEffect grows from zero to full scale
 * over AttackReadyTimer seconds; then the trigger collider turns on and the object deactivates 0.1
 * seconds later, which bounds how long a hit can land. OnTriggerEnter damages the player only when
 * IsInRange puts them within 45 degrees of the owner's facing, so whatever the collider's shape,
 * only a 90-degree wedge hurts. The owner is found among the parents in Awake, with AI preferred
 * over BossMove.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EnemySwordAttack : MonoBehaviour
{
    public float AttackReadyTimer;

    [SerializeField]
    GameObject ReadyEffect;
    Collider _collider;
    AI _ai;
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
        _ai = GetComponentInParent<AI>();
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
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;
        _collider.enabled = false;
        ReadyEffect.transform.localScale = Vector3.zero;
        StartCoroutine(AttackReadyCor());
    }
    private void OnDisable()
    {
        StopAllCoroutines();
        ReadyEffect.transform.localScale = Vector3.zero;
    }
    IEnumerator AttackReadyCor()
    {
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1f, AttackReadyTimer).OnComplete(() =>
        {
            _collider.enabled = true;
            GetComponent<SpriteRenderer>().color = Color.clear;
            ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;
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
        gameObject.SetActive(false);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && IsInRange(other.transform))//각도 내에 있는지
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage, gameObject);
        }
    }
    bool IsInRange(Transform _Tr)
    {
        Vector3 toTarget = _Tr.position - transform.position;
        float angle;
        if (IsBoss)
        {
            // Example: owner yaw 90 and player directly along +X gives Atan2(1,0) = 90, so (90 -
            // 90 + 720) % 360 = 0, which is in range. The +720 keeps the operand positive, so %
            // never yields a negative angle.
            angle = (Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg - _bossMove.transform.rotation.eulerAngles.y + 720) % 360;
        }
        else
        {
            angle = (Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg - _ai.transform.rotation.eulerAngles.y + 720) % 360;
        }
        // The accepted wedge is centred on the owner's forward and wraps around 0/360.
        if (angle < 45 || angle > 315) return true;//원하는 각도 내에 있다.
        else return false;//없음
    }
}
