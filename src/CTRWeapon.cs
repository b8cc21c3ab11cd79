/*
 * Hits any trigger tagged AI or Boss with the player's current Damage, calls the player's
 * AttackEffect(false), and replays the hit effect at the struck object's position.
 */
using UnityEngine;

public class CTRWeapon : MonoBehaviour
{
    [SerializeField]
    private GameObject HitEffect;
    private void Start()
    {
        HitEffect.SetActive(false);
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("AI"))
        {
            // Switching the effect off first makes the SetActive(true) below a fresh enable even
            // while the last hit's effect is still showing; unparenting leaves it at the target
            // instead of moving with this weapon.
            HitEffect.SetActive(false);
            PlayerMove.instance.AttackEffect(false);
            other.GetComponent<AI>().EnemyGetDamage(PlayerMove.instance.Damage);
            HitEffect.transform.position = other.transform.position;
            HitEffect.transform.SetParent(null);
            HitEffect.SetActive(true);
        }
        else if(other.CompareTag("Boss"))
        {
            HitEffect.SetActive(false);
            PlayerMove.instance.AttackEffect(false);
            other.GetComponent<BossMove>().BossGetDamage(PlayerMove.instance.Damage);
            HitEffect.transform.position = other.transform.position;
            HitEffect.transform.SetParent(null);
            HitEffect.SetActive(true);
        }
    }
}
