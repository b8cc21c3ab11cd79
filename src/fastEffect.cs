/*
 * Puts a detached effect back under its owner at its first local pose whenever it is turned on,
 * then switches it off after timer seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fastEffect : MonoBehaviour
{
    [SerializeField] GameObject parentObj;
    [SerializeField] float timer;
    Vector3 oriPos;
    Quaternion oriRot;
    void Awake()
    {
        oriPos=transform.localPosition;
        oriRot=transform.localRotation;
    }
    void OnEnable(){
        StartCoroutine(DeactiveCor());
    }
    IEnumerator DeactiveCor(){
        // Effects are detached when fired, so each enable first puts it back under parentObj at
        // the pose saved in Awake.
        transform.SetParent(parentObj.transform);
        
        transform.localPosition=oriPos;
        transform.localRotation=oriRot;
        
        yield return new WaitForSeconds(timer);
        gameObject.SetActive(false);
    }
}
