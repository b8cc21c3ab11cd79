/*
 * Shows a warning for an arrow volley. After a linear fill over AttackReadyTimer it hides its
 * sprites and fires the AttackEffect arrows in six waves half a second apart. Each wave is a ring
 * of evenly spaced arrows turned 10 degrees from the last, and the object turns itself off once
 * the waves are done. Disabling it rewinds the tween and stops its coroutines, which also ends a
 * volley partway through.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UltArrow : MonoBehaviour
{
    public float AttackReadyTimer;

    [SerializeField]
    private GameObject ReadyEffect;
    public GameObject[] AttackEffect;

    [HideInInspector]
    public float Damage;

    Color ori_color;
    Color ori_color1;

    private void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale = Vector3.zero;
    }
    private void OnEnable()
    {
        // Detached so the volley fires from where the warning was placed.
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
        ReadyEffect.transform.DOScale(1f, AttackReadyTimer).SetEase(Ease.Linear).OnComplete(() =>
        {
            StartCoroutine(AttackCor());
        });

        yield return null;
    }
    IEnumerator AttackCor()
    {
        GetComponent<SpriteRenderer>().color = Color.clear;
        ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;

        // Arrows per wave, where wave j uses the block of the array starting at j*Length/6.
        int attacksize = AttackEffect.Length / 6;
        for (int j = 0; j < 6; j++)
        {
            for (int a = 0; a < attacksize; a++)
            {
                AttackEffect[j * AttackEffect.Length / 6 + a].transform.SetParent(null);
                AttackEffect[j * AttackEffect.Length / 6 + a].transform.position = transform.position;
                // The term a*6*360/Length spreads a wave over a full circle. With 36 arrows, wave
                // 0 fires at 0, 60, ..., 300 degrees and wave 1 at 10, 70, ..., 310.
                AttackEffect[j * AttackEffect.Length / 6 + a].transform.rotation = Quaternion.Euler(-90f, 0f, a * 6f * 360f / AttackEffect.Length + j * 10);
                AttackEffect[j * AttackEffect.Length / 6 + a].GetComponent<UltArrowAttack>().Dir = AttackEffect[j * AttackEffect.Length / 6 + a].transform.rotation.eulerAngles;
                AttackEffect[j * AttackEffect.Length / 6 + a].SetActive(true);
            }
            // Six waves take about 3 s before the 0.1 s switch-off delay.
            yield return new WaitForSeconds(0.5f);
        }

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(DeActiveCor());
        }
    }
    IEnumerator DeActiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        gameObject.SetActive(false);
    }
}
