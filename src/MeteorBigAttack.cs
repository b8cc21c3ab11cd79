/*
 * Moves a big meteor along a fixed downward slant until it drops below y = -2. It then shows an
 * impact effect on the ground, shakes the camera and turns on its hit collider for 0.1 s. Next it
 * scatters the pooled small meteors around the impact point, goes back under _Parent and switches
 * off. OnEnable resets the landed flag and the collider for the next use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeteorBigAttack : MonoBehaviour
{
    [SerializeField] GameObject AttackEffect;
    [SerializeField] Transform _Parent;
    [SerializeField] Collider _col;
    [HideInInspector]public float Damage;
    public GameObject[] SmallMeteor;
    Vector3 Dir;
    const float Speed=100;
    bool IsLand=false;
    const float SmallRange=30;
    Camera camera;
    void OnEnable(){
        IsLand=false;
        AttackEffect.SetActive(false);
        _col.enabled=false;
    }
    void Start()
    {
        camera=Camera.main;
        // The vector (1, -√3, 0) has length 2 and points 60° below horizontal, so the meteor moves
        // at 200 units per second.
        Dir=Vector3.right+Vector3.down*Mathf.Sqrt(3);
    }


    void FixedUpdate()
    {
        if(!IsLand)
        {
            if(transform.position.y<=-2)
            {
                IsLand=true;
                // Subtracting the current height puts the effect at y = 0, straight under the
                // meteor.
                AttackEffect.transform.position=transform.position-Vector3.up*transform.position.y;
                AttackEffect.transform.SetParent(null);
                AttackEffect.SetActive(true);
                camera.GetComponent<CameraMove>().CameraShake(0.2f,0.5f,30);
                _col.enabled=true;
                StartCoroutine(DeactiveCor());
            }
            else{
            transform.Translate(Dir*Time.deltaTime*Speed,Space.World);}
        }
    }
    IEnumerator DeactiveCor(){
        for(int i=0;i<SmallMeteor.Length;i++){
            SmallMeteor[i].transform.SetParent(null);
            
            SmallMeteor[i].GetComponent<MeteorSmallReady>().StartPos=transform.position;
            // Each small meteor is placed at ground height, up to 30 units off the impact point in
            // x and z, and is given the big meteor's position as its start.
            SmallMeteor[i].transform.position=transform.position-Vector3.up*transform.position.y+Vector3.right*Random.Range(-SmallRange,SmallRange)+Vector3.forward*Random.Range(-SmallRange,SmallRange);
            SmallMeteor[i].SetActive(true);
        }
        yield return new WaitForSeconds(0.1f);
        _col.enabled=false;
        // Going back under _Parent returns the meteor to its pool position for the next cast.
        transform.SetParent(_Parent);
        gameObject.SetActive(false);
        yield return null;
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player")){
            other.GetComponent<PlayerMove>().PlayerGetDamage(Damage,gameObject);
            // Turning off the collider limits each landing to one hit.
            _col.enabled=false;
        }
    }
}
