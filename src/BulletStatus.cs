using UnityEngine;

/// <summary>
/// Dir and Damage are hidden from the Inspector; Speed and BulletLifeTime appear there.
/// </summary>
public class BulletStatus : MonoBehaviour
{
    // 하나의 총알의 방향
    [HideInInspector]
    public Vector3 Dir = new Vector3();

    // 하나의 총알의 속도
    public float Speed;

    // 하나의 총알의 피해량
    [HideInInspector]
    public float Damage;
    
    // 총알이 사라지기까지의 시간
    public float BulletLifeTime;
}
