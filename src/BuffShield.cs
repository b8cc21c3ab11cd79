/*
 * Keeps this object on the player's position each frame while spinning it about its local up axis.
 */
using UnityEngine;

public class BuffShield : MonoBehaviour
{
    private Transform Player;
    private void Start()
    {
        Player = PlayerMove.instance.gameObject.transform;
    }

    void Update()
    {
        transform.position = Player.position;
        transform.Rotate(Vector3.up * 200 * Time.deltaTime);
    }
}
