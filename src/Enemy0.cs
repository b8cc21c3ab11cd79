/*
 * An AI subclass whose per-frame Update does nothing.
 */
using UnityEngine;

public class Enemy0 : AI
{
  void Update()
  {
  }
}
