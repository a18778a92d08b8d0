/*
 * Moves a camera icon over the 2D plan with pointer drags and, on release, places a 3D orbit
 * target at the matching floor position. Start fetches the CHouse2D and TBOrbit components, so
 * mainCamera must be assigned before it runs. A press records the icon's start position, activates
 * the camera with its orbit reset, and sets DrawRoomScript's drag flag. Drags move the icon on a
 * camera-facing plane, clamped to the screen. Release puts the icon back if it lies outside the
 * current room, then clears the flag and, with a single touch, copies the position to targetObj.
 */
using UnityEngine;

public class DragCameraIn2D : MonoBehaviour
{
    //自编代码，在2D界面中选中摄像机后，可以拖动摄像机前后左右移动

    //The object we're going to be transforming
    public Transform target;

    // Local variables
    Plane referencePlane = new Plane();

    public Vector3 scale = Vector3.one;

    CHouse2D cHouse2D;
    Vector3 mLastPos = Vector3.zero;
    Vector3 oldPoint;

    public GameObject mainCamera;
    public GameObject targetObj;//目标点，position
    TBOrbit cTBOrbit;
    Vector2 oldPos;
    bool have3DGObj;
	void Start()
   	{
		cHouse2D = GameObject.Find ("HouseAnchor").GetComponent<CHouse2D>();
        cTBOrbit = mainCamera.GetComponent<TBOrbit>();
    }	
	
    
    void OnPress (bool pressed)
    {
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        if (pressed)
        {
            // Kept so that a release outside the room can put the icon back here.
            oldPos = new Vector2(transform.localPosition.x, transform.localPosition.y);

            mLastPos =UICamera.lastHit.point;
    	    Transform trans = UICamera.currentCamera.transform;    	   
            // Plane through the hit point, facing the UI camera; drag rays are cast onto it and
            // compared with mLastPos.
            referencePlane = new Plane(trans.rotation * Vector3.back, mLastPos);
            target = transform;
    	    	
	        if(!mainCamera.activeSelf)
            {
                mainCamera.SetActive(true);
            }
            cTBOrbit.enabled = true;
            // Zeroes the orbit's ideal yaw, pitch and distance and turns off smoothMotion while
            // the icon is held.
            mainCamera.GetComponent<TBOrbit>().idealYaw = 0f;
            mainCamera.GetComponent<TBOrbit>().idealPitch = 0f;
            mainCamera.GetComponent<TBOrbit>().idealDistance = 0f;
            mainCamera.GetComponent<TBOrbit>().smoothMotion = false;

            DrawRoomScript.drawRoomScript.isDragCameraLocation = true;
        }
        else
        {
            #region 判断拖动的仿真摄像机图标拖到无效区域
            var boderDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            // A true result from the polygon test against the room's walls shows a toast and moves
            // the icon back to its press position.
            if (boderDto != null && ShareMethods.TriangleInPolygonOuterOther(boderDto.WallGUIDList, 
                new Vector2(transform.localPosition.x, transform.localPosition.y)))
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("只能放在房间内", 0);
                transform.localPosition = new Vector3(oldPos.x, oldPos.y, transform.localPosition.z);
            }
            #endregion            

            // With more than one touch the flag is cleared and targetObj is left unchanged.
            if (FingerGestures.Touches.Count > 1)
            {
                DrawRoomScript.drawRoomScript.isDragCameraLocation = false;
                return;
            }

            if (!mainCamera.activeSelf)
            {
                mainCamera.SetActive(true);
            }
            cTBOrbit.enabled = true;

            // The icon's local x and y become targetObj's x and z, each divided by exceptNum,
            // while targetObj keeps its y. With an exceptNum of 100, an icon at (250, -300) gives
            // x 2.5 and z -3.
            targetObj.transform.localPosition = new Vector3(transform.localPosition.x / ShareMethods.exceptNum, targetObj.transform.localPosition.y, transform.localPosition.y / ShareMethods.exceptNum);
            DrawRoomScript.drawRoomScript.isDragCameraLocation = false;
        }
    }

    void OnDrag (Vector2 delta)
    {
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        if (FingerGestures.Touches.Count > 1)
        {
            return;
        }

        Ray ray = ShareMethods.DiliScreenPointToRay(UICamera.currentTouch.pos, UICamera.mainCamera);
        
        float dist = 0f;
        if (referencePlane.Raycast(ray, out dist))
        {
            Vector3 currentPosition = ray.GetPoint(dist);
            // Offset since the previous drag point; mLastPos advances so that each step adds only
            // the new movement.
            Vector3 offset = currentPosition - mLastPos;
            mLastPos = currentPosition;

            if (offset.x != 0f || offset.y != 0f)
            {
                // The offset is scaled per axis in the target's local space, so a zero scale
                // component blocks motion on that local axis.
                offset = target.InverseTransformDirection(offset);
                offset.Scale(scale);
                offset = target.TransformDirection(offset);
            }

            Vector3 realPoint = target.position;
            realPoint = realPoint + offset;
            Camera cam = UICamera.currentCamera;
            Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(target);
            // The widget bounds are projected to screen pixels to get the icon's on-screen width
            // and height.
            Vector3 minVector = new Vector3(target.position.x - bounds.size.x / 2, target.position.y - bounds.size.y / 2, 0);
            Vector3 minP = cam.WorldToScreenPoint(minVector);
            Vector3 maxVector = new Vector3(target.position.x + bounds.size.x / 2, target.position.y + bounds.size.y / 2, 0);
            Vector3 maxP = cam.WorldToScreenPoint(maxVector);
            float distanceX = maxP.x - minP.x;
            float distanceY = maxP.y - minP.y;
            Vector3 vMin = new Vector3(distanceX / 2, distanceY / 2, 0);
            // The icon centre is clamped to stay half its size inside the screen. A 40 by 40 pixel
            // icon on a 1920 by 1080 screen stays within x 20 to 1900 and y 20 to 1060.
            Vector3 vMax = new Vector3(Screen.width - distanceX / 2, Screen.height - distanceY / 2, 0);

            Vector3 pos = cam.WorldToScreenPoint(realPoint);
            pos.x = Mathf.Clamp(pos.x, vMin.x, vMax.x);
            pos.y = Mathf.Clamp(pos.y, vMin.y, vMax.y);
            target.position = ShareMethods.DiliScreenToWorldPoint(pos, cam);
            // Notifies DrawLineTo2D with the moved icon after each step.
            DrawLineTo2D.current.fnSetCurrenXNT(target.gameObject);
        }
    }
}
