/*
 * A homing variant of the bullet. On enable it passes Damage to its hit effect, adds itself to
 * BulletList and deactivates after BulletLifeTime. On touching the player or a wall it releases
 * its hit effect, leaves the list and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet1 : BulletStatus
{

    public GameObject AttackEffect;
    GameObject Player;
    private Vector3 Dir_temp;

    private void Start()
    {
        Player = GameManager.instance.Player;
    }

    private void OnEnable()
    {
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
        Dir_temp = Player.transform.position - transform.position;
        Dir_temp.y = 0;
        Dir_temp.Normalize();
        // Adds 0.05 of the unit direction to the player and renormalizes, so the bullet turns
        // gradually: when the player is at a right angle to Dir, one step turns about 2.9 degrees.
        Dir += Dir_temp * 0.05f;
        Dir.Normalize();
        transform.Translate(Speed * Dir * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("Wall"))
        {
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);
            GameManager.instance.BulletList.Remove(gameObject);
            gameObject.SetActive(false);
        }
    }
}
