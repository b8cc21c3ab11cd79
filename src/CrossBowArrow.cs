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
    if (other.CompareTag("Wall"))
    {
      hitEffect.transform.SetParent(null);
      hitEffect.SetActive(true);
      _crossbow.ArrowBack();
    }
    else if (other.CompareTag("Player"))
    {
      hitEffect.transform.SetParent(null);
      hitEffect.SetActive(true);
      PlayerMove.instance.PlayerGetDamage(damage, gameObject);
      _crossbow.ArrowBack();
    }
  }

}
