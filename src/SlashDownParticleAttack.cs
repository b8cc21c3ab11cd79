/*
 * Flies a strike particle in an arc to Goal_pos and damages the player on landing. On each enable
 * its collider is turned off and, after one frame, two chained DOTween moves lift it to Y 20 and
 * drop it to Y 0, each over half of randomTimer, while X and Z travel to Goal_pos over the whole
 * randomTimer. On landing it places the impact effect at ground level, shakes the main camera,
 * opens the collider for 0.1 seconds, then returns under Parent and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SlashDownParticleAttack : MonoBehaviour
{
    public Vector3 Goal_pos;
    public GameObject AttackEffect;
    public float Damage;
    public Collider _col;
    private Camera camera;
    public GameObject Parent;
    public float randomTimer = 3.0f;
    private void Awake()
    {
        camera = Camera.main;
    }
    private void OnEnable()
    {
        AttackEffect.SetActive(false);
        _col.enabled = false;
        StartCoroutine(EnableCor());
    }
    IEnumerator EnableCor()
    {
        yield return null;
        transform.DOMoveY(20f, randomTimer / 2).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            transform.DOMoveY(0, randomTimer / 2).SetEase(Ease.InQuad).OnComplete(() =>
            {
                AttackEffect.transform.position = transform.position - Vector3.up * transform.position.y;
                AttackEffect.transform.SetParent(null);
                AttackEffect.SetActive(true);
                camera.GetComponent<CameraMove>().CameraShake(0.1f, 0.4f, 30);
                _col.enabled = true;
                if (gameObject.activeInHierarchy)
                    StartCoroutine(DeactiveCor());
            });
        });
        transform.DOMoveX(Goal_pos.x, randomTimer);
        transform.DOMoveZ(Goal_pos.z, randomTimer);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerMove.instance.PlayerGetDamage(Damage, gameObject);
            // Closing the collider keeps the player from taking a second hit in the same
            // 0.1-second window.
            _col.enabled = false;
        }
    }
    IEnumerator DeactiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        _col.enabled = false;
        transform.SetParent(Parent.transform);
        gameObject.SetActive(false);
    }
}
