/*
 * A push wave that moves every physics step and grabs the player on contact, dragging them until
 * it reaches a wall. At the wall it deals damage, shakes the camera, drops an impact effect and
 * goes back under Parent inactive for reuse.
 */
using UnityEngine;

public class PushAttack : MonoBehaviour
{
    public float Damage;
    public GameObject AttackEffect;
    public Vector3 Dir;
    public GameObject Parent;
    [SerializeField]
    bool IsCatch;
    GameObject Player;

    CameraMove _camera;
    private void OnEnable()
    {
        AttackEffect.SetActive(false);
        IsCatch = false;
    }
    private void Start()
    {
        _camera = Camera.main.GetComponent<CameraMove>();
    }
    private void FixedUpdate()
    {
        // Translate uses local space by default, so the forward vector is applied as a local
        // offset each step.
        transform.Translate(transform.forward);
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
        // PlayerMove.instance.IsCatch is shared by all push waves, so only one wave holds the
        // player at a time. It is cleared at the wall.
        if (other.CompareTag("Player") && !IsCatch && !PlayerMove.instance.IsCatch)
        {
            IsCatch = true;
            PlayerMove.instance.IsCatch = true;
            Player = other.gameObject;
        }
        if (other.CompareTag("Wall"))
        {
            if (IsCatch)
            {
                PlayerMove.instance.PlayerGetDamage(Damage, gameObject);
                PlayerMove.instance.IsCatch = false;
                IsCatch = false;

                _camera.CameraShake(0.2f, 0.4f, 30);
            }

            AttackEffect.transform.position = transform.position;
            AttackEffect.transform.SetParent(null);
            AttackEffect.SetActive(true);

            // Reparented before switching off so the wave is back under its pool parent for the
            // next PushCor.
            transform.SetParent(Parent.transform);
            gameObject.SetActive(false);
        }
    }
}
