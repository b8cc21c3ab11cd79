/*
 * Copies the player's PlayerMove Damage into its own Damage on Start.
 */
using UnityEngine;

public class ReflectBullet : BulletStatus
{
    private void Start()
    {
        Damage = GameManager.instance.Player.GetComponent<PlayerMove>().Damage;
    }
}
