/*
 * Positions the camera at the offset from the player captured in Awake, or at the midpoint between
 * the player and ChaseObj, adding a fading sideways shake. IsCameraLock stops that following while
 * DOTween moves run. It starts true and is cleared only by the completion callbacks in
 * ChaseObjCor, ChaseBossCor and CameraOriView, so following begins after one of those finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class CameraMove : MonoBehaviour
{
    public EPOOutline.Outliner Outline;
    [SerializeField]
    GameObject Player;
    [SerializeField]
    GameObject cameraRotObj;
    Vector3 vec3temp;
    float shakeTimer;
    float shakePower;
    float shakePowerMinus;
    float shakePhase;
    int vibrate;

    bool IsCameraLock;
    GameObject ChaseObj;
    void Awake()
    {

        vec3temp = transform.position - Player.transform.position;
        IsCameraLock = true;

    }
    void Update()
    {
        if (!IsCameraLock)
        {
            if (shakeTimer > 0)
            {
                shakeTimer -= Time.deltaTime;
                shakePower -= shakePowerMinus * Time.deltaTime;
                if(ChaseObj != null)
                {
                    // The shake adds shakePower times sin² of the phase along world x, so the
                    // offset stays between 0 and shakePower and never goes left.
                    transform.position = (Player.transform.position + ChaseObj.transform.position) * 0.5f + vec3temp + Vector3.right * shakePower * Mathf.Sin(shakePhase) * Mathf.Sin(shakePhase);
                }
                else
                transform.position = Player.transform.position + vec3temp + Vector3.right * shakePower * Mathf.Sin(shakePhase) * Mathf.Sin(shakePhase);
                // sin² repeats every π radians, so a vib of 20 gives about 6.4 pushes per second.
                shakePhase += vibrate * Time.deltaTime;
            }
            else
            {
                if (ChaseObj != null)
                {
                    transform.position = (Player.transform.position + ChaseObj.transform.position) * 0.5f + vec3temp;
                }
                else
                transform.position = Player.transform.position + vec3temp;
            }
        }
    }
    public void CameraShake(float timer, float Power, int vib)
    {
        shakePhase = 0;
        shakeTimer = timer;
        shakePower = Power;
        // The timer must be positive; with timer 0.5 and Power 1, the power drops by 2 per second
        // and reaches 0 as the timer runs out.
        shakePowerMinus = shakePower / shakeTimer;
        vibrate = vib;
    }

    public void ChaseObjCamera(GameObject obj, float timer)
    {
        StartCoroutine(ChaseObjCor(obj, timer));
    }

    IEnumerator ChaseObjCor(GameObject obj,float timer)
    {
        // ChaseObj is followed at once, and after timer seconds the camera tweens back to the
        // player over 0.2 s before following resumes.
        ChaseObj = obj;
        yield return new WaitForSeconds(timer);
        IsCameraLock = true;
        ChaseObj = null;
        transform.DOMove(Player.transform.position + vec3temp, 0.2f).OnComplete(() => IsCameraLock = false);
    }

    public void ChaseBossCamera(GameObject obj, float timer)
    {
        StartCoroutine(ChaseBossCor(obj, timer));
    }

    IEnumerator ChaseBossCor(GameObject obj, float timer)
    {
        IsCameraLock = true;
        // SetUpdate(true) lets the tween ignore Time.timeScale. With timer 4, the camera moves to
        // the boss over 1 s, holds for 1 s and then returns over 1 s.
        transform.DOMove(obj.transform.position + vec3temp,timer*0.25f).SetUpdate(true);
        yield return new WaitForSeconds(timer * 0.5f);
        transform.DOMove(Player.transform.position + vec3temp, timer * 0.25f).OnComplete(() => IsCameraLock = false);
    }



    public void CutScene()
    {
        StartCoroutine(CutSceneCor());
    }

    IEnumerator CutSceneCor()
    {
        // Turns the pivot 180 degrees and zooms from 30 to 15 over 2 s; CameraOriView reverses
        // both and then releases the lock.
        Vector3 vec3temp = Vector3.zero;
        vec3temp.y = 180;
        cameraRotObj.transform.rotation = Quaternion.Euler(vec3temp);
        GetComponent<Camera>().fieldOfView = 30;
        GetComponent<Camera>().DOFieldOfView(15, 2).SetUpdate(true);
        yield return null;
    }

    public void CameraOriView()
    {
        Vector3 vec3temp = Vector3.zero;
        cameraRotObj.transform.DORotate(vec3temp, 2f).SetUpdate(true);
        GetComponent<Camera>().DOFieldOfView(30, 2).SetUpdate(true).OnComplete(() => IsCameraLock = false);
    }

    public void DeadCamera()
    {
        GetComponent<Camera>().DOFieldOfView(20, 0.5f);
        Outline.enabled=false;
    }

}
