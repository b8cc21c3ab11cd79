/*
 * Moves a spread arrow in world space along Dir, which the boss sets for each shot, at Speed units
 * per second. Hitting the player deals damage, and hitting the player or a wall shows the hit
 * effect and deactivates the arrow.
 */
using UnityEngine;

public class SpreadArrow : MonoBehaviour
{
    [HideInInspector]
    public Vector3 Dir;
    [SerializeField]
    GameObject AttackEffect;
    [HideInInspector]
    public float damage;
    [HideInInspector]
    public float Speed;
    private void FixedUpdate()
    {
        transform.Translate(Dir * Speed * Time.deltaTime,Space.World);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(damage, gameObject);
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
