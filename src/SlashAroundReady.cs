/*
 * Shows a growing marker for the round slash and then switches on the slash attack. Awake copies
 * damage and timer into the attack once. Each enable resets the sprites and the attack's rotation
 * and starts a scale tween over AttackReadyTimer. When the tween ends, it turns on the attack,
 * hides the sprites and switches itself off 0.1 s later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SlashAroundReady : MonoBehaviour
{
    [SerializeField] GameObject AttackEffect;
    public float AttackReadyTimer;
    public float Damage;
    [SerializeField] GameObject ReadyEffect;
    Color ori_color;
    Color ori_color1;
    void Awake(){
        ori_color=GetComponent<SpriteRenderer>().color;
        ori_color1=ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale=Vector3.zero;
        // These values are copied once, in Awake, so later changes to Damage or AttackReadyTimer
        // never reach the attack.
        AttackEffect.GetComponent<SlashAroundAttack>().damage=Damage;
        AttackEffect.GetComponent<SlashAroundAttack>().timer=AttackReadyTimer;
    }
    void OnEnable(){
        GetComponent<SpriteRenderer>().color=ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color=ori_color1;
        ReadyEffect.transform.localScale=Vector3.zero;
        // Resets the start angle, because the attack adds 180° to its current rotation each time
        // it is turned on.
        AttackEffect.transform.localRotation=Quaternion.Euler(new Vector3(-90,0,90));
        StartCoroutine(AttackReadyCor());
    }

    IEnumerator AttackReadyCor(){
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1,AttackReadyTimer).OnComplete(()=>{
            AttackEffect.SetActive(true);
            GetComponent<SpriteRenderer>().color=Color.clear;
            ReadyEffect.GetComponent<SpriteRenderer>().color=Color.clear;
            if(gameObject.activeInHierarchy)
            StartCoroutine(DeActiveCor());
        });
        yield return null;
    }
    IEnumerator DeActiveCor(){
        yield return new WaitForSeconds(0.1f);
        gameObject.SetActive(false);

    }
}
