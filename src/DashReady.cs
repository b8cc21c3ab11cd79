/*
 * Shows a dash warning whose fill grows over AttackReadyTimer. It then switches on the DashAttack
 * hitbox, hides its own sprites and turns itself off 0.1 s later. Colors captured in Awake are
 * restored on every enable so the object can be reused.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DashReady : MonoBehaviour
{

    [SerializeField]
    GameObject AttackEffect;
    public float AttackReadyTimer;
    public float Damage;

    [SerializeField]
    GameObject ReadyEffect;

    Color ori_color;
    Color ori_color1;

    private void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale = Vector3.zero;
        // Copied once, so DashAttack gets the Damage value present when Awake runs, and later
        // changes here don't reach it.
        AttackEffect.GetComponent<DashAttack>().Damage = Damage;
    }
    private void OnEnable()
    {
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;

        // Starts at (1, 0, 1), so the tween to scale 1 only grows the local y axis.
        ReadyEffect.transform.localScale = Vector3.right + Vector3.forward;
        StartCoroutine(AttackReadyCor());
    }
    private void OnDisable()
    {
        // A warning switched off before its timer ends starts no dash.
        ReadyEffect.transform.DOKill();
    }

    IEnumerator AttackReadyCor()
    {
        ReadyEffect.transform.DORewind();
        // Clears any tween left on the fill so only one completion callback fires.
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1f, AttackReadyTimer).OnComplete(() =>
       {
           AttackEffect.SetActive(true);
           GetComponent<SpriteRenderer>().color = Color.clear;
           ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;
           // A coroutine can't start on an inactive object, so the delayed switch-off is skipped
           // if the warning is already off.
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
