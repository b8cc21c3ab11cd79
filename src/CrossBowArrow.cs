using UnityEngine;

public class CrossBowArrow : MonoBehaviour
{
  public CrossBow _crossbow;
  public bool IsFly;
  public GameObject trailEffect;
  public GameObject hitEffect;



  private float damage;

  void Start()
  {
    IsFly = false;
    // Damage is 10 per stage. Stage index 2 gives 30.
    damage = (DataManager.instance.StageIndex + 1) * 10;
  }

  private void FixedUpdate()
  {
    if (IsFly)
    {
      // Moves one unit per physics step along its red axis, regardless of frame time.
      transform.Translate(transform.right, Space.World);
    }
  }

  void OnTriggerEnter(Collider other)
  {
    // Resting in the bow, the arrow hits nothing.
    if (!IsFly)
      return;
    if (other.CompareTag("Wall"))
    {
      // The effect stays detached after its first hit, so it is placed at each hit.
      hitEffect.transform.position = transform.position;
      hitEffect.transform.SetParent(null);
      hitEffect.SetActive(true);
      _crossbow.ArrowBack();
    }
    else if (other.CompareTag("Player"))
    {
      hitEffect.transform.position = transform.position;
      hitEffect.transform.SetParent(null);
      hitEffect.SetActive(true);
      PlayerMove.instance.PlayerGetDamage(damage, gameObject);
      _crossbow.ArrowBack();
    }
  }

}
