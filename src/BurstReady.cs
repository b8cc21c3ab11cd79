/*
 * Shows a growing ring for the burst skill, then releases 20 shards from its centre and hides
 * itself. The shards are built as children in Start. When the ring tween finishes, each shard is
 * detached, placed at the centre and turned on, and then this object switches off 0.1 s later.
 * OnDisable kills the tween, so a marker switched off early releases nothing.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BurstReady : MonoBehaviour
{
    public float AttackReadyTimer;
    [SerializeField] GameObject ReadyEffect;
    [SerializeField] GameObject AttackPrefab;
    GameObject[] AttackEffect;
    [HideInInspector]public float Damage;
    Color ori_color;
    Color ori_color1;

    void Awake(){
        ori_color=GetComponent<SpriteRenderer>().color;
        ori_color1=ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale=Vector3.zero;
    }
    void OnEnable(){
        
        GetComponent<SpriteRenderer>().color=ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color=ori_color1;
        // Clears any leftover scale tween from the last use before the ring is reset to zero.
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.localScale=Vector3.zero;
        StartCoroutine(AttackReadyCor());
    }
    void Start()
    {
        // On first activation, Start runs after OnEnable has begun the tween, but the tween
        // finishes later, so the array exists by then.
        AttackEffect=new GameObject[4*5];
        for(int i=0;i<AttackEffect.Length;i++){
            AttackEffect[i]=Instantiate(AttackPrefab,transform);
            // Damage is copied only once, here, so it must be set before this object is first
            // turned on.
            AttackEffect[i].GetComponent<BurstAttack>().Damage=Damage;
            AttackEffect[i].SetActive(false);
        }
    }
    void OnDisable(){
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        StopAllCoroutines();
        ReadyEffect.transform.localScale=Vector3.zero;
        GetComponent<SpriteRenderer>().color=Color.clear;
        ReadyEffect.GetComponent<SpriteRenderer>().color=Color.clear;
    }
    IEnumerator AttackReadyCor(){
        
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1,AttackReadyTimer).OnComplete(()=>{
            for(int i=0;i<AttackEffect.Length;i++){
                
                // Shards are detached so they move freely and stay alive when this marker turns
                // off.
                AttackEffect[i].transform.SetParent(null);
                AttackEffect[i].transform.position=transform.position;
                AttackEffect[i].SetActive(true);
            }
            GetComponent<SpriteRenderer>().color=Color.clear;
            ReadyEffect.GetComponent<SpriteRenderer>().color=Color.clear;
            // A coroutine can't be started on an inactive object, so this is skipped when the
            // object is already off.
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
