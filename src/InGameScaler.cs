/*
 * Shrinks tall screens in Awake and stores the factor in the static scale, which otherwise stays
 * 1.
 */
using UnityEngine;

public class InGameScaler : MonoBehaviour
{
    public float iPhoneXScale = 0.9f;

    void Awake()
    {
        var aspect = (float)Screen.width / Screen.height;
        // For example, 1125 by 2436 gives about 0.46, which passes.
        if(aspect < 0.5f)
        {
            gameObject.transform.localScale = new Vector3(iPhoneXScale, iPhoneXScale, 1);

            scale = iPhoneXScale;
        }
    }

    public static float scale = 1f;
}
