/*
 * Shows a black-hole warning. It detaches from its parent, grows its fill over AttackReadyTimer,
 * then launches the HoleAttack projectile 200 units above itself, hides its sprites and turns off
 * after 0.1 s. Disabling it at any point rewinds the tween, stops its coroutines and clears its
 * sprites, so a warning cut short launches nothing.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoleReady : MonoBehaviour
{
    public float AttackReadyTimer;

    [SerializeField]
    GameObject ReadyEffect;

    [SerializeField]
    GameObject AttackEffect;

    public float Damage;

    Color ori_color;
    Color ori_color1;

    private void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale = Vector3.zero;
        // This warning is saved inactive and first switched on by the boss's BlackHoleCor, so
        // Awake runs after SkillInitCor has assigned Damage.
        AttackEffect.GetComponent<HoleAttack>().Damage = Damage;
    }
    private void OnEnable()
    {
        // Detached so it stays where BlackHoleCor placed it.
        transform.SetParent(null);
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;

        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.localScale = Vector3.zero;
        // Switches off any previous projectile before a new warning begins.
        AttackEffect.SetActive(false);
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
        ReadyEffect.transform.DOScale(1f, AttackReadyTimer).OnComplete(() =>
        {
            AttackEffect.transform.SetParent(null);
            // Placed 200 units above the warning. A rotation y of 90 matches the base rotation
            // HoleAttack keeps while falling.
            AttackEffect.transform.position = transform.position + Vector3.up * 200;
            AttackEffect.transform.rotation = Quaternion.Euler(0, 90, 0);
            AttackEffect.SetActive(true);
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
