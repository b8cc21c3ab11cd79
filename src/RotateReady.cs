/*
 * Shows a growing warning marker and then launches the rotating attack from its position. Awake
 * hands the attack BossObj, and Start hands it Damage and hides it. OnEnable detaches the marker,
 * restores its colours and scales the ready effect from zero over AttackReadyTimer. On completion
 * the attack is restarted at the marker, and the marker turns clear and deactivates 0.1 s later.
 * OnDisable kills the tween and coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class RotateReady : MonoBehaviour
{
    public float AttackReadyTimer;
    [SerializeField]
    GameObject ReadyEffect;
    [SerializeField]
    GameObject AttackEffect;
    [HideInInspector]
    public float Damage;
    [HideInInspector]
    public GameObject BossObj;
    Color ori_color;
    Color ori_color1;
    private void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale = Vector3.zero;
        AttackEffect.GetComponent<RotateAttack>().BossObj = BossObj;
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
    private void Start()
    {
        // Start runs after Awake and OnEnable, later than code that follows Instantiate, so a
        // Damage value set just after Instantiate reaches the attack here.
        AttackEffect.GetComponent<RotateAttack>().damage = Damage;
        AttackEffect.SetActive(false);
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
                // Deactivating first makes the following SetActive(true) rerun the attack's
                // OnEnable. This restarts its five-second lifetime even if a previous cast is
                // still spinning.
                AttackEffect.SetActive(false);
                AttackEffect.transform.SetParent(null);
                AttackEffect.transform.position = transform.position;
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
