/*
 * Shows a growing warning marker for a big meteor strike and then releases the strike. OnEnable
 * detaches the marker to world space, restores its colours and starts a scale tween from zero over
 * AttackReadyTimer. When the tween completes, the attack effect is placed above and to the left
 * and activated, and the marker turns clear and deactivates 0.1 s later. OnDisable kills the tween
 * and coroutines and leaves both sprites clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MeteorReady : MonoBehaviour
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
    private void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale = Vector3.zero;
        AttackEffect.GetComponent<MeteorBigAttack>().Damage = Damage;
    }
    private void OnEnable()
    {
        transform.SetParent(null);
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;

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


        ReadyEffect.transform.DOScale(1.0f, AttackReadyTimer)
            .OnComplete(() =>
            {
                AttackEffect.transform.SetParent(null);
                // The offset is 30 left and 30√3 ≈ 52 up, a point 60 units from the marker at 60
                // degrees above the horizontal.
                AttackEffect.transform.position = transform.position + Vector3.left * 30.0f + Vector3.up * 30.0f * Mathf.Sqrt(3.0f);
                AttackEffect.SetActive(true);
                GetComponent<SpriteRenderer>().color = Color.clear;
                ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;

                // Unity refuses to start coroutines on an inactive object, so the delayed
                // deactivation starts only while the marker is still live.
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
