/*
 * Drives a crossbow trap. While the component is enabled, one coroutine sets the Animator's
 * "animation" integer to 1 for 0.1 s every Timer seconds, and another turns the NavMeshObstacle on
 * 0.1 s after enabling. CrossBowShot detaches the arrow and starts its flight. ArrowBack stops the
 * flight and puts the arrow back under its parent at the local position saved in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class CrossBow : MonoBehaviour
{
  public float Timer = 2f;
  public GameObject arrow;
  private Transform arrowParent;
  private Vector3 oriPos;

  private Animator _ani;

  private NavMeshObstacle obstacle;

  private void OnEnable()
  {
    StartCoroutine(ShotCor());
    StartCoroutine(NavMeshOnCor());
  }

  private void OnDisable()
  {
    obstacle.enabled = false;
  }

  private void Awake()
  {
    oriPos = arrow.transform.localPosition;
    arrowParent = arrow.transform.parent;
    _ani = GetComponent<Animator>();
    obstacle = GetComponent<NavMeshObstacle>();
  }

  IEnumerator NavMeshOnCor()
  {
    yield return new WaitForSeconds(0.1f);
    obstacle.enabled = true;
  }

  IEnumerator ShotCor()
  {
    while (true)
    {
      yield return new WaitForSeconds(Timer);
      _ani.SetInteger("animation", 1);
      yield return new WaitForSeconds(0.1f);
      _ani.SetInteger("animation", 0);

    }
  }

  public void CrossBowShot()
  {
    // Unparenting lets the flying arrow move in world space instead of following the bow.
    arrow.transform.SetParent(null);
    arrow.GetComponent<CrossBowArrow>().trailEffect.SetActive(true);
    arrow.GetComponent<CrossBowArrow>().IsFly = true;
  }

  public void ArrowBack()
  {
    arrow.GetComponent<CrossBowArrow>().trailEffect.SetActive(false);
    arrow.GetComponent<CrossBowArrow>().IsFly = false;
    arrow.transform.SetParent(arrowParent);
    arrow.transform.localPosition = oriPos;
  }
}
