/*
 * Keeps the first awakened instance as the singleton; GetIAPStatus returns false.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour
{
    public static IAPManager instance;

    private void Awake()
    {
        if (null == instance)
            instance = this;
    }

    public bool GetIAPStatus()
    {
        return false;
    }
}
