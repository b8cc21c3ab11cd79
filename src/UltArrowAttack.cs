/*
 * A single volley arrow that moves half a unit and turns one degree about its local z axis each
 * physics step. Touching the player deals damage, and touching the player or a wall shows its
 * impact effect and switches it off.
 */
using UnityEngine;

public class UltArrowAttack : MonoBehaviour
{
    [HideInInspector]
    public float damage;
    [HideInInspector]
    public Vector3 Dir;
    [HideInInspector]
    public float Speed;
    [SerializeField]
    GameObject AttackEffect;

    private void FixedUpdate()
    {
        transform.Translate(-transform.forward * 0.5f);
        transform.Rotate(Vector3.forward);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(damage, gameObject);
            AttackEffect.SetActive(true);
            gameObject.SetActive(false);
        }
        if (other.CompareTag("Wall"))
        {
            AttackEffect.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
