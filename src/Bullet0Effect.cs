/*
 * A bullet's hit area that deals its Damage to the player once: its collider is live for 0.1 s
 * after enabling and turns off after the first hit, then after another second it rejoins Parent
 * and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet0Effect : MonoBehaviour
{
    [SerializeField]
    GameObject Parent;

    [HideInInspector]
    public float Damage;
    private void OnEnable()
    {
        GetComponent<Collider>().enabled = true;
        StartCoroutine(DeActiveCor());
    }

    IEnumerator DeActiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(1f);
        transform.SetParent(Parent.transform);

        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage, gameObject);
            GetComponent<Collider>().enabled = false;
        }
    }
}
