/*
 * Handles dragging of 2D editor handles that move or rotate a camera path (curLocus) or a single
 * dragged camera (curDragCam). The field type picks the mode: 0 moves along local y, 1 along local
 * x, and 2 rotates around the path's box center. OnPointerDown records the press position, and
 * OnDrag and OnEndDrag route each event to the move or rotate routine with an end flag. While a
 * path is moved, only its container transform is offset. On drag end, that offset is added into
 * every camera's own position and the container is reset to zero, so the cameras keep the move.
 * Rotation needs curLocus to be set, since that path reads it without a null check.
 */
using DestMath;
using DilitechUnityShare;
using UnityEngine;
using UnityEngine.EventSystems;

public class RenderVideoArrowController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    /// <summary>
    /// For the rotate handle (type 2) with a parent assigned, this is half the parent rect's width;
    /// in every other case the getter returns 1.
    /// </summary>
    public float Radius  {
        get{
            if (parentRectTransform && type == 2) {
                return parentRectTransform.rect.width / 2f;
            }
            return 1;
        } 
        set{
            _Radius = value;
        }
    }

    public int type;
    public RenderVideoCamera2DCtl camera2DCtl;
    public RectTransform rectTransform;
    public RectTransform parentRectTransform;
    /// <summary>
    /// Pointer position from the previous event, in this handle's local space; each drag delta is
    /// measured against it.
    /// </summary>
    private Vector2 lastPos;
    /// <summary>
    /// Rotation pivot, set on pointer down to the midpoint of box corners 0 and 2.
    /// </summary>
    private Vector2 centerV2 = Vector2.zero;
    public RenderVideoRightPanel renderViewoRightPanel;

    /// <summary>
    /// Anchored position of the focus target at pointer down, put back when a move drag ends.
    /// </summary>
    private Vector2 originFocusV2 = Vector2.zero;
    private float _Radius;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void dragArrowChangeCameraPos(PointerEventData eventData , bool isDragEnd){
        Vector2 lpos;
        // Convert the screen point to this handle's local coordinates, using the world camera of
        // the canvas found by name.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, GameObject.Find("PCCanvas").GetComponent<Canvas>().worldCamera, out lpos);  

        // Delta since the last event: with lastPos (10,20) and lpos (10,35), moveLen is (0,15), so
        // in type 0 the arrows and path move up by 15.
        Vector2 moveLen = lpos - lastPos;
        if (type == 0) {
            camera2DCtl.arrowParentGObj.transform.localPosition += new Vector3(0 ,moveLen.y,0);
            if (renderViewoRightPanel.curLocus != null) {
                // During the drag only the path container moves; each camera's own local position
                // stays unchanged until the drag ends.
                renderViewoRightPanel.curLocus.transform.localPosition += new Vector3(0 ,moveLen.y,0);
                if (isDragEnd) {
                    // Add the container's accumulated offset into each camera, then redraw, then
                    // zero the container; zeroing first would lose the move. Example: container at
                    // (0,40) and a camera at (100,0) give a camera at (100,40) and a container at
                    // (0,0).
                    for (int i = 0; i < renderViewoRightPanel.curLocus.Cameras.Count; i++)
                    {
                        renderViewoRightPanel.curLocus.Cameras[i].rect.localPosition += renderViewoRightPanel.curLocus.GetComponent<RectTransform>().localPosition;
                        renderViewoRightPanel.curLocus.Cameras[i].CalVecData();
                    }

                    renderViewoRightPanel.curLocus.DrawBezierCurve();
                    renderViewoRightPanel.curLocus.RefreshMyBoxCollider();

                    renderViewoRightPanel.curLocus.transform.localPosition = new Vector3(0 , 0 , 0);
                }
                // 如果跟踪目标打开了，需要刷新跟踪目标的位置
                if (renderViewoRightPanel.curLocus.isOpenFocus) {

                    if (isDragEnd){
                        // At drag end the focus target returns to its press position; during the
                        // drag it is shifted by the negative of the delta.
                        renderViewoRightPanel.curLocus.renderVideoCameraTargetListener.rect.anchoredPosition = originFocusV2;
                    } else {
                        Vector2 rectV2 = renderViewoRightPanel.curLocus.renderVideoCameraTargetListener.rect.anchoredPosition;
                        renderViewoRightPanel.curLocus.renderVideoCameraTargetListener.rect.anchoredPosition = new Vector2(rectV2.x , rectV2.y - moveLen.y);
                    }

                    // Recompute focus-dependent data after the target position changed.
                    renderViewoRightPanel.curLocus.changeFocusPointRefreshTargetData();

                }
            } else if (renderViewoRightPanel.curDragCam != null){
                // A single camera is moved through its parent transform directly, with no deferred
                // step, and its own path is redrawn right away.
                renderViewoRightPanel.curDragCam.transform.parent.localPosition +=  new Vector3(0 ,moveLen.y,0);
                renderViewoRightPanel.curDragCam.CalVecData();
                renderViewoRightPanel.curDragCam.locusNode.DrawBezierCurve();
                renderViewoRightPanel.curDragCam.locusNode.RefreshMyBoxCollider();
                // 如果跟踪目标打开了，需要刷新跟踪目标的位置
                if (renderViewoRightPanel.curDragCam.locusNode.isOpenFocus) {
                    renderViewoRightPanel.curDragCam.locusNode.changeFocusPointRefreshTargetData();
                }    
            }        
        } else if (type == 1){
            // Same flow as type 0, but along local x.
            camera2DCtl.arrowParentGObj.transform.localPosition +=  new Vector3(moveLen.x , 0 , 0);
            if (renderViewoRightPanel.curLocus != null) {
                renderViewoRightPanel.curLocus.transform.localPosition +=  new Vector3(moveLen.x , 0 , 0);
                if (isDragEnd) {
                    for (int i = 0; i < renderViewoRightPanel.curLocus.Cameras.Count; i++)
                    {
                        renderViewoRightPanel.curLocus.Cameras[i].rect.localPosition += renderViewoRightPanel.curLocus.GetComponent<RectTransform>().localPosition;
                        renderViewoRightPanel.curLocus.Cameras[i].CalVecData();

                    }

                    renderViewoRightPanel.curLocus.DrawBezierCurve();
                    renderViewoRightPanel.curLocus.RefreshMyBoxCollider();
                    renderViewoRightPanel.curLocus.transform.localPosition = new Vector3(0 , 0 , 0);
                }
                // 如果跟踪目标打开了，需要刷新跟踪目标的位置
                if (renderViewoRightPanel.curLocus.isOpenFocus) {
                    if (isDragEnd){
                        renderViewoRightPanel.curLocus.renderVideoCameraTargetListener.rect.anchoredPosition = originFocusV2;
                    } else {
                        Vector2 rectV2 = renderViewoRightPanel.curLocus.renderVideoCameraTargetListener.rect.anchoredPosition;
                        // Horizontal counterpart: the focus target is shifted by minus the x
                        // delta.
                        renderViewoRightPanel.curLocus.renderVideoCameraTargetListener.rect.anchoredPosition = new Vector2(rectV2.x - moveLen.x , rectV2.y);
                    }

                    
                    renderViewoRightPanel.curLocus.changeFocusPointRefreshTargetData();
                }
            } else if (renderViewoRightPanel.curDragCam != null){
                renderViewoRightPanel.curDragCam.transform.parent.localPosition +=  new Vector3(moveLen.x , 0 ,0);
                renderViewoRightPanel.curDragCam.CalVecData();
 
                renderViewoRightPanel.curDragCam.locusNode.DrawBezierCurve();
                renderViewoRightPanel.curDragCam.locusNode.RefreshMyBoxCollider();
                // 如果跟踪目标打开了，需要刷新跟踪目标的位置
                if (renderViewoRightPanel.curDragCam.locusNode.isOpenFocus) {
                    renderViewoRightPanel.curDragCam.locusNode.changeFocusPointRefreshTargetData();
                }
                  
            }                   
        }

        // Stored after every event, including the last, so the next delta starts here.
        lastPos = lpos;
    }

    void rotateLineChangeCameraPos(PointerEventData eventData , bool isDragEnd){
        Vector2 lpos;
        // Pointer in the parent's local space, which is the space the rotation circle is measured
        // in.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, eventData.position, GameObject.Find("PCCanvas").GetComponent<Canvas>().worldCamera, out lpos);  

        // Unit direction from the parent's anchored position to the pointer; a pointer exactly on
        // that point gives a zero vector.
        Vector2 moveDir = (lpos - parentRectTransform.anchoredPosition).normalized;
        
        // 新加盒子2d角度计算
        lpos = parentRectTransform.anchoredPosition + Vector2.Scale(moveDir , new Vector2(Radius , Radius));
        int angle = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine((Vector2)parentRectTransform.localPosition , lpos);
        // Same as angle + 135: a line angle of 90 becomes 225.
        angle = 360 - (225 - angle);
        // Rotation step for this event: the new angle minus the arrow's current z angle, e.g. 225
        // - 200 = 25.
        int nextV = angle - (int)camera2DCtl.rotateArrowGObj.transform.localEulerAngles.z;
        // The arrow is set to the absolute angle, so the next event's step is measured from here.
        camera2DCtl.rotateArrowGObj.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,angle));
        for (int i = 0; i < renderViewoRightPanel.curLocus.Cameras.Count; i++)
        {
            // Rotate each camera position about centerV2 by the step nextV.
            Vector2 newPos = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2 , 
                        renderViewoRightPanel.curLocus.Cameras[i].rect.localPosition , nextV);
            renderViewoRightPanel.curLocus.Cameras[i].rect.localPosition = newPos; 
            renderViewoRightPanel.curLocus.Cameras[i].CalVecData();
            // Without focus, each camera's facing angle advances by the step, modulo 360: 350 + 25
            // gives 15. With C# %, a negative sum stays negative, e.g. -20.
            if (!renderViewoRightPanel.curLocus.isOpenFocus)
            {
                int angleNext = (renderViewoRightPanel.curLocus.Cameras[i].angle + nextV) % 360;  
                renderViewoRightPanel.curLocus.Cameras[i].RefreshAngle(angleNext);
            }            
        }
        
        // With focus open, camera facings are refreshed here instead of one by one in the loop.
        if (renderViewoRightPanel.curLocus.isOpenFocus) {
            renderViewoRightPanel.curLocus.changeFocusPointRefreshTargetData();
        }
        
        renderViewoRightPanel.curLocus.DrawBezierCurve();
        renderViewoRightPanel.curLocus.RefreshMyBoxCollider();

        if (isDragEnd)
        {
            // Hide the rotation circle that OnPointerDown showed.
            camera2DCtl.rotationCircleGObj.gameObject.SetActive(false);
        }
        
    }

    public void OnBeginDrag(PointerEventData eventData){
    }

    /// <summary>
    /// Type 2 rotates; any other type moves along one axis.
    /// </summary>
    public void OnDrag(PointerEventData eventData){
        if (type == 2) {
            rotateLineChangeCameraPos(eventData , false);
        } else {
            dragArrowChangeCameraPos(eventData , false);
        }
    }

    public void OnEndDrag(PointerEventData eventData){
        if (type == 2) {
            rotateLineChangeCameraPos(eventData , true);
        } else {
            dragArrowChangeCameraPos(eventData , true);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Vector2 lpos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, GameObject.Find("PCCanvas").GetComponent<Canvas>().worldCamera, out lpos);  
        // Seed lastPos with the press point, so the first drag delta starts from where the pointer
        // went down.
        lastPos = lpos;
        
        if (type == 2) {
            camera2DCtl.rotationCircleGObj.gameObject.SetActive(true);
            // Needs at least three collider points; the center is their diagonal midpoint, e.g.
            // (0,0) and (200,100) give (100,50).
            Vector2 v0 = renderViewoRightPanel.curLocus.boxColliderV2s[0];
            Vector2 v2 = renderViewoRightPanel.curLocus.boxColliderV2s[2];
            centerV2 = new Vector2(v0.x + ( v2.x - v0.x)/2,v0.y + (v2.y - v0.y)/2);
        } else {
            // The focus position is saved only when a path is selected and its focus is open.
            if (renderViewoRightPanel.curLocus != null && renderViewoRightPanel.curLocus.isOpenFocus){
                originFocusV2 = renderViewoRightPanel.curLocus.renderVideoCameraTargetListener.rect.anchoredPosition;
            }
        }
    }
}
