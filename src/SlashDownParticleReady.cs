/*
 * Shows a ground warning marker whose inner effect grows from zero to full scale over
 * AttackReadyTimer, then hides both sprites and, 0.1 seconds later, returns under Parent and
 * deactivates. Awake records the sprites' starting colors so each enable can restore them after
 * the previous run cleared them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SlashDownParticleReady : MonoBehaviour
{
    public float AttackReadyTimer;
    public float Damage;
    public Vector3 Dir;
    public GameObject Parent;
    [SerializeField]
    private GameObject ReadyEffect;
    private Color ori_color;
    private Color ori_color1;
    private void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale = Vector3.zero;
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
        // Rewinding and killing any tweens on the effect first stops one left from an earlier run
        // from finishing and firing its callback during this one.
        ReadyEffect.transform.DORewind();
        ReadyEffect.transform.DOKill();
        ReadyEffect.transform.DOScale(1.0f, AttackReadyTimer).OnComplete(() =>
        {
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
        transform.SetParent(Parent.transform);
        gameObject.SetActive(false);
    }
}
