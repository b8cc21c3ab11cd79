/*
 * Hit area that copies Damage from its owner's SpearMove in Start, switches itself off one second
 * after each enable, and damages each Player-tagged collider entering its trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WhirldWind : MonoBehaviour
{
    [HideInInspector]
    // 부모 오브젝트
    public GameObject parnet_Enemy;
    public float Damage;
    private void Start()
    {
        // SpearMove.Awake sets parnet_Enemy beforehand.
        Damage = parnet_Enemy.GetComponent<SpearMove>().Damage;
    }
    private void OnEnable()
    {
        StartCoroutine(DeActiveCor());
    }
    IEnumerator DeActiveCor()
    {
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage, gameObject);
        }
    }
}
