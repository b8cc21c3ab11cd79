/*
 * Damages the player on contact during a 0.1-second window after each enable, after which the
 * collider is switched off while the object stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmashDownAttack : MonoBehaviour
{
    /// <summary>
    /// Set by SmashReady's Awake.
    /// </summary>
    [HideInInspector]
    public float damage;
    public Collider _col;
    void OnEnable()
    {
        _col.enabled = true;
        StartCoroutine(DeactiveCor());
    }
    IEnumerator DeactiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        _col.enabled = false;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(damage, gameObject);
        }
    }
}
