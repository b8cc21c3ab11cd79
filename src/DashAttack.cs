/*
 * Carries the player with a dash hitbox and ends the dash at a wall. The first Player contact is
 * caught and pinned to this object every frame. A wall contact deals damage if someone is caught,
 * shakes the camera, stops the boss and leaves an impact effect before this object switches itself
 * off.
 */
using DG.Tweening;
using UnityEngine;

public class DashAttack : MonoBehaviour
{
    public float Damage;
    public BossKnight Boss;
    public GameObject AttackEffect;
    public GameObject[] fastEffect;

    [SerializeField]
    bool IsCatch;
    GameObject Player;
    CameraMove _camera;
    private void OnEnable()
    {
        AttackEffect.SetActive(false);

        for (int a = 0; a < fastEffect.Length; a++)
        {
            fastEffect[a].SetActive(true);
        }

        // Reset on every enable because a wall hit switches the object off without clearing it.
        IsCatch = false;
    }
    private void Start()
    {
        _camera = Camera.main.GetComponent<CameraMove>();
    }
    private void Update()
    {
        if (IsCatch)
        {
            Player.transform.position = transform.position;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !IsCatch)
        {
            IsCatch = true;
            Player = other.gameObject;
        }
        if (other.CompareTag("Wall"))
        {
            if (IsCatch)
            {
                PlayerMove.instance.PlayerGetDamage(Damage, gameObject);

            }
            for (int a = 0; a < fastEffect.Length; a++)
            {
                // Unparented so the trails stay in the world after this object is switched off.
                fastEffect[a].transform.SetParent(null);
            }
            _camera.CameraShake(0.2f, 0.4f, 30);


            Boss.Speed = Vector3.zero;
            AttackEffect.transform.position = transform.position;
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
