/*
 * Sweeps a slash around when switched on. It shows its effect, turns its collider on for a 0.3 s
 * half-turn, and then waits 1 s before switching off. Any player touched during the sweep is hurt
 * by the damage value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SlashAroundAttack : MonoBehaviour
{
    [HideInInspector]public float damage;
    [HideInInspector]public float timer;
    public GameObject Effect;
    void OnEnable(){
        Effect.transform.localRotation=Quaternion.identity;
        Effect.transform.SetParent(null);
        Effect.SetActive(true);

        // The collider is on only while the sweep turns, so hits can happen only in those 0.3 s.
        GetComponent<Collider>().enabled=true;

    // Adds 180° about local Z at even speed. Because this adds to the current angle,
    // SlashAroundReady resets the local rotation before each use.
    transform.DORotate(new Vector3(0,0,180),0.3f,RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(()=>{
        GetComponent<Collider>().enabled=false;
        StartCoroutine(DeactiveCor());
    });
        
    }
    IEnumerator DeactiveCor(){
        yield return new WaitForSeconds(1.0f);
        gameObject.SetActive(false);
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player")){
            other.GetComponent<PlayerMove>().PlayerGetDamage(damage,gameObject);
        }
    }
}
