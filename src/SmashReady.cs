/*
 * Shows a ground warning marker whose inner effect grows from zero to full scale over
 * AttackReadyTimer, then places and enables the SmashDownAttack effect at this position. Awake
 * saves the starting sprite colors and passes Damage to that attack; each enable restores the
 * colors and restarts the tween. After firing, both sprites turn clear and the object deactivates
 * 0.1 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SmashReady : MonoBehaviour
{
    [SerializeField]
    private GameObject AttackEffect;
    public float AttackReadyTimer;
    public float Damage;
    public Vector3 Dir;
    [SerializeField]
    private GameObject ReadyEffect;
    private Color ori_color;
    private Color ori_color1;
    private void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale = Vector3.zero;
        AttackEffect.GetComponent<SmashDownAttack>().damage = Damage;
    }
    void OnEnable()
    {
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;
        ReadyEffect.transform.localScale = Vector3.zero;
        StartCoroutine(AttackReadyCor());
    }
    IEnumerator AttackReadyCor()
    {
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1.0f, AttackReadyTimer).OnComplete(() =>
        {
            // Unparenting keeps the attack active and in place when this marker deactivates, since
            // a child would be switched off with it.
            AttackEffect.transform.position = transform.position;
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);
            GetComponent<SpriteRenderer>().color = Color.clear;
            ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;
            if (gameObject.activeInHierarchy)
                StartCoroutine(DeActiveCor());
        });
        yield return null;
    }
    IEnumerator DeActiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        gameObject.SetActive(false);
    }
}
