/*
 * Moves the ring arrow every physics step at Speed units per second, which the ring marker sets to
 * 30. Touching the player deals damage, and touching the player or a wall shows the hit effect and
 * deactivates the arrow.
 */
using UnityEngine;

public class AroundArrowAttack : MonoBehaviour
{
    [SerializeField]
    GameObject AttackEffect;
    [HideInInspector]
    public float damage;
    [HideInInspector]
    public float Speed;

    void FixedUpdate()
    {
        transform.Translate(-transform.forward * Time.deltaTime * Speed);
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(damage,gameObject);
            AttackEffect.SetActive(true);
            gameObject.SetActive(false);
        }
        else if(other.CompareTag("Wall"))
        {
            AttackEffect.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
