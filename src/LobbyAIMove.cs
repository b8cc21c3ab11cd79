/*
 * Animates a lobby extra. The pose flags are checked in order stand, sit, lean, and the first one
 * set picks a fixed animation (8, 9 or 10). Otherwise the extra walks with animation 7 along
 * Waypoints at Speed, turns to face each new segment, and returns to the first point after the
 * last.
 */
using UnityEngine;

public class LobbyAIMove : MonoBehaviour
{
  private Animator _ani;
  public Vector3[] Waypoints;
  private int waypointIndex;
  public float Speed;
  public bool IsStand;
  public bool IsSit;
  public bool IsLean;

  void Start()
  {
    _ani = GetComponent<Animator>();
    if (IsStand)
    {
      _ani.SetInteger("animation", 8);
    }
    else if (IsSit)
    {
      _ani.SetInteger("animation", 9);
    }
    else if (IsLean)
    {
      _ani.SetInteger("animation", 10);
    }
    else
    {
      _ani.SetInteger("animation", 7);
      transform.position = Waypoints[0];
      waypointIndex = 0;
    }
  }

  void Update()
  {
    if (IsStand || IsSit || IsLean)
      return;
    if (waypointIndex < Waypoints.Length)
    {
      transform.position = Vector3.MoveTowards(transform.position, Waypoints[waypointIndex], Speed * Time.deltaTime);

      // MoveTowards lands exactly on the target once it is within one step, so an exact zero
      // distance is reached.
      if (Vector3.Distance(Waypoints[waypointIndex], transform.position) == 0)
      {
        waypointIndex++;

        if (waypointIndex < Waypoints.Length)
        {
          var tDir = (Waypoints[waypointIndex] - Waypoints[waypointIndex - 1]).normalized;
          // For a segment along +x the angle is 0 and the yaw 90°, facing +x; along +z, atan2
          // gives -90 and the yaw is 0, facing +z.
          var angle = Mathf.Atan2(-tDir.z, tDir.x) * Mathf.Rad2Deg;
          transform.rotation = Quaternion.AngleAxis(angle + 90f, Vector3.up);
        }
      }
    }
    else
    {
      // The snap back does not rotate, so the extra keeps the last segment's facing until it
      // reaches waypoint 1.
      transform.position = Waypoints[0];
      waypointIndex = 0;
    }
  }
}
