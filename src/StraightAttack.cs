/*
 * Damages the player on contact for 0.1 seconds after each enable; the collider starts disabled in
 * Awake and is switched off again when that window ends, while the object stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StraightAttack : MonoBehaviour
{
    private Collider _col;
    [HideInInspector]
    public float Damage;
    void Awake()
    {
        _col = GetComponent<Collider>();
        _col.enabled = false;
    }
    private void OnEnable()
    {
        _col.enabled = true;
        StartCoroutine(DeActiveCor());
    }
    IEnumerator DeActiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        _col.enabled = false;
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage, gameObject);
        }
    }
}
