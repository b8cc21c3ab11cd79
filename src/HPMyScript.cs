/*
 * Each frame, keeps the player's HP bar on screen 5 units above GameManager's Player; OnEnable and
 * HPBarInit park it off-screen at 50000 until the next Update moves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPMyScript : MonoBehaviour
{
  private Camera camera;
  private GameObject Player;

  private void OnEnable()
  {
    transform.position = Vector3.one * 50000f;
  }

  public void HPBarInit()
  {
    transform.position = Vector3.one * 50000f;
  }

  void Start()
  {
    camera = Camera.main;
    Player = GameManager.instance.Player;
  }

  void Update()
  {
    transform.position = camera.WorldToScreenPoint(Player.transform.position + Vector3.up * 5f);
  }
}
