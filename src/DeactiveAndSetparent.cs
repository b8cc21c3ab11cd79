/*
 * Detaches the object when it is enabled so it stays where it was spawned, then after Timer
 * seconds reattaches it to Parent at zero local position and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeactiveAndSetparent : MonoBehaviour
{
    public float Timer;
    [SerializeField]
    GameObject Parent;
    private void OnEnable()
    {
        StartCoroutine(DeactiveCor());
    }

    IEnumerator DeactiveCor()
    {
        transform.SetParent(null);
        yield return new WaitForSeconds(Timer);
        transform.SetParent(Parent.transform);
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

}
