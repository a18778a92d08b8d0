using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved render views of a room (RoomDto.cameraList, and panoCameraList for panoramas): saving
/// the current 3D view (RoomDto.addRenderCameraDto), deleting one, and putting the 3D camera back
/// on a saved view.
/// </summary>
public class RenderCameraController : MonoBehaviour
{
    public static RenderCameraController renderCameraController;

    void Awake()
    {
        renderCameraController = this;
    }

    /// <summary>Saves the current 3D view in the room (a view of the whole house when room is null is not in the sources; it is logged).</summary>
    public void addRenderCamera(RoomDto room, bool isPano, bool isOpenCorrection)
    {
        if (room == null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("RenderCameraController.addRenderCamera without a room", false);
            return;
        }
        room.addRenderCameraDto(isPano, isOpenCorrection);
    }

    static RenderCameraDto Find(RoomDto room, string guid, bool isPano)
    {
        if (room == null)
        {
            return null;
        }
        List<RenderCameraDto> list = isPano ? room.panoCameraList : room.cameraList;
        if (list == null)
        {
            return null;
        }
        return list.Find(c => c != null && c.GUID == guid);
    }

    /// <summary>Deletes a saved view of the room.</summary>
    public void deleteRenderCamera(RoomDto room, string guid, bool isPano)
    {
        RenderCameraDto dto = Find(room, guid, isPano);
        if (dto != null)
        {
            (isPano ? room.panoCameraList : room.cameraList).Remove(dto);
        }
    }

    /// <summary>Puts the 3D camera, its target and its orbit back on a saved view.</summary>
    public void loadRenderCamera(RoomDto room, string guid, bool isPano)
    {
        RenderCameraDto dto = Find(room, guid, isPano);
        if (dto == null || CHouse3D.cHouse3D == null || CHouse3D.cHouse3D._3DCamera == null)
        {
            return;
        }
        GameObject cameraObj = CHouse3D.cHouse3D._3DCamera.gameObject;
        if (GlobalObject.camera3DTarget != null)
        {
            GlobalObject.camera3DTarget.transform.localPosition = new Vector3((float)dto.targetLocalPositionX, (float)dto.targetLocalPositionY, (float)dto.targetLocalPositionZ);
        }
        cameraObj.transform.localPosition = new Vector3((float)dto.localPositionX, (float)dto.localPositionY, (float)dto.localPositionZ);
        cameraObj.transform.localRotation = Quaternion.Euler((float)dto.rotateX, (float)dto.rotateY, (float)dto.rotateZ);
        Camera cam = cameraObj.GetComponent<Camera>();
        if (cam != null)
        {
            cam.fieldOfView = (float)dto.fieldOfView;
            cam.nearClipPlane = (float)dto.clippingPlanes;
        }
        TBOrbit orbit = cameraObj.GetComponent<TBOrbit>();
        if (orbit != null)
        {
            orbit.idealDistance = (float)dto.idealDistance;
            orbit.idealYaw = (float)dto.idealYaw;
            orbit.idealPitch = (float)dto.idealPitch;
        }
    }

    /// <summary>
    /// Sets the picture shown for a saved view after it was rendered. The message's layout is not
    /// in the sources; it is logged.
    /// </summary>
    public void updateRenderCameraMainImage(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RenderCameraController.updateRenderCameraMainImage " + json, false);
    }
}
