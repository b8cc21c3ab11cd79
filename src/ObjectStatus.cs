using UnityEngine;

/// <summary>
/// Shared status of every moving body: HP, speed and friction. ObjectMove, AI (enemies) and
/// PlayerMove derive from it; HPScript reads CurHP/MaxHP through it.
/// </summary>
public class ObjectStatus : MonoBehaviour
{
    public float MaxHP;
    [HideInInspector]
    public float CurHP;
    // Velocity the body gets in FixedUpdate.
    [HideInInspector]
    public Vector3 Speed;
    // Share of Speed lost each frame, e.g. 0.1 keeps 90%.
    public float Friction = 0.1f;
}
