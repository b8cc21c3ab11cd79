/*
 * Shows a push marker whose inner sprite grows in height over AttackReadyTimer. When it is full,
 * the marker releases the push attack at its own position and switches itself off 0.1 s later.
 * Awake links the attack back to this marker, and each enable passes on the current Damage, resets
 * the sprites and starts the tween again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PushReady : MonoBehaviour
{
    [SerializeField] GameObject AttackEffect;
    [SerializeField] GameObject subAttackEffect;
    public float AttackReadyTimer;
    public float Damage;
    [SerializeField] GameObject ReadyEffect;
    Color ori_color;
    Color ori_color1;
    void Awake(){
        ori_color=GetComponent<SpriteRenderer>().color;
        ori_color1=ReadyEffect.GetComponent<SpriteRenderer>().color;
        // Y scale 0 with x and z at 1: the tween to scale 1 grows only the height.
        ReadyEffect.transform.localScale=Vector3.right+Vector3.forward;
        // Gives the attack a link back to this marker.
        AttackEffect.GetComponent<PushAttack>().Parent=gameObject;
    }
    void OnEnable(){
        // The boss sets Damage after Instantiate, which may come after Awake.
        AttackEffect.GetComponent<PushAttack>().Damage=Damage;
        subAttackEffect.GetComponent<PushSubAttack>().Damage=Damage;
        GetComponent<SpriteRenderer>().color=ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color=ori_color1;
        ReadyEffect.transform.localScale=Vector3.right+Vector3.forward;
        StartCoroutine(AttackReadyCor());
    }
    void OnDisable(){
        // A marker switched off before its timer ends fires nothing.
        ReadyEffect.transform.DOKill();
    }

    IEnumerator AttackReadyCor(){
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1,AttackReadyTimer).OnComplete(()=>{
            // The rotation is reset while the attack is still a child, so it matches the marker
            // when detached.
            AttackEffect.transform.localRotation=Quaternion.identity;
            AttackEffect.transform.position=transform.position;
            AttackEffect.transform.SetParent(null);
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
