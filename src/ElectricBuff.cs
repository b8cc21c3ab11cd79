/*
 * Moves a chained electric bolt from enemy to enemy, dealing the player's Damage times
 * ElectricPower to each AI or Boss trigger it touches. Each time it reaches its current target it
 * picks the nearest other AI or Boss within 25 units, falling back to the player, and it
 * deactivates on the fifth arrival or when nothing is in range. The target field is shared state:
 * GetOtherTarget reads it to skip the object just reached.
 */
using UnityEngine;

public class ElectricBuff : MonoBehaviour
{
    [SerializeField]
    private GameObject HitEffect;
    [SerializeField]
    private GameObject target;
    /// <summary>
    /// Arrivals left before the chain ends; reset to 5 on every enable, so the bolt retargets four
    /// times.
    /// </summary>
    private int count;
    private void OnEnable()
    {
        count = 5;
        // The last target of an earlier chain is no longer excluded.
        target = null;
        target = GetOtherTarget();
    }
    void FixedUpdate()
    {
        // MoveTowards lands exactly on the target once it is closer than one step (60 ×
        // fixedDeltaTime), which is what lets the exact zero comparison below succeed.
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, Time.fixedDeltaTime * 60);
        if(Vector3.Distance(transform.position, target.transform.position) == 0)
        {
            count--;
            if(count <= 0)
            {
                gameObject.SetActive(false);
                return;
            }
            target = GetOtherTarget();
        }
    }
    GameObject GetOtherTarget()
    {
        GameObject result = null;
        Collider[] col = Physics.OverlapSphere(transform.position, 25f);
        float min_distance = 100000000f;
        float distance;
        bool player_get = false;
        for(int i = 0; i < col.Length; i++)
        {
            // Excluding the current target makes the chain jump away from the object it has just
            // reached.
            if (target != col[i].gameObject)
            {
                if (col[i].CompareTag("Boss") || col[i].CompareTag("AI"))
                {
                    distance = Vector3.Distance(col[i].transform.position, transform.position);
                    if (distance < min_distance)
                    {
                        min_distance = distance;
                        result = col[i].gameObject;
                    }
                }
                else if(col[i].CompareTag("Player"))
                {
                    player_get = true;
                }
            }
        }
        // With no enemy in range the bolt heads back to the player if the player was inside the
        // sphere; otherwise it deactivates itself and returns null.
        if(result == null)
        {
            if(player_get)
            {
                result = PlayerMove.instance.gameObject;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        return result;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("AI"))
        {
            PlayerMove.instance.AttackEffect(false);
            HitEffect.SetActive(false);
            other.GetComponent<AI>().EnemyGetDamage(PlayerMove.instance.ElectricPower * PlayerMove.instance.Damage);
            HitEffect.transform.position = other.transform.position;
            HitEffect.transform.SetParent(null);
            HitEffect.SetActive(true);
        }
        else if (other.CompareTag("Boss"))
        {
            PlayerMove.instance.AttackEffect(false);
            HitEffect.SetActive(false);
            // Electric damage scales the player's Damage, e.g. ElectricPower 2 and Damage 15 give
            // 30.
            other.GetComponent<BossMove>().BossGetDamage(PlayerMove.instance.ElectricPower * PlayerMove.instance.Damage);
            HitEffect.transform.position = other.transform.position;
            HitEffect.transform.SetParent(null);
            HitEffect.SetActive(true);
        }
    }
}
