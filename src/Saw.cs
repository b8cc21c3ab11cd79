/*
 * A saw hazard that moves at 4 units per second in a random horizontal direction and spins 10° per
 * physics step. Touching the player deals 5 × (StageIndex + 1) damage, so stage 0 gives 5 and
 * stage 2 gives 15. Hitting a Wall or Obj reflects its direction off the first contact normal. In
 * every case the shared hit effect is detached, moved to the saw and restarted.
 */
using UnityEngine;

public class Saw : MonoBehaviour
{
  public GameObject hitEffect;

  float Damage;
  private Vector3 dir;
  void Start()
  {
    dir = Random.insideUnitCircle.normalized;
    dir.z = dir.y;
    dir.y = 0f;
    Damage = 5 * (DataManager.instance.StageIndex + 1);
  }

  void FixedUpdate()
  {
    transform.Translate(4f * dir * Time.fixedDeltaTime, Space.World);
    transform.Rotate(Vector3.up * 10f, Space.World);
  }



  void OnCollisionEnter(Collision collision)
  {
    if (collision.transform.CompareTag("Player"))
    {
      // Deactivating first lets SetActive(true) restart the effect even while it is still playing.
      hitEffect.SetActive(false);
      hitEffect.transform.position = transform.position;
      hitEffect.transform.SetParent(null);
      collision.transform.GetComponent<PlayerMove>().PlayerGetDamage(Damage, this.gameObject);
      hitEffect.SetActive(true);
    }
    else if (collision.transform.CompareTag("Wall"))
    {
      hitEffect.SetActive(false);
      hitEffect.transform.position = transform.position;
      hitEffect.transform.SetParent(null);
      ReflectObj(collision.GetContact(0).normal);
      hitEffect.SetActive(true);
    }
    else if (collision.transform.CompareTag("Obj"))
    {
      hitEffect.SetActive(false);

      hitEffect.transform.position = transform.position;
      hitEffect.transform.SetParent(null);
      ReflectObj(collision.GetContact(0).normal);
      hitEffect.SetActive(true);

    }
  }

  private void ReflectObj(Vector3 normalVector)
  {
    Vector3 result = Vector3.Reflect(dir, normalVector);
    // Flattening and renormalizing keeps the speed at 4; for example, dir (1,0,0) off normal
    // (-1,0,0) becomes (-1,0,0).
    result.y = 0f;
    result = result.normalized;
    dir = result;
  }
}
