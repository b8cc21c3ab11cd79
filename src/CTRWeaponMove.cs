/*
 * Follows the player's position every frame while spinning about its local forward axis at 600
 * degrees per second.
 */
using UnityEngine;

public class CTRWeaponMove : MonoBehaviour
{
    private Transform Player;
    private void Start()
    {
        Player = PlayerMove.instance.gameObject.transform;
    }

    void Update()
    {
        transform.position = Player.position;
        transform.Rotate(Vector3.forward * 600 * Time.deltaTime);
    }
}
