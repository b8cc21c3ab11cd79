/*
 * Each frame, keeps a UI element on screen 13 units above bossObj; on enable it is parked
 * off-screen at 50000 until Update places it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPBossScript : MonoBehaviour
{
  private Camera camera;
  [HideInInspector]
  public GameObject bossObj;

  private void OnEnable()
  {
    transform.position = Vector3.one * 50000f;
  }

  void Start()
  {
    camera = Camera.main;
  }

  void Update()
  {
    transform.position = camera.WorldToScreenPoint(bossObj.transform.position + Vector3.up * 13f);
  }
}
