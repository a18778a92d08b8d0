/*
 * Drives one handle of a draggable arrow gizmo. It hides or shows the handle depending on its
 * direction relative to the screen centre, highlights it by raising its material alpha while the
 * pointer is over it, and relays press, drag and release to the shared my3DDragArrow controller.
 * On Windows and WebGL, hover is found by a raycast every frame; on other devices it is found only
 * at finger-down. The finger events set isMouseDown, and Update then calls myMouseDrag each frame
 * until release. isMouseOver is frozen while a drag is flagged, which keeps the drag and release
 * handlers, all gated on it, working after the pointer leaves the handle.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using PinJounery;
using UnityEngine;

public class My3DDragArrowSub : MonoBehaviour
{
 
    // 箭头材质。
    private Material myMaterial;

    // 是否鼠标在箭头上。
    private bool isMouseOver;
    // 鼠标是否按下并拖动箭头。
    private bool isMouseDown;

    //début de la flèche.
    public GameObject beginGObj;
    //fin de la flèche.
    public GameObject endGObj;
    //le centre de l'objet.
    public GameObject centerObj;

    // Start is called before the first frame update
    void Start()
    {
        // Renderer.material returns this renderer's own material instance, so the alpha changes
        // below affect only this handle.
        myMaterial = this.GetComponent<Renderer>().material;
        try
        {
            //Liste des modèles de carte graphique
            List<string> graphicsDeviceNames = new List<string>();
            graphicsDeviceNames.Add("Intel(R) G41 Express Chipset");
            // Only on the listed graphics device is the material switched to the Standard shader
            // in alpha-blended mode: blend factors, no depth writes, matching keywords and render
            // queue 3000 are set together so it renders see-through.
            if (graphicsDeviceNames.Contains(SystemInfo.graphicsDeviceName))
            {
                myMaterial.shader = Shader.Find("Standard");
                myMaterial.SetFloat("_Mode", 3);
                myMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                myMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                myMaterial.SetInt("_ZWrite", 0);
                myMaterial.DisableKeyword("_ALPHATEST_ON");
                myMaterial.EnableKeyword("_ALPHABLEND_ON");
                myMaterial.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                myMaterial.renderQueue = 3000;
            }
        }
        catch { }
    }

    // Update is called once per frame
    void Update()
    {
        if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.my3DDragArrow != null && ShareMethods.shareMethods.my3DDragArrow.isOpen
           && ShareMethods.is3D)
        {
            // While a drag is in progress, visibility, rotation and hover polling are skipped, so
            // the handle cannot be hidden or lose its highlight mid-drag.
            if (isMouseDown)
            {
                //dragging the arrow
                myMouseDrag();
                return;
            }

            Vector3 centerP = ShareMethods.DiliScreenToWorldPoint(
                new Vector3(Screen.width / 2, Screen.height / 2, 0), GlobalObject.camera3D);

            //We find the angle between the middle of the screen and the wall.
            float angle = 0;
            if (beginGObj != null && endGObj != null)
            {
                // cen is the arrow's start, so this is the angle at beginGObj between the
                // direction to the screen-centre point and the direction to endGObj, from 0 to 180
                // degrees. Example: 90 keeps the handle usable, while 30 or 160 hides it; exactly
                // 180 becomes 0 under % 180 and is hidden. If beginGObj coincides with either
                // point, the result is NaN, both tests fail and the handle stays shown.
                angle = Angle(beginGObj.transform.position, centerP, endGObj.transform.position);

                //If the arrow is less than 45° or more than 135°, then we don't show them.
                if (angle % 180 > 135 || angle % 180 < 45)
                {
                    if (this.gameObject != null)
                    {
                        //Set the arrow layer to 15 for being unreachable.
                        this.gameObject.layer = 15;
                    }
                    if (this.GetComponent<BoxCollider>() != null)
                    {
                        // A disabled collider no longer gets mouse callbacks or raycast hits, so a
                        // hidden handle can't be hovered or grabbed. centerObj is toggled only
                        // when the handle has a BoxCollider.
                        this.GetComponent<BoxCollider>().enabled = false;
                        if (centerObj != null)
                        {
                            centerObj.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (this.gameObject != null)
                    {
                        //Set the arrow layer to 0, it can be touch by mouse.
                        this.gameObject.layer = 0;
                    }
                    if (this.GetComponent<BoxCollider>() != null)
                    {
                        this.GetComponent<BoxCollider>().enabled = true;
                        if (centerObj != null)
                        {
                            centerObj.gameObject.SetActive(true);
                        }
                    }
                }
            }

            //Rotate on themselves.
            if (this.name == "rotate")
            {
                //We find the angle and make a rotation, so that the arrow is always facing the screen.
                Vector3 cameraPosition = GlobalObject.camera3D.transform.position;
                // The target keeps the parent's own height, so the parent turns about the vertical
                // axis toward the camera without tilting.
                transform.parent.LookAt(new Vector3(
                    cameraPosition.x,
                    transform.parent.position.y,
                    cameraPosition.z));
            }

            //For windows and web GL, we set mouse over color directly.
            if (ShareMethods.curDeviceType == MyDeviceType.Windows
                || ShareMethods.curDeviceType == MyDeviceType.WebGL)
            {
                // Windows and WebGL poll hover every frame; other devices check only at
                // finger-down.
                MyCheckMouseEnter();
            }
        }
        else
        {
            //For Windows and WebGL, we set mouse over color directly.
            if (DrawRoomScript.drawRoomScript.Arrow2D.activeSelf)
            {
                // In 2D mode, hover is polled only while the 2D arrow object is active.
                if (ShareMethods.curDeviceType == MyDeviceType.Windows
                    || ShareMethods.curDeviceType == MyDeviceType.WebGL)
                {
                    MyCheckMouseEnter();
                }
            }
        }
    }

    private float Angle(Vector3 cen, Vector3 first, Vector3 second)
    {
        // The radian result is converted to degrees by multiplying by 180 / angle180.
        float angle180 = 3.1415925f;
        float x1 = first.x - cen.x;
        float y1 = first.y - cen.y;
        float z1 = first.z - cen.z;
        float x2 = second.x - cen.x;
        float y2 = second.y - cen.y;
        float z2 = second.z - cen.z;
        float d = x1 * x2 + y1 * y2 + z1 * z2;
        float m1 = Mathf.Sqrt(x1 * x1 + y1 * y1 + z1 * z1);//A's modulus
        float m2 = Mathf.Sqrt(x2 * x2 + y2 * y2 + z2 * z2);//B's modulus
        // Acos of the dot product divided by both lengths gives the angle between the two offsets
        // in radians, from 0 to pi.
        float radian = Mathf.Acos(d / (m1 * m2));
        float angle = radian * 180 / angle180;
        return angle;
    }

    private void MyCheckMouseEnter()
    {
        Camera curCamera = ShareMethods.is3D ? GlobalObject.camera3D : GlobalObject.camera2D;
        Ray ray = ShareMethods.DiliScreenPointToRay(Input.mousePosition, curCamera);

        RaycastHit[] raycastHitArray;

        // 灰轮廓绘制时，屏蔽其他碰撞体
        if (DrawCeilingPartition.current.isDrawCeilingState)
        {
            // In ceiling drawing state the ray tests only layer 22, so colliders on other layers
            // are ignored.
            LayerMask layerMask = (LayerMask)(1 << 22);
            raycastHitArray = Physics.RaycastAll(ray, 10000, layerMask);
        }
        else
        {
            raycastHitArray = Physics.RaycastAll(ray, 10000);
        }

        var mouseOn = false;



        // The first hit in array order carrying the current mode's arrow tag decides. If its name
        // matches this object, the handle is hovered; if another handle comes first, the loop
        // stops unhovered. Hits without the tag are passed over.
        foreach (var hit in raycastHitArray)
        {

            string dragArrowTag = ShareMethods.is3D ? "3DDragArrow" : "2DArrow";

            if (hit.transform.CompareTag(dragArrowTag) && hit.transform.name == this.name)
            {
                mouseOn = true;
                break;
            }
            //Can see through the arrow when hiding.
            else if (hit.transform.CompareTag(dragArrowTag)) { break; }
        }

        // Called with false when nothing matched, which clears the highlight.
        setMouseOverColor(mouseOn);
    }


    #region 3D

    private void OnFingerDown(FingerDownEvent gesture)
    {
        // Other devices have no per-frame hover poll, so the hit test runs at the moment of the
        // press.
        if (ShareMethods.curDeviceType != MyDeviceType.Windows
            && ShareMethods.curDeviceType != MyDeviceType.WebGL)
            MyCheckMouseEnter();


        if (isMouseOver)
        {
            myMouseDown();
        }
    }

    private void OnFingerUp(FingerUpEvent gesture)
    {
        if (isMouseOver)
        {
            myMouseUp();
        }
    }

    /// <summary>
    /// Alphas in the 0 to 1 range: about 0.27 at rest and 0.59 when hovered.
    /// </summary>
    private float defAlpha = 70.0f / 255;
    private float mouseOverAlpha = 150.0f / 255;


    // 设置箭头在鼠标移动时的颜色.
    private void setMouseOverColor(bool status)
    {
        if (myMaterial == null)
        {
            return;
        }
        // While a drag is flagged, hover state and colour are left untouched, so isMouseOver stays
        // true for myMouseDrag and myMouseUp even after the pointer slides off.
        if (ShareMethods.is3D)
        {
            if (ShareMethods.shareMethods.my3DDragArrow == null ||
                ShareMethods.shareMethods.my3DDragArrow.beginDragArrow)
            {
                return;
            }
        }
        else
        {
            if (DrawRoomScript.drawRoomScript.isDrag2DArrow)
            {
                return;
            }
        }
        isMouseOver = status;
        // The shared controller's isOverArrow is written in 2D mode as well.
        ShareMethods.shareMethods.my3DDragArrow.isOverArrow = status;
        if (isMouseOver)
        {
            // Only alpha changes; RGB is kept from the current colour.
            myMaterial.color = new Color(
                myMaterial.color.r,
                myMaterial.color.g,
                myMaterial.color.b,
                mouseOverAlpha);
        }
        else
        {
            myMaterial.color = new Color(
                myMaterial.color.r,
                myMaterial.color.g,
                myMaterial.color.b,
                defAlpha);
        }
    }

    void OnMouseEnter()
    {
        // These collider callbacks set hover on desktop alongside the per-frame raycast in
        // MyCheckMouseEnter.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows
            || ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            setMouseOverColor(true);
        }
    }

    private void OnMouseOver()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.Windows
            || ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            setMouseOverColor(true);
        }
    }

    private void OnMouseExit()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.Windows
            || ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            setMouseOverColor(false);
        }
    }



    private void myMouseDown()
    {
        if (isMouseOver)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Windows
                || ShareMethods.curDeviceType == MyDeviceType.WebGL)
            {
                //For Windows and WebGL, we have to use Input.GetMouseButton.
                if (!Input.GetMouseButton(0)
                    || Input.GetMouseButton(1)
                    || Input.GetMouseButton(2))
                {
                    return;
                }
            }

            // Set before dragArrowBegin so the next Update routes to myMouseDrag.
            isMouseDown = true;
            setMouseOverColor(true);
            ShareMethods.shareMethods.my3DDragArrow.dragArrowBegin(this.gameObject);
        }
    }

    private void myMouseDrag()
    {
        if (isMouseOver)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Windows
                || ShareMethods.curDeviceType == MyDeviceType.WebGL)
            {
                //For Windows and WebGL, we have to use Input.GetMouseButton.
                if (!Input.GetMouseButton(0)
                    || Input.GetMouseButton(1)
                    || Input.GetMouseButton(2))
                {
                    // Returning here skips this frame's update but leaves isMouseDown set, so
                    // Update keeps routing here until finger-up.
                    return;
                }
            }

            ShareMethods.shareMethods.my3DDragArrow.dragArrowUpdate();
        }
    }

    private void myMouseUp()
    {
        if (isMouseOver)
        {
            isMouseDown = false;
            ShareMethods.shareMethods.my3DDragArrow.dragArrowEnd();
            // Placed after dragArrowEnd; setMouseOverColor ignores the call while the controller
            // still reports beginDragArrow.
            setMouseOverColor(false);
        }
    }
    #endregion
}
