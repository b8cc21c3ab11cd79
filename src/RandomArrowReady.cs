/*
 * Runs one falling-arrow warning marker. On enable it detaches from its parent, restores its
 * colors and grows the ready effect from zero over AttackReadyTimer seconds. It then launches its
 * arrow from high above and deactivates 0.1 seconds later. OnDisable kills the tween and the
 * coroutines and clears the sprites, so a marker switched off early launches nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RandomArrowReady : MonoBehaviour
{
    public float AttackReadyTimer;

    [SerializeField]
    GameObject ReadyEffect;
    [SerializeField]
    GameObject AttackEffect;

    [HideInInspector]
    public float Damage;

    Color ori_color;
    Color ori_color1;
    void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale = Vector3.zero;
    }

    void OnEnable()
    {
        // The boss sets Damage after Instantiate, which may come after Awake.
        AttackEffect.GetComponent<RandomArrowAttack>().Damage = Damage;
        // Detaching keeps the world position the boss set and stops the marker from following the
        // boss.
        transform.SetParent(null);
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.localScale = Vector3.zero;
        StartCoroutine(AttackReadyCor());
    }
    void OnDisable()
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
        ReadyEffect.transform.DOScale(Vector3.one, AttackReadyTimer).OnComplete(()=>{
            AttackEffect.transform.SetParent(null);
            // The spawn sits 100 units back on x and 100*sqrt 3 units up, on the 60 degree line
            // the arrow follows down to this marker.
            AttackEffect.transform.position = transform.position + Vector3.left * 100 + Vector3.up * 100 * Mathf.Sqrt(3);
            AttackEffect.transform.rotation = Quaternion.Euler(0, 0, 30f);
            AttackEffect.SetActive(true);
            GetComponent<SpriteRenderer>().color = Color.clear;
            ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;
            // StartCoroutine cannot run on an inactive object, so the timed deactivation is
            // skipped if the marker is already off.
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
