/*
 * Shows a warning marker and then starts the whirlwind: the WhirldWindAttack effect plus 20 pooled
 * particles that converge on this spot. Awake saves the sprite colors, passes Damage to the attack
 * and creates the particles as inactive children; each enable restores the colors and restarts the
 * grow tween over AttackReadyTimer. When the tween completes it sets the animator's "animation"
 * integer to 6, detaches and re-enables the attack, scatters the particles on a ring, and
 * deactivates itself 0.1 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WhirlWindReady : MonoBehaviour
{
    [SerializeField]
    private GameObject AttackEffect;
    public float AttackReadyTimer;
    public float Damage;
    public Animator _ani;
    [SerializeField]
    private GameObject ReadyEffect;
    private Color ori_color;
    private Color ori_color1;
    public GameObject AttackParticlePrefab;
    private GameObject[] AttackParticle;
    private void Awake()
    {
        ori_color = GetComponent<SpriteRenderer>().color;
        ori_color1 = ReadyEffect.GetComponent<SpriteRenderer>().color;
        ReadyEffect.transform.localScale = Vector3.zero;
        AttackEffect.GetComponent<WhirldWindAttack>().damage = Damage;
        AttackParticle = new GameObject[20];
        for(int i = 0; i < AttackParticle.Length; i++)
        {
            AttackParticle[i] = Instantiate(AttackParticlePrefab, transform.position, Quaternion.identity);
            AttackParticle[i].transform.localScale = Vector3.one * 5;
            AttackParticle[i].transform.SetParent(transform);
            AttackParticle[i].SetActive(false);
        }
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
            // Deactivating first makes the SetActive(true) below a fresh enable, restarting the
            // attack's 3-second timer even if it is still running.
            AttackEffect.SetActive(false);
            _ani.SetInteger("animation", 6);
            AttackEffect.transform.position = transform.position;
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);
            GetComponent<SpriteRenderer>().color = Color.clear;
            ReadyEffect.GetComponent<SpriteRenderer>().color = Color.clear;
            Vector3 pos;
            for (int i = 0; i < AttackParticle.Length; i++)
            {
                // Flattening a random point in the unit sphere and normalizing gives a horizontal
                // unit direction, e.g. (0.3,0.8,0.4) becomes (0.6,0,0.8).
                pos = Random.insideUnitSphere;
                pos.y = 0;
                pos.Normalize();
                AttackParticle[i].SetActive(false);
                // Integer Random.Range excludes its maximum, so each particle starts 60 to 99
                // units out; its dir points back at this center so it flies inward.
                AttackParticle[i].transform.position = transform.position + Random.Range(60, 100) * pos;
                AttackParticle[i].GetComponent<WhirldWindParticle>().dir = transform.position - AttackParticle[i].transform.position;
                AttackParticle[i].transform.SetParent(null);
                AttackParticle[i].SetActive(true);
            }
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
