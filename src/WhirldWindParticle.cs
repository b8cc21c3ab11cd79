/*
 * Moves along the flattened dir at a speed rolled on each enable; touching the player deals
 * Damage, shows the hit effect and deactivates the particle, while touching a Boss deactivates it
 * with no effect.
 */
using UnityEngine;

public class WhirldWindParticle : MonoBehaviour
{
    public Vector3 dir;
    public float Damage;
    public GameObject AttackEffect;
    private float speed;
    void OnEnable()
    {
        dir.y = 0;
        dir.Normalize();
        // Integer Random.Range excludes its maximum, so speed is a whole number from 20 to 39.
        speed = Random.Range(20, 40);
        AttackEffect.SetActive(false);
    }
    void FixedUpdate()
    {
        transform.Translate(dir * Time.deltaTime * speed);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage, gameObject);
            AttackEffect.transform.position = transform.position;
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);
            gameObject.SetActive(false);
        }
        else if (other.CompareTag("Boss"))
        {
            gameObject.SetActive(false);
        }
    }
}
