// Stand-in for NGUI (Tasharen's Next-Gen UI, global namespace): the widgets (UIWidget, UILabel,
// UISprite, UITexture) holding their state, UICamera's event state (mainCamera, currentCamera,
// currentTouch, lastHit: what a ray from the pointer through the UI camera hits, updated each frame),
// NGUITools.AddChild and NGUIMath.CalculateAbsoluteWidgetBounds. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A rectangle of UI: its size in pixels, drawing depth and colour tint.</summary>
public class UIWidget : MonoBehaviour
{
    [SerializeField] internal Color mColor = Color.white;
    [SerializeField] internal int mWidth = 100;
    [SerializeField] internal int mHeight = 100;
    [SerializeField] internal int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }

    /// <summary>Widgets with a higher depth are drawn over those with a lower one.</summary>
    public int depth { set { mDepth = value; } }

    /// <summary>Width in pixels (at least 2, as NGUI keeps it).</summary>
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }

    /// <summary>Height in pixels (at least 2, as NGUI keeps it).</summary>
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }

    /// <summary>The widget's four corners in world space (bottom-left, top-left, top-right, bottom-right), pivot at its centre.</summary>
    internal Vector3[] worldCorners
    {
        get
        {
            float hx = mWidth * 0.5f, hy = mHeight * 0.5f;
            var t = transform;
            return new[]
            {
                t.TransformPoint(new Vector3(-hx, -hy, 0f)),
                t.TransformPoint(new Vector3(-hx, hy, 0f)),
                t.TransformPoint(new Vector3(hx, hy, 0f)),
                t.TransformPoint(new Vector3(hx, -hy, 0f)),
            };
        }
    }
}

/// <summary>A text widget.</summary>
public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;

    public string text { get { return mText; } set { mText = value ?? ""; } }

    public int fontSize { set { mFontSize = Mathf.Clamp(value, 0, 256); } }
}

/// <summary>A widget showing a sprite of an atlas, named by spriteName.</summary>
public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";

    public string spriteName { set { mSpriteName = value ?? ""; } }
}

/// <summary>A widget showing a texture.</summary>
public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture { set { mTexture = value; } }
}

/// <summary>
/// NGUI's event camera. The stand-in keeps its static event state: each frame (Update) the pointer is
/// the mouse position and lastHit is what a ray from it through this camera hits (default when nothing,
/// and while the camera is switched off: it shows nothing then, as the plan's camera in the 3D view).
/// As NGUI does, the object the left button went down on gets OnPress(true), OnDrag(delta) while the
/// held pointer moves, and OnPress(false) when the button comes up.
/// </summary>
public class UICamera : MonoBehaviour
{
    /// <summary>The state of the pointer (mouse or touch) that raised the current event.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        internal Vector2 lastPos;
        internal Vector2 delta;
        internal GameObject current;
        internal GameObject pressed;
    }

    static readonly List<UICamera> s_List = new List<UICamera>();

    // The engine stand-in's Reset (between tests) clears the event state.
    static UICamera()
    {
        StandIn.Engine.Resetting += () =>
        {
            s_List.Clear();
            lastHit = new RaycastHit();
            currentCamera = null;
            currentTouch = new MouseOrTouch();
        };
    }

    /// <summary>The last hit of the event ray.</summary>
    public static RaycastHit lastHit;

    /// <summary>The camera that handled the current event.</summary>
    public static Camera currentCamera;

    /// <summary>The pointer of the current event.</summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    /// <summary>How far the event ray reaches.</summary>
    internal float rangeDistance = -1f;

    Camera mCam;

    Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

    /// <summary>The camera of the first enabled UICamera: the one that handles events.</summary>
    public static Camera mainCamera
    {
        get
        {
            for (int i = 0; i < s_List.Count; i++)
                if (s_List[i] != null && s_List[i].cachedCamera != null) return s_List[i].cachedCamera;
            return null;
        }
    }

    void OnEnable() { if (!s_List.Contains(this)) s_List.Add(this); }

    void OnDisable() { s_List.Remove(this); }

    void Update()
    {
        if (mainCamera != cachedCamera || cachedCamera == null) return;
        Vector2 pos = Input.mousePosition;
        currentTouch.lastPos = currentTouch.pos;
        currentTouch.delta = pos - currentTouch.pos;
        currentTouch.pos = pos;
        currentCamera = cachedCamera;
        RaycastHit hit;
        float dist = rangeDistance > 0f ? rangeDistance : cachedCamera.farClipPlane - cachedCamera.nearClipPlane;
        if (cachedCamera.enabled && Physics.Raycast(cachedCamera.ScreenPointToRay(pos), out hit, dist))
        {
            lastHit = hit;
            currentTouch.current = hit.collider != null ? hit.collider.gameObject : null;
        }
        else
        {
            lastHit = new RaycastHit();
            currentTouch.current = null;
        }

        if (Input.GetMouseButtonDown(0))
        {
            currentTouch.pressed = currentTouch.current;
            Notify(currentTouch.pressed, "OnPress", true);
        }
        else if (Input.GetMouseButton(0) && currentTouch.delta != Vector2.zero)
            Notify(currentTouch.pressed, "OnDrag", currentTouch.delta);
        if (Input.GetMouseButtonUp(0) && currentTouch.pressed != null)
        {
            var pressed = currentTouch.pressed;
            currentTouch.pressed = null;
            Notify(pressed, "OnPress", false);
        }
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }
}

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent, reset to the parent's origin, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            var t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

public static class NGUIMath
{
    /// <summary>World-space bounds of all active widgets under trans (itself included); empty bounds at trans when none.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
        var widgets = trans.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);
        bool any = false;
        var b = new Bounds(trans.position, Vector3.zero);
        foreach (var w in widgets)
        {
            if (!w.enabled) continue;
            foreach (var c in w.worldCorners)
            {
                if (!any) { b = new Bounds(c, Vector3.zero); any = true; }
                else b.Encapsulate(c);
            }
        }
        return b;
    }
}
