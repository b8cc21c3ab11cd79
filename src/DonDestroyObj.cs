/*
 * Keeps the attached GameObject alive across scene loads, starting from Awake.
 */
using UnityEngine;

public class DonDestroyObj : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
