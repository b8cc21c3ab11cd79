/*
 * Moves one burst shard over the ground in a random direction, first at a steady speed and then
 * faster and faster. It hurts the player on touch, and touching the player or a wall shows the
 * impact effect and switches the shard off.
 */
using UnityEngine;

public class BurstAttack : MonoBehaviour
{
    public float Damage;
    [SerializeField] GameObject AttackEffect;
    Vector3 Dir;
    float Timer;
    float Timer_temp;
    float Speed;
    void OnEnable()
    {
        // The integer overload of Random.Range gives -10 to 9 on each axis.
        Dir.x=Random.Range(-10,10);
        Dir.z=Random.Range(-10,10);
        Dir.y=0;
        Dir.Normalize();
        Timer=Random.Range(0.0f,2.0f);
        Timer_temp=0;
        Speed=0;
    }
    void FixedUpdate()
    {
        transform.Translate(Speed*Dir*Time.deltaTime);
        Timer_temp+=Time.fixedDeltaTime;
        // Until Timer passes, Speed equals Timer; after that, elapsed time is added at every
        // physics step. With Timer 1.5, Speed rises by at least 1.5 per step.
        if(Timer_temp>=Timer)Speed+=Timer_temp;
        else {
            Speed=Timer;
        }
    }
    void OnTriggerEnter(Collider other){
        if(other.CompareTag("Player")){
            AttackEffect.transform.position=transform.position;
            // Detached so the impact effect stays visible after the shard is switched off.
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage,gameObject);
            gameObject.SetActive(false);
        }
        else if(other.CompareTag("Wall")){
            AttackEffect.transform.position=transform.position;
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
