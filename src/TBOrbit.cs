using UnityEngine;

/// <summary>
/// Orbit camera of the 3D view: the camera looks at target from a distance, yaw and pitch that
/// ease towards their ideal values (IdealDistance, IdealYaw, IdealPitch, clamped to the limits).
/// In 3D, while isrotate is on, dragging with the mouse turns it, the wheel zooms, and WASD / arrow keys
/// (ShortCutKeys) move the panning offset. The render panels mark their own use
/// (isInRenderImage, RenderImageMaxHeight) and read whether the user is dragging it.
/// </summary>
public class TBOrbit : MonoBehaviour
{
    /// <summary>The point looked at.</summary>
    public Transform target;

    public float minDistance = 1f;
    public float maxDistance = 50f;
    public float minPitch = -80f;
    public float maxPitch = 80f;

    /// <summary>Degrees turned per pixel of drag.</summary>
    public float yawSensitivity = 0.3f;
    public float pitchSensitivity = 0.3f;

    /// <summary>Share of the distance zoomed per wheel step.</summary>
    public float zoomSensitivity = 0.1f;

    /// <summary>Ease towards the ideal values instead of jumping.</summary>
    public bool smoothMotion = true;
    public float smoothOrbitSpeed = 8f;
    public float smoothZoomSpeed = 8f;

    /// <summary>Whether dragging turns the camera (drags of products and arrows switch it off).</summary>
    public bool isrotate = true;

    /// <summary>True while a render panel uses the camera.</summary>
    [HideInInspector]
    public bool isInRenderImage;

    /// <summary>Highest camera height the render panel allows.</summary>
    [HideInInspector]
    public float RenderImageMaxHeight;

    /// <summary>True while the user drags the camera with the mouse.</summary>
    [HideInInspector]
    public bool onDragCamera;

    /// <summary>True while the user moves the camera with the keyboard.</summary>
    [HideInInspector]
    public bool onKeyDragCamera;

    /// <summary>The object the camera is centred on, if any.</summary>
    [HideInInspector]
    public GameObject Seletctobj;

    [HideInInspector]
    public float distance = 10f;
    [HideInInspector]
    public float yaw;
    [HideInInspector]
    public float pitch;

    public float idealDistance = 10f;
    public float idealYaw;
    public float idealPitch;

    /// <summary>Panning offset added to the target position.</summary>
    [HideInInspector]
    public Vector3 panOffset = Vector3.zero;

    Vector3 lastMousePosition;

    public float IdealDistance
    {
        get { return idealDistance; }
        set { idealDistance = Mathf.Clamp(value, minDistance, maxDistance); }
    }

    public float IdealYaw
    {
        get { return idealYaw; }
        set { idealYaw = value; }
    }

    public float IdealPitch
    {
        get { return idealPitch; }
        set { idealPitch = Mathf.Clamp(value, minPitch, maxPitch); }
    }

    void Start()
    {
        distance = IdealDistance = idealDistance;
        yaw = idealYaw;
        pitch = IdealPitch = idealPitch;
    }

    /// <summary>Switched off (an arrow drag), it sees no release: a camera drag begun ends here.</summary>
    void OnDisable()
    {
        onDragCamera = false;
    }

    /// <summary>Puts the camera back over its target (drops the panning offset).</summary>
    public void ResetPanning()
    {
        panOffset = Vector3.zero;
    }

    void Update()
    {
        onKeyDragCamera = Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D)
            || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow);
        if (!isrotate || !ShareMethods.is3D)
        {
            onDragCamera = false;
            return;
        }
        if (Input.GetMouseButtonDown(0) && !PanelManger.IsClickOnUGUI)
        {
            onDragCamera = true;
            lastMousePosition = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            onDragCamera = false;
        }
        if (onDragCamera && Input.GetMouseButton(0))
        {
            Vector3 delta = Input.mousePosition - lastMousePosition;
            lastMousePosition = Input.mousePosition;
            IdealYaw += delta.x * yawSensitivity;
            IdealPitch -= delta.y * pitchSensitivity;
        }
        float wheel = Input.GetAxis("Mouse ScrollWheel");
        if (wheel != 0f && !PanelManger.IsClickOnUGUI)
        {
            IdealDistance = idealDistance * (1f - wheel * zoomSensitivity * 10f);
        }
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        if (smoothMotion)
        {
            float t = Mathf.Clamp01(Time.deltaTime * smoothOrbitSpeed);
            yaw = Mathf.LerpAngle(yaw, idealYaw, t);
            pitch = Mathf.LerpAngle(pitch, idealPitch, t);
            distance = Mathf.Lerp(distance, idealDistance, Mathf.Clamp01(Time.deltaTime * smoothZoomSpeed));
        }
        else
        {
            yaw = idealYaw;
            pitch = idealPitch;
            distance = idealDistance;
        }
        Quaternion rotation = Quaternion.Euler(pitch, yaw, 0f);
        Vector3 focus = target.position + panOffset;
        transform.rotation = rotation;
        transform.position = focus - rotation * Vector3.forward * distance;
    }
}
