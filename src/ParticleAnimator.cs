/*
 * Advances the particle system by hand using real elapsed time each frame, so its pace does not
 * depend on Time.timeScale.
 */
using UnityEngine;

public class ParticleAnimator : MonoBehaviour
{
  ParticleSystem particle;

  float lasttime;
  float deltaTime;

  void Awake()
  {
    particle = GetComponent<ParticleSystem>();
  }

  void OnEnable()
  {
    // Resetting the timestamp on enable avoids one large step covering the time spent disabled.
    lasttime = Time.realtimeSinceStartup;
  }

  void Update()
  {
    deltaTime = Time.realtimeSinceStartup - lasttime;
    particle.Simulate(deltaTime, true, false);
    lasttime = Time.realtimeSinceStartup;
  }
}
