/*
 * A falling black-hole projectile that drops at 200 units per second while tumbling. Once below
 * height 7 it marks the impact on the ground, enables its collider and shakes the camera. It then
 * spawns a lingering damage field and slowly sinks before switching off.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoleAttack : MonoBehaviour
{
    [SerializeField]
    GameObject AttackEffect;
    public GameObject FieldEffectPrefab;
    public GameObject Parent_HoleReady;
    public float Damage;

    GameObject FieldEffect;
    public SphereCollider _col;
    Vector3 Dir;
    Vector3 rot;

    const float Speed = 200;
    bool IsLand;

    Camera camera;

    private void OnEnable()
    {
        IsLand = false;
        AttackEffect.SetActive(false);
        // The collider stays off while falling, so only the landing can hit.
        _col.enabled = false;
    }
    private void Start()
    {
        camera = Camera.main;

        Dir = Vector3.down;
        rot.x = 0;
        rot.y = 90;
        rot.z = 0;
    }
    private void FixedUpdate()
    {
        if (!IsLand)
        {
            if (transform.position.y <= 7f)
            {
                IsLand = true;
                // Subtracting the current height puts the impact effect at y = 0 directly below.
                AttackEffect.transform.position = transform.position - Vector3.up * transform.position.y;
                AttackEffect.transform.SetParent(null);
                AttackEffect.SetActive(true);
                _col.enabled = true;

                camera.GetComponent<CameraMove>().CameraShake(0.6f, 2f, 30);

                FieldEffect = Instantiate(FieldEffectPrefab,Parent_HoleReady.transform);
                FieldEffect.transform.position = AttackEffect.transform.position;
                FieldEffect.transform.SetParent(null);
                FieldEffect.GetComponent<HoleEffect>().Damage = Damage;


                StartCoroutine(DeactiveCor());
            }
            else
            {
                transform.Translate(Dir * Time.deltaTime * Speed, Space.World);
                // Tilt grows with distance fallen. It is 0 degrees at y = 207 and 450*200/200 =
                // 450 degrees at y = 7, one and a quarter turns.
                rot.x = 450 * (207 - transform.position.y) / Speed;
                transform.rotation = Quaternion.Euler(rot);
            }
        }
    }
    IEnumerator DeactiveCor() 
    {
        while (transform.position.y > -7f)
        {
            // Sinks at one unit per second, so going from 7 to -7 takes about 14 s, and the
            // collider stays enabled until the first hit.
            transform.Translate(Dir * Time.deltaTime, Space.World);
            yield return null;
        }
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Disabled on the first player hit so each drop damages at most once.
            _col.enabled = false;
            PlayerMove.instance.PlayerGetDamage(Damage, gameObject);
        }
    }
}
