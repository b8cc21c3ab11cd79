/*
 * One piece of a quake strike that hits the player at most once per activation: its collider is
 * open for 0.1 s after each enable and closes on the first hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuakeAttack : MonoBehaviour
{
    public float damage;
    [SerializeField]
    Collider _col;
    private void OnEnable()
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
            _col.enabled = false;
        }
    }
}
