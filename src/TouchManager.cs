using UnityEngine;

/// <summary>
/// Reads touch, mouse and joystick input: tells the modes apart, locks input, and walks the
/// player where the ground is tapped (or along the stick in joystick mode).
/// </summary>
public class TouchManager : MonoBehaviour
{
    public static TouchManager Instance;

    public enum Mode { Touch, Mouse, Joystick }
    static Mode lastDesktopMode = Mode.Mouse;

    public bool locked;
    bool paused;
    public Vector3 pausePos;

    public delegate void OnExitTouch();
    public OnExitTouch onExitTouch;

    [Header("Walking")]
    public LayerMask groundLayerMask = 1 << 9; // 9 = Map
    public float joystickStepDistance = 1f;

    [Header("Sprites: default, mouse, joystick")]
    public Sprite[] platformSpecificSprites_Close;
    public Sprite[] platformSpecificSprites_Validate;

    Vector3 lastMousePosition;

    static readonly string[] joystickButtons = { "Submit", "Cancel", "Pause", "ShowArtworks", "ShockWave", "SwitchTarget_Left", "SwitchTarget_Right" };

    void Awake()
    {
        Instance = this;
        lastMousePosition = Input.mousePosition;
    }

    public static Mode GetCurrentMode()
    {
        if (Application.isMobilePlatform)
        {
            return Mode.Touch;
        }
        return lastDesktopMode;
    }

    public static Vector2 GetInputDirection()
    {
        return new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
    }

    // Touches are read through the mouse, which a touch screen drives with its first finger.
    public static bool GetEnterTouch()
    {
        return Input.GetMouseButtonDown(0);
    }

    public static bool GetExitTouch()
    {
        return Input.GetMouseButtonUp(0);
    }

    public static bool GetDoubleTouch()
    {
        if (Application.isMobilePlatform)
        {
            return Input.touchCount >= 2;
        }
        return Input.GetButton("ShockWave");
    }

    public void Lock()
    {
        locked = true;
    }

    public void Unlock()
    {
        locked = false;
    }

    public void UnPause()
    {
        paused = false;
    }

    void Update()
    {
        UpdateMode();

        if (GetExitTouch() && onExitTouch != null)
        {
            onExitTouch();
        }

        // Menus have no player.
        if (Player.Instance == null || locked)
        {
            return;
        }

        if (GetCurrentMode() == Mode.Joystick)
        {
            UpdateJoystick();
        }
        else
        {
            UpdatePointer();
        }
    }

    void UpdateMode()
    {
        if (Input.GetMouseButtonDown(0) || Input.mousePosition != lastMousePosition)
        {
            lastDesktopMode = Mode.Mouse;
        }
        lastMousePosition = Input.mousePosition;

        bool joystick = GetInputDirection().magnitude > 0.2f;
        foreach (string button in joystickButtons)
        {
            joystick |= Input.GetButtonDown(button);
        }
        if (joystick)
        {
            lastDesktopMode = Mode.Joystick;
        }
    }

    void UpdatePointer()
    {
        Camera cam = Camera.main;
        if (cam == null) return;
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);

        if (GetEnterTouch())
        {
            // A press on an activable is handled by the activable, which unpauses walking when it
            // is done. A new press elsewhere walks again.
            paused = false;
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000f) && hit.collider.GetComponentInParent<Activable>() != null)
            {
                paused = true;
            }
        }

        if (paused || !Input.GetMouseButton(0))
        {
            return;
        }

        RaycastHit ground;
        if (Physics.Raycast(ray, out ground, 1000f, groundLayerMask))
        {
            Player.Instance.MoveTo(ground.point);
        }
    }

    void UpdateJoystick()
    {
        Vector2 dir = GetInputDirection();
        if (paused || dir.magnitude < 0.2f || Camera.main == null)
        {
            return;
        }

        // The stick is turned to the camera's facing, flattened on the ground.
        Transform cam = Camera.main.transform;
        Vector3 forward = cam.forward;
        forward.y = 0;
        Vector3 right = cam.right;
        right.y = 0;
        Vector3 move = forward.normalized * dir.y + right.normalized * dir.x;

        Player.Instance.MoveTo(Player.Instance.GetTransform.position + move.normalized * joystickStepDistance);
    }
}
