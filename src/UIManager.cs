using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating joystick of the Game scene. While JoystickBack is shown (GameManager shows it at its
/// rest place during play), a touch moves the pad under the finger, dragging moves the knob
/// (clamped to Radius) and gives JoystickDir; releasing puts the pad back to rest.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public GameObject JoystickBack;
    // The knob, a child of JoystickBack.
    public GameObject Joystick;
    // Knob travel in screen pixels.
    public float Radius = 150f;

    // Move direction on the ground (x = screen right, z = screen up), length 0..1.
    [HideInInspector]
    public Vector3 JoystickDir;
    Vector3 touchOrigin;
    bool isTouch;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (!JoystickBack.activeInHierarchy)
        {
            isTouch = false;
            JoystickDir = Vector3.zero;
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            isTouch = true;
            touchOrigin = Input.mousePosition;
            JoystickBack.transform.position = touchOrigin;
            SetAlpha(1f);
        }
        if (isTouch && Input.GetMouseButton(0))
        {
            Vector3 drag = Vector3.ClampMagnitude(Input.mousePosition - touchOrigin, Radius);
            drag.z = 0f;
            Joystick.transform.localPosition = drag;
            JoystickDir = new Vector3(drag.x, 0f, drag.y) / Radius;
        }
        if (isTouch && Input.GetMouseButtonUp(0))
        {
            isTouch = false;
            JoystickDir = Vector3.zero;
            // Same rest place and look as GameManager's TimeBackCor sets.
            JoystickBack.GetComponent<RectTransform>().anchoredPosition = Vector2.up * 450f;
            Joystick.transform.localPosition = Vector3.zero;
            SetAlpha(0.3f);
        }
    }

    void SetAlpha(float alpha)
    {
        JoystickBack.GetComponent<Image>().color = new Color(1f, 1f, 1f, alpha);
        Joystick.GetComponent<Image>().color = new Color(1f, 1f, 1f, alpha);
    }
}
