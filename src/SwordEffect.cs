/*
 * Deals sword damage to each AI- or Boss-tagged collider the swing overlaps, at most once per
 * target per activation. Each enable resets the hit list and effect slot, then a coroutine keeps
 * the collider on for only a few frames. Hits call the player and game manager singletons and
 * cycle through a pool of hit effect objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwordEffect : MonoBehaviour
{
    [SerializeField] GameObject[] SwordHitEffect;
    [SerializeField] GameObject HitEffect;
    List<GameObject> HitEnemyList;
    int Hiteffectindex;

    private void OnEnable()
    {
        Hiteffectindex = 0;
        HitEnemyList = new List<GameObject>();
        // The collider stays on for the current frame plus three yielded frames, so only the start
        // of a swing can hit.
        StartCoroutine(TriggerDisableCor());
    }

    IEnumerator TriggerDisableCor()
    {
        GetComponent<Collider>().enabled = true;
        yield return null;
        yield return null;
        yield return null;
        GetComponent<Collider>().enabled = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // HitEnemyList stops repeated trigger entries from the same object damaging it twice in
        // one activation.
        if (other.CompareTag("AI") && !HitEnemyList.Contains(other.gameObject))
        {
            PlayerMove.instance.AttackEffect(true);
            PlayerMove.instance.SwordNormalAttack();
            // Switching HitEffect off before on restarts it on every hit.
            HitEffect.SetActive(false);
            // Integer division adds one damage per five combo: ComboInt 12 adds 2.
            other.GetComponent<AI>().EnemyGetDamage(PlayerMove.instance.Damage + GameManager.instance.ComboInt / 5);
            SwordHitEffect[Hiteffectindex].transform.position = other.transform.position;
            SwordHitEffect[Hiteffectindex].SetActive(true);
            HitEffect.SetActive(true);
            Hiteffectindex++;
            // With four pooled effects, index 4 wraps to 0, reusing the oldest effect.
            Hiteffectindex %= SwordHitEffect.Length;
            HitEnemyList.Add(other.gameObject);
        }
        else if (other.CompareTag("Boss") && !HitEnemyList.Contains(other.gameObject))
        {
            PlayerMove.instance.AttackEffect(true);
            PlayerMove.instance.SwordNormalAttack();
            HitEffect.SetActive(false);
            other.GetComponent<BossMove>().BossGetDamage(PlayerMove.instance.Damage + GameManager.instance.ComboInt / 5);
            SwordHitEffect[Hiteffectindex].transform.position = other.transform.position;
            SwordHitEffect[Hiteffectindex].SetActive(true);
            HitEffect.SetActive(true);
            Hiteffectindex++;
            Hiteffectindex %= SwordHitEffect.Length;
            HitEnemyList.Add(other.gameObject);
        }
    }

    private void OnDisable()
    {
        HitEffect.SetActive(false);
    }
}
