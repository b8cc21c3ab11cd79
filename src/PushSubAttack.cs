/*
 * Damages the player on touch with whatever Damage PushReady gave it.
 */
using UnityEngine;

public class PushSubAttack : MonoBehaviour
{
    public float Damage;
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player")){
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage,gameObject);
        }
    }
}
