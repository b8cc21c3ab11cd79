/*
 * Shows a straight-line attack warning and nothing more. The ReadyEffect starts flattened and is
 * tweened to full size over AttackReadyTimer seconds. Then both sprites are cleared and the object
 * switches itself off 0.1 seconds later. It has no collider or damage; KnightMove arms separate
 * StraightAttack objects with the damage.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EnemyStraightAttack : MonoBehaviour
{
    public float AttackReadyTimer;

    [SerializeField]
    GameObject ReadyEffect;
    Color ori_color;
    Color ori_color1;
    void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        // X and Z stay at 1 and Y starts at 0, so DOScale(1f) stretches the warning along local Y
        // only.
        ReadyEffect.transform.localScale = Vector3.right + Vector3.forward;
    }
    void OnEnable()
    {
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;
        ReadyEffect.transform.localScale = Vector3.right + Vector3.forward;
        StartCoroutine(AttackReadyCor());
    }

    IEnumerator AttackReadyCor()
    {
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1f, AttackReadyTimer).OnComplete(() =>
        {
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
}
