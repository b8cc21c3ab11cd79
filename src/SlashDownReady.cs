/*
 * Shows a warning marker for the slash, then launches the SlashDownAttack projectile from its own
 * position and rotation. Awake hands the projectile its damage, a speed of 30, this object as the
 * Parent to return to, and the ready time; OnEnable restores the sprite colors and restarts the
 * grow tween. When the effect reaches full scale the projectile is detached, scaled to 3 and
 * enabled, both sprites turn clear, and this object deactivates 0.1 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SlashDownReady : MonoBehaviour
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
        AttackEffect.GetComponent<SlashDownAttack>().damage = Damage;
        AttackEffect.GetComponent<SlashDownAttack>().Parent = gameObject;
        AttackEffect.GetComponent<SlashDownAttack>().Speed = 30;
        AttackEffect.GetComponent<SlashDownAttack>().AttackReadyTimer = AttackReadyTimer;
    }
    void OnEnable()
    {
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;
        // Starting at (1,0,1) means the tween to scale 1 only grows Y, unlike the other ready
        // markers, which start from zero.
        ReadyEffect.transform.localScale = Vector3.right + Vector3.forward;
        StartCoroutine(AttackReadyCor());
    }
    IEnumerator AttackReadyCor()
    {
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1.0f, AttackReadyTimer).OnComplete(() =>
        {
            AttackEffect.transform.position = transform.position;
            AttackEffect.transform.rotation = transform.rotation;
            AttackEffect.transform.SetParent(null);
            AttackEffect.transform.localScale = 3 * Vector3.one;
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
