/*
 * Applies Speed as the Rigidbody velocity each physics step and shrinks it by the Friction
 * fraction every frame.
 */
using UnityEngine;

public class ObjectMove : ObjectStatus
{
  private Rigidbody _rb;
  void Start()
  {
    _rb = GetComponent<Rigidbody>();
  }

  void Update()
  {
    Speed *= 1f - Friction;
  }

  private void FixedUpdate()
  {
    _rb.velocity = Speed;
  }
}
