/*
 * A warning with no attack of its own. Each enable restores its stored colors and grows the fill
 * from zero to full over AttackReadyTimer. The warning then hides its sprites and turns off 0.1 s
 * later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpreadReady : MonoBehaviour
{
    public float AttackReadyTimer;

    [SerializeField]
    private GameObject ReadyEffect;

    Color ori_color;
    Color ori_color1;

    private void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale = Vector3.zero;
    }
    private void OnEnable()
    {
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;

        ReadyEffect.transform.localScale = Vector3.zero;
        StartCoroutine(AttackReadyCor());
    }
    private void OnDisable()
    {
        // Cancels a pending switch-off so a re-enabled warning starts fresh.
        StopAllCoroutines();
        ReadyEffect.transform.localScale = Vector3.zero;
    }
    IEnumerator AttackReadyCor() 
    {
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1f, AttackReadyTimer).OnComplete(()=> 
        {
            GetComponent<SpriteRenderer>().color = Color.clear;
            ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;
            // Needed because a coroutine can't start on an inactive object.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(DeActiveCor());
            }
        } );

        yield return null;
    }
    IEnumerator DeActiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        gameObject.SetActive(false);
    }
}
