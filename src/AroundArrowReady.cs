/*
 * Runs one warning marker of the boss's ring attack. On each enable it restores its colors and
 * grows the ready effect over AttackReadyTimer seconds. When the growth ends it launches the
 * linked arrow from one unit above its own position, hides its sprites and deactivates itself a
 * tenth of a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AroundArrowReady : MonoBehaviour
{
    public float AttackReadyTimer;

    [SerializeField]
    GameObject ReadyEffect;
    [SerializeField]
    GameObject AttackEffect;

    public float Damage;

    Color ori_color;
    Color ori_color1;
    void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        // A zero y scale flattens the ready effect, and the tween in AttackReadyCor grows it to
        // one.
        ReadyEffect.transform.localScale = Vector3.right + Vector3.forward;
    }
    void OnEnable()
    {
        // The boss sets Damage after Instantiate, which may come after Awake.
        AttackEffect.GetComponent<AroundArrowAttack>().damage = Damage;

        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;
        ReadyEffect.transform.localScale = Vector3.right + Vector3.forward;
        StartCoroutine(AttackReadyCor());
    }
    void OnDisable()
    {
        // A marker switched off before its timer ends fires nothing.
        ReadyEffect.transform.DOKill();
    }
    IEnumerator AttackReadyCor()
    {
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(Vector3.one, AttackReadyTimer).OnComplete(()=>{
            // Unparenting lets the arrow keep flying after this marker is deactivated.
            AttackEffect.transform.SetParent(null);
            AttackEffect.transform.position = transform.position+Vector3.up;
            AttackEffect.GetComponent<AroundArrowAttack>().Speed = 30f;
            AttackEffect.SetActive(true);
            GetComponent<SpriteRenderer>().color = Color.clear;
            ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;
            // StartCoroutine cannot run on an inactive object, so the timed deactivation is
            // skipped if the marker was switched off meanwhile.
            if(gameObject.activeInHierarchy)
                StartCoroutine(DeActiveCor());
        });
        yield return null;
    }
    IEnumerator DeActiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        this.gameObject.SetActive(false);
    }
}
