/*
 * Flies a small meteor in an arc onto its parent's ground position and deals one hit on landing.
 * Each enable hides the impact effect and collider, then tweens Y up to 20 and back to 0 over two
 * seconds while X and Z slide to _Parent. On landing it places the impact on the ground, shakes
 * the camera and opens the collider for 0.1 s. It then reattaches to _Parent and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MeteorSmallAttack : MonoBehaviour
{
    [SerializeField]
    GameObject AttackEffect;
    [SerializeField]
    Transform _Parent;
    [SerializeField]
    Collider _col;
    [HideInInspector]
    public float Damage;
    Camera camera;
    private void OnEnable()
    {
        AttackEffect.SetActive(false);
        _col.enabled = false;
        transform.DOMoveY(20.0f, 1.0f).SetEase(Ease.OutQuad)
            .OnComplete(() =>
            {
                transform.DOMoveY(0.0f, 1.0f).SetEase(Ease.InQuad)
                    .OnComplete(() =>
                    {
                        // Subtracting the y component drops the impact to y = 0 directly under the
                        // meteor.
                        AttackEffect.transform.position = transform.position - Vector3.up * transform.position.y;
                        AttackEffect.transform.SetParent(null);
                        AttackEffect.SetActive(true);

                        camera.GetComponent<CameraMove>().CameraShake(0.1f, 0.4f, 30);

                        
                        _col.enabled = true;
                        StartCoroutine(DeactiveCor());
                    });
            });
        transform.DOMoveX(_Parent.position.x, 2.0f);
        transform.DOMoveZ(_Parent.position.z, 2.0f);
    }
    private void Start()
    {
        camera = Camera.main;
    }
    IEnumerator DeactiveCor()
    {
        yield return new WaitForSeconds(0.1f);
        _col.enabled = false;
        transform.SetParent(_Parent);
        gameObject.SetActive(false);
        yield return null;
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage, gameObject);
            // Closing the collider limits each landing to one hit.
            _col.enabled = false;
        }
    }
}
