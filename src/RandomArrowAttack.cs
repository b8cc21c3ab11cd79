/*
 * Moves a falling arrow down a fixed steep diagonal until it drops to y = -2. It then places its
 * hit effect on the ground below, shakes the camera and opens its trigger for 0.1 seconds, and a
 * player inside takes damage once. OnEnable resets the landed flag, the effect and the collider
 * for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomArrowAttack : MonoBehaviour
{
    [SerializeField]
    GameObject AttackEffect;
    [SerializeField]
    Collider _col;
    [HideInInspector]
    public float Damage;

    Vector3 Dir;
    const float Speed = 300;

    bool IsLand = false;

    Camera camera;
    private void OnEnable()
    {
        IsLand = false;
        AttackEffect.SetActive(false);
        _col.enabled = false;
    }
    void Start()
    {
        camera = Camera.main;
        // (1, -sqrt 3, 0) has length 2 and points 60 degrees below horizontal, so the arrow moves
        // 600 units per second. From the spawn offset that RandomArrowReady sets, it reaches the
        // marker's height directly above the marker.
        Dir = Vector3.right + Vector3.down * Mathf.Sqrt(3);
    }
    void FixedUpdate()
    {
        if (!IsLand)
        {
            if (transform.position.y <= -2f)
            {
                IsLand = true;
                AttackEffect.transform.position = transform.position - Vector3.up * transform.position.y;

                AttackEffect.transform.SetParent(null);
                AttackEffect.SetActive(true);

                camera.GetComponent<CameraMove>().CameraShake(0.2f, 0.5f, 30);
                _col.enabled = true;
                StartCoroutine(DeactiveCor());
            }
            else
                transform.Translate(Dir * Time.deltaTime * Speed, Space.World);
        }
    }
    IEnumerator DeactiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        _col.enabled = false;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage,gameObject);
            _col.enabled = false;
        }
    }
}
