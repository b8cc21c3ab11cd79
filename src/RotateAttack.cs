/*
 * A blade that circles the boss for five seconds after each enable, hurting the player on every
 * trigger entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateAttack : MonoBehaviour
{
    [HideInInspector]
    public float damage;
    [HideInInspector]
    public GameObject BossObj;
    public GameObject attackEffect;
    private void OnEnable()
    {
        StartCoroutine(DisableCor());
    }
    IEnumerator DisableCor()
    {
        yield return new WaitForSeconds(5.0f);
        gameObject.SetActive(false);
    }
    private void FixedUpdate()
    {
        // Turns 3 degrees per physics step, which is 150 degrees per second at Unity's default
        // 0.02 s fixed step.
        transform.RotateAround(BossObj.transform.position, Vector3.up, 3.0f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Turning the effect off and on replays it at the hit.
            attackEffect.SetActive(false);
            other.GetComponent<PlayerMove>().PlayerGetDamage(damage, gameObject);
            attackEffect.SetActive(true);
        }
    }
}
