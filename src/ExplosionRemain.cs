/*
 * Leaves a damaging zone that is destroyed after 8 seconds. When the player enters, it takes
 * Damage and the collider switches off. A loop re-enables the collider every second, so a player
 * standing inside is hit again roughly once per second.
 */
using System.Collections;
using UnityEngine;

public class ExplosionRemain : MonoBehaviour
{
    public float Damage;
    Collider _col;
    WaitForSeconds waittime;
    void Start()
    {
        waittime = new WaitForSeconds(1f);
        _col = GetComponent<Collider>();
        StartCoroutine(DeactiveCor());
        StartCoroutine(TriggerCor());
    }
    IEnumerator DeactiveCor()
    {
        yield return new WaitForSeconds(8f);
        Destroy(gameObject);
    }
    IEnumerator TriggerCor()
    {
        while (true)
        {
            yield return waittime;
            if (!_col.enabled)
            {
                _col.enabled = true;
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage, gameObject);
            _col.enabled = false;
        }
    }
}
