/*
 * While active, pulls the player toward this object at one unit per second on the horizontal
 * plane, damages the player on contact, and deactivates itself 3 seconds after each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WhirldWindAttack : MonoBehaviour
{
    [HideInInspector]
    public float damage;
    private GameObject Player;
    private Vector3 Dir;
    void OnEnable()
    {
        StartCoroutine(DeactiveCor());
    }
    IEnumerator DeactiveCor()
    {
        yield return new WaitForSeconds(3.0f);
        gameObject.SetActive(false);
    }
    private void Start()
    {
        Player = PlayerMove.instance.gameObject;
    }
    void Update()
    {
        // Zeroing Y before normalizing keeps the pull horizontal, e.g. an offset of (3,5,4)
        // becomes (0.6,0,0.8).
        Dir = transform.position - Player.transform.position;
        Dir.y = 0;
        Dir.Normalize();
        Player.transform.Translate(Dir * Time.deltaTime, Space.World);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(damage, gameObject);
        }
    }
}
