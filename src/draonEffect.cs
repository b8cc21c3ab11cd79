/*
 * Runs a companion that follows the player at an offset chosen by index and turns with the
 * player's yaw. It sets the animator's Attack value to 1 while any enemy is listed and to 0
 * otherwise. Attack launches the next missile from a fixed set in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class draonEffect : MonoBehaviour
{
    public int index;
    public GameObject[] missilePrefab;
    int MissileIndex;
    Transform Player;
    Vector3 pos;
    Animator _ani;
    private void Start()
    {
        MissileIndex = 0;
        _ani = GetComponent<Animator>();
        Player = PlayerMove.instance.gameObject.transform;
        // Indices 0 to 3 choose an offset; any other index leaves pos at zero, so the companion
        // sits on the player.
        if(index==0)
        {
            pos.x = -2;
            pos.y = 5;
            pos.z = -2;
        }
        else if(index == 1)
        {
            pos.x = 0;
            pos.y = 5;
            pos.z = -2;
        }
        else if (index == 2)
        {
            pos.x = -1;
            pos.y = 4;
            pos.z = -2;
        }
        else if (index == 3)
        {
            pos.x = 2;
            pos.y = 5;
            pos.z = -2;
        }
        StartCoroutine(AnimationCor());
    }
    IEnumerator AnimationCor()
    {
        while (true)
        {
            //적이 있을때
            if(GameManager.instance.EnemyList.Count >0 )
            {
                _ani.SetInteger("Attack", 1);
            }
            //적이없을 때
            else
            {
                _ani.SetInteger("Attack", 0);
            }
            yield return null;
        }
    }

    private void FixedUpdate()
    {
        // Each step closes deltaTime × 10 of the gap; with a 0.02 s step, that is 20% of the
        // remaining distance.
        transform.position = Vector3.Lerp(transform.position, Player.position + pos, Time.deltaTime*10f);
        transform.rotation = Quaternion.Euler(Vector3.up * (90+Player.transform.rotation.eulerAngles.y));
    }
    public void Attack()
    {
        // Deactivating first means a missile still in flight is restarted from here, since its
        // OnEnable runs again.
        missilePrefab[MissileIndex].SetActive(false);
        missilePrefab[MissileIndex].transform.position = transform.position;
        missilePrefab[MissileIndex].transform.SetParent(null);
        missilePrefab[MissileIndex].SetActive(true);
        // Wraps around: with four missiles the order is 0, 1, 2, 3, 0.
        MissileIndex = (MissileIndex + 1) % missilePrefab.Length;
    }
}
