/*
 * A lingering field that damages every collider tagged Player inside a sphere the size of its own
 * collider, once per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoleEffect : MonoBehaviour
{
    Collider[] hits;
    WaitForSeconds waittime;
    public float Damage;

    float Size_Col;
    private void Start()
    {
        waittime = new WaitForSeconds(1f);
        // World radius from the x scale only. Scale 10 and radius 0.5 give 5.
        Size_Col = transform.localScale.x * GetComponent<SphereCollider>().radius;
        StartCoroutine(DamageCor());
    }
    IEnumerator DamageCor() 
    {
        while (true)
        {
            // The first damage tick comes one second after Start.
            yield return waittime;
            hits = Physics.OverlapSphere(transform.position, Size_Col);
            for (int a = 0; a < hits.Length; a++)
            {
                if (hits[a].tag == "Player")
                {
                    hits[a].GetComponent<PlayerMove>().PlayerGetDamage(Damage, gameObject);
                }
            }
        }
    }
}
