using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Straight-flying enemy bullet, listed in BulletList while alive.
/// </summary>
public class Bullet0 : BulletStatus
{

    public GameObject AttackEffect;

    private void OnEnable()
    {
        // The shooter sets Damage before activating the pooled bullet, so the effect takes it here.
        AttackEffect.GetComponent<Bullet0Effect>().Damage = Damage;
        GameManager.instance.BulletList.Add(gameObject);
        StartCoroutine(BulletDeactive());
    }

    IEnumerator BulletDeactive()
    {
        yield return new WaitForSeconds(BulletLifeTime);
        GameManager.instance.BulletList.Remove(gameObject);
        gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        // Translate defaults to self space, so Dir is taken relative to the bullet's rotation.
        transform.Translate(Speed * Dir * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") || other.CompareTag("Wall"))
        {
            // Detached so the effect outlives the bullet being switched off.
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);
            // Switching off stops BulletDeactive, so the list entry goes here.
            GameManager.instance.BulletList.Remove(gameObject);
            gameObject.SetActive(false);
        }
    }
}
