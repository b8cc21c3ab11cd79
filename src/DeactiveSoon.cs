/*
 * Disables its own object Timer seconds after each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeactiveSoon : MonoBehaviour
{
    [SerializeField]
    float Timer;
    void OnEnable()
    {
        StartCoroutine(DeactiveCor());
    }

    IEnumerator DeactiveCor()
    {
        yield return new WaitForSeconds(Timer);
        gameObject.SetActive(false);
    }

}
