/*
 * A homing missile for the player. On enable it resets its trails and targets the first enemy in
 * EnemyList, or deactivates if the list is empty. It then moves toward that enemy each physics
 * step. On hitting an enemy or a boss it deals half the player's Damage, and on hitting any of
 * them or a wall it leaves its effect and trails behind and deactivates.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class dragonMissile : MonoBehaviour
{
    [HideInInspector]
    public GameObject Target;
    public GameObject effect;
    Vector3 Dir;

    public GameObject[] Trail;

    private void OnEnable()
    {
        // Each trail is switched off while it is moved back under the missile and then switched on
        // again, so it starts fresh at the launch point.
        for (int i = 0; i < Trail.Length; i++)
        {
            Trail[i].SetActive(false);
            Trail[i].transform.SetParent(transform);
            Trail[i].transform.position = transform.position;
            Trail[i].SetActive(true);
        }

        if (GameManager.instance.EnemyList.Count>0)
        {
            Target = GameManager.instance.EnemyList[0];
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    private void FixedUpdate()
    {
        // If the target has been deactivated, the missile deactivates as well instead of moving.
        if (Target.activeSelf)
        {
            Dir = (Target.transform.position - transform.position).normalized;
            // Moves one world unit per physics step regardless of time; at 50 steps per second
            // that is 50 units per second.
            transform.Translate(Dir, Space.World);

        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("AI"))
        {
            other.GetComponent<AI>().EnemyGetDamage(PlayerMove.instance.Damage * 0.5f);
            // The effect and trails are detached before the missile deactivates itself, so they
            // stay active and visible where it hit.
            effect.transform.SetParent(null);
            effect.SetActive(true);
            for (int i = 0; i < Trail.Length; i++)
            {
                Trail[i].transform.SetParent(null);
            }
            gameObject.SetActive(false);
        }
        else if (other.CompareTag("Boss"))
        {
            other.GetComponent<BossMove>().BossGetDamage(PlayerMove.instance.Damage * 0.5f);
            effect.transform.SetParent(null);
            effect.SetActive(true);
            for (int i = 0; i < Trail.Length; i++)
            {
                Trail[i].transform.SetParent(null);
            }
            gameObject.SetActive(false);
        }
        else if (other.CompareTag("Wall"))
        {
            effect.transform.SetParent(null);
            effect.SetActive(true);
            for (int i = 0; i < Trail.Length; i++)
            {
                Trail[i].transform.SetParent(null);
            }
            gameObject.SetActive(false);
        }
    }
}
