/*
 * Moves a rigidbody toward the player on the horizontal plane. The direction is recomputed every
 * period seconds and applied as a unit velocity each physics step. If a 1-unit raycast ahead hits
 * something, up to 12 random horizontal directions are tried and the first clear one is kept. If
 * all 12 are blocked, the last random direction is used anyway.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathFinder : MonoBehaviour
{
  public Vector3 Goal;
  Vector3 Dir;
  [Range(0.5f, 1f)]
  public float period;
  private Rigidbody _rb;
  private WaitForSeconds waittime;

  RaycastHit hit;
  void Start()
  {
    Goal = PlayerMove.instance.transform.position;
    waittime = new WaitForSeconds(period);
    _rb = GetComponent<Rigidbody>();
    StartCoroutine(PathCor());
  }


  private void FixedUpdate()
  {
    _rb.velocity = Dir;
  }

  IEnumerator PathCor()
  {
    while (true)
    {
      Goal = PlayerMove.instance.transform.position;
      Dir = Goal - this.transform.position;
      Dir.y = 0f;
      Dir.Normalize();
      Debug.DrawRay(this.transform.position, Dir * 10f, Color.blue);
      if (Physics.Raycast(transform.position, Dir, out hit, 1f))
      {
        for (int i = 0; i < 12; i++)
        {
          Dir = Random.insideUnitCircle.normalized;
          // Maps the random 2D (x, y) to (x, 0, y) on the ground plane.
          Dir.z = Dir.y; Dir.y = 0f;
          Debug.DrawRay(this.transform.position, Dir * 10f, Color.blue);
          if (!Physics.Raycast(transform.position, Dir, out hit, 1f))
          {
            break;
          }
        }
      }
      yield return waittime;
    }
  }
}
