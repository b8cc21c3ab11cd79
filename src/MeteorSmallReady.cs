/*
 * Shows a warning marker for a small meteor and launches the meteor at the same moment. OnEnable
 * detaches both to world space, moves the meteor to StartPos and activates it, restores the marker
 * colours and scales the ready effect from zero over AttackReadyTimer. When the tween ends, the
 * marker turns clear and deactivates 0.1 s later. OnDisable kills tweens and coroutines and leaves
 * the sprites clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MeteorSmallReady : MonoBehaviour
{
    [HideInInspector]
    public Vector3 StartPos;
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
    }
    private void OnEnable()
    {
        // The boss sets Damage after Instantiate, which may come after Awake.
        AttackEffect.GetComponent<MeteorSmallAttack>().Damage = Damage;
        transform.SetParent(null);
        AttackEffect.transform.SetParent(null);
        AttackEffect.transform.position = StartPos;
        // Activating the meteor starts its own flight toward its _Parent, so the meteor's arc and
        // this marker's tween run side by side.
        AttackEffect.SetActive(true);
        GetComponent<SpriteRenderer>().color = ori_color;
        ReadyEffect.GetComponent<SpriteRenderer>().color = ori_color1;

        // Rewinding and then killing stops any leftover scale tween before the scale is reset to
        // zero.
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

               
                GetComponent<SpriteRenderer>().color = Color.clear;
                ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;

                // Coroutines cannot start on an inactive object, so the delayed deactivation runs
                // only if the marker is still enabled.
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
