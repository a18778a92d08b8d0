/*
 * Places room products and doors against the room's floors, walls and pillars, and keeps each
 * product's record in step with its scene object. A floor patch is rebuilt from its outline with
 * UVs and texture tiling, and a placed object is turned to face its wall or pillar, with its angle
 * and margin written back. A wall-mounted object is clamped to its wall's length and its room's
 * height. A dropped door is accepted or rejected by what it was dropped on, recorded as new or as
 * a replacement, and given a placeholder box. In 3D the box comes from a coroutine that registers
 * the 2D and 3D boxes under the door GUID and then starts the asset download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Rebuilds fenquObj's own mesh as a flat polygon from cornerPoints, which are read as plane
    /// x/z. Its UVs are in the same units as the corners, and texture tiling comes from the
    /// product's realSize.
    /// </summary>
    public void RefreshPinHuaMesh(GameObject fenquObj, List<Vector2> cornerPoints, RoomProductDto cProductDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshPinHuaMesh", false);
        // Fewer than three corners cannot form a triangle, so the existing mesh is kept.
        if (cornerPoints.Count < 3)
        {
            return;
        }
        // An object that already has children is left untouched; only a childless object gets its
        // mesh rebuilt.
        if (fenquObj.transform.childCount > 0)
        {
            return;
        }
        Mesh mesh = ((MeshFilter)fenquObj.GetComponent(typeof(MeshFilter))).mesh;
        // Triangles are cleared before vertices because Unity checks triangle indices against the
        // current vertex count. Clearing them first lets a vertex array of any length be assigned
        // next. Later, vertices are set before triangles for the same reason.
        mesh.triangles = new int[0];
        mesh.vertices = new Vector3[0];
        Vector2[] vector2Array = new Vector2[cornerPoints.Count];
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 item = cornerPoints[i];
            vector2Array[i] = new Vector2(item.x, item.y);
        }
        // The returned indices point into vector2Array, so the vertex array below must keep the
        // same order as cornerPoints.
        int[] numArray = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(vector2Array);
        Vector3[] vector3Array = new Vector3[(int)vector2Array.Length];
        for (int j = 0; j < (int)vector2Array.Length; j++)
        {
            Vector2 vector2 = vector2Array[j];
            // Every vertex gets the same height: 0.002 plus marginFloor divided by exceptNum
            // twice. The surface therefore sits just above zero even when marginFloor is 0.
            vector3Array[j] = new Vector3(vector2.x, 0.002f + (float)cProductDto.marginFloor / (float)ShareMethods.exceptNum / (float)ShareMethods.exceptNum, vector2.y);
        }
        mesh.vertices = vector3Array;
        mesh.triangles = numArray;
        float single = cornerPoints[0].x;
        float single1 = cornerPoints[0].y;
        float single2 = cornerPoints[0].x;
        float single3 = cornerPoints[0].y;
        foreach (Vector2 cornerPoint in cornerPoints)
        {
            if (cornerPoint.x < single)
            {
                single = cornerPoint.x;
            }
            if (cornerPoint.y > single1)
            {
                single1 = cornerPoint.y;
            }
            if (cornerPoint.x > single2)
            {
                single2 = cornerPoint.x;
            }
            if (cornerPoint.y < single3)
            {
                single3 = cornerPoint.y;
            }
        }
        // UVs are the vertices' x/z, shifted so the smallest x and the smallest z land on 0. For
        // example, corners (2,3), (5,3) and (5,7) get UVs (0,0), (3,0) and (3,4).
        Vector2[] vector2Array1 = new Vector2[(int)vector3Array.Length];
        for (int k = 0; k < (int)vector3Array.Length; k++)
        {
            vector2Array1[k] = new Vector2(vector3Array[k].x, vector3Array[k].z);
        }
        float single4 = vector2Array1[0].x;
        float single5 = vector2Array1[0].y;
        Vector2 vector21 = vector2Array1[0];
        Vector2 vector22 = vector2Array1[0];
        for (int l = 0; l < (int)vector2Array1.Length; l++)
        {
            if (vector2Array1[l].x < single4)
            {
                single4 = vector2Array1[l].x;
            }
            if (vector2Array1[l].y < single5)
            {
                single5 = vector2Array1[l].y;
            }
        }
        for (int m = 0; m < (int)vector2Array1.Length; m++)
        {
            vector2Array1[m] = new Vector2(vector2Array1[m].x - single4, vector2Array1[m].y - single5);
        }
        mesh.uv = vector2Array1;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        // A collider is swapped only if one already exists. The new MeshCollider picks up the mesh
        // as it is now, so clicks match the new outline.
        if (fenquObj.GetComponent<MeshCollider>() != null)
        {
            UnityEngine.Object.Destroy(fenquObj.GetComponent<MeshCollider>());
            fenquObj.AddComponent<MeshCollider>();
        }
        // realSize is underscore-separated, and its first two fields set the tiling. With
        // "500_250" the scale is (2,4), so one tile spans 0.5 by 0.25 UV units. A field that is
        // not a number makes float.Parse throw, and so does a string with only one field.
        float single6 = float.Parse(cProductDto.realSize.Split(new char[] { '_' })[0]);
        float single7 = float.Parse(cProductDto.realSize.Split(new char[] { '_' })[1]);
        fenquObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1000f / single6, 1000f / single7);
    }

    /// <summary>
    /// Orients _3DGObj from its record. With no wall GUID it uses a pillar or the record's angle.
    /// Otherwise it finds the wall, sets marginLeft, picks the wall side facing the right room, and
    /// sets the yaw from the wall direction and stores it in angle.
    /// </summary>
    public void Set3DGObjPointAndRotation(Products proDto, RoomProductDto _roomProDto, GameObject _3DGObj, bool isCreateFromData)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation start", false);
        // A wallGUID of five characters or fewer counts as no wall.
        if (_roomProDto.wallGUID == null || (int)_roomProDto.wallGUID.Length <= 5)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 4 ", false);
            if (_roomProDto.onZhuZiGUID != null && (int)_roomProDto.onZhuZiGUID.Length > 5)
            {
                // On a pillar, only the world yaw is replaced by angle, and the x and z tilt are
                // kept. For the defaultZaoXinQiang sort the object then moves forward along its
                // own axis by half of Weight/exceptNum/10.
                _3DGObj.transform.rotation = Quaternion.Euler(_3DGObj.transform.rotation.eulerAngles.x, (float)_roomProDto.angle, _3DGObj.transform.rotation.eulerAngles.z);
                if (proDto.proSort == ProduceSortList.defaultZaoXinQiang)
                {
                    float weight = (float)proDto.ModelList[0].Weight / (float)ShareMethods.exceptNum / 10f / 2f;
                    _3DGObj.transform.Translate(Vector3.forward * weight);
                }
            }
            else if (_roomProDto.categoryID != 7333 && _roomProDto.categoryID != 22300)
            {
                // For most categories, the first child is turned to 180 minus angle rather than
                // the root. So angle 30 gives a yaw of 150, and angle 90 gives 90.
                _3DGObj.transform.GetChild(0).rotation = Quaternion.Euler(_3DGObj.transform.GetChild(0).rotation.eulerAngles.x, -(float)_roomProDto.angle + 180f, _3DGObj.transform.GetChild(0).rotation.eulerAngles.z);
            }
            else
            {
                _3DGObj.transform.rotation = Quaternion.Euler(_3DGObj.transform.rotation.eulerAngles.x, (float)_roomProDto.angle, _3DGObj.transform.rotation.eulerAngles.z);
            }
        }
        else
        {
            RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
            RoomDto roomDtoDataByGUID = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            // The wall GUID names no known wall, so the nearest wall of the clicked room is found
            // instead. Only walls whose perpendicular foot falls on the segment count, and
            // distances of 100000 or more never win. The winner's GUID is written back into the
            // record.
            if (wallDataByGUID == null && roomDtoDataByGUID != null)
            {
                float single1 = 100000f;
                foreach (string str in roomDtoDataByGUID.WallGUIDList)
                {
                    RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(str);
                    RoomPointDto roomPointDto = null;
                    RoomPointDto roomPointDto1 = null;
                    ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out roomPointDto, out roomPointDto1);
                    // Local x/z are multiplied by exceptNum to match the units of the wall points.
                    Vector2 vector2 = new Vector2(_3DGObj.transform.localPosition.x * (float)ShareMethods.exceptNum, _3DGObj.transform.localPosition.z * (float)ShareMethods.exceptNum);
                    if (roomPointDto != null)
                    {
                        bool flag = false;
                        Vector2 verticalIntersectionPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)roomPointDto.x, (float)roomPointDto.y), new Vector2((float)roomPointDto1.x, (float)roomPointDto1.y), vector2, out flag);
                        if (flag)
                        {
                            float single2 = Vector2.Distance(vector2, verticalIntersectionPoint);
                            if (single2 < single1)
                            {
                                single1 = single2;
                                wallDataByGUID = roomWallDto;
                                _roomProDto.wallGUID = roomWallDto.gUID;
                            }
                        }
                    }
                }
            }
            RoomPointDto roomPointDto2 = null;
            RoomPointDto roomPointDto3 = null;
            if (wallDataByGUID != null)
            {
                ShareMethods.GetWallBeginAndEndPoint(wallDataByGUID, out roomPointDto2, out roomPointDto3);
                Vector2 vector21 = new Vector2(_3DGObj.transform.localPosition.x * (float)ShareMethods.exceptNum, _3DGObj.transform.localPosition.z * (float)ShareMethods.exceptNum);
                if (roomPointDto2 != null)
                {
                    // marginLeft is the straight-line distance from the wall's start point to the
                    // object, not a distance measured along the wall.
                    _roomProDto.marginLeft = Vector2.Distance(new Vector2((float)roomPointDto2.x, (float)roomPointDto2.y), vector21);
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 1 ", false);
            // Only for a fresh drop, not a load from data: a defaultChuangLianID product is set on
            // the floor and its floor margin becomes 0.
            if (proDto.proSort == ProduceSortList.defaultChuangLianID && !isCreateFromData)
            {
                _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, 0f, _3DGObj.transform.localPosition.z);
                _roomProDto.setProMarginFloor(0f * (float)ShareMethods.exceptNum);
            }
            // The wall is read again by the possibly rewritten GUID. With no wall, the method
            // returns before any rotation and skips the closing log.
            RoomWallDto roomWallDto1 = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
            GameObject gameObject = ShareMethods.getWallObjectByGUID(_roomProDto.wallGUID);
            if (roomWallDto1 == null)
            {
                return;
            }
            GameObject subGameObjectBySubName = ShareMethods.GetSubGameObjectBySubName(gameObject, "wallmesh_a");
            GameObject subGameObjectBySubName1 = ShareMethods.GetSubGameObjectBySubName(gameObject, "wallmesh_b");
            // Each wall has two side meshes, and the room each side faces decides flag1. True
            // means the object goes on side a.
            RoomDto wallMeshInRoom = ShareMethods.GetWallMeshInRoom(roomWallDto1, subGameObjectBySubName);
            RoomDto roomDto = ShareMethods.GetWallMeshInRoom(roomWallDto1, subGameObjectBySubName1);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 2 ", false);
            bool flag1 = false;
            // In HomeMode, side a is chosen only when the product's RoomDtoGuid contains side a's
            // room GUID. Contains is a substring test, not equality.
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                if (!string.IsNullOrEmpty(_roomProDto.RoomDtoGuid) && wallMeshInRoom != null && _roomProDto.RoomDtoGuid.Contains(wallMeshInRoom.gUID))
                {
                    flag1 = true;
                }
            }
            else if (wallMeshInRoom != null && ShareMethods.currentClickRoomGUID.Contains(wallMeshInRoom.gUID) && roomDto != null && ShareMethods.currentClickRoomGUID.Contains(roomDto.gUID))
            {
                // If both sides face the clicked room, the last hit side mesh decides. With no
                // recorded hit, flag1 stays false and side b is used.
                if (!string.IsNullOrEmpty(this.hitWallMeshName))
                {
                    if (this.hitWallMeshName.ToLower() == "wallmesh_a")
                    {
                        flag1 = true;
                    }
                    else if (this.hitWallMeshName.ToLower() == "wallmesh_b")
                    {
                        flag1 = false;
                    }
                    // The hit name is used once, so a later call cannot reuse an old hit.
                    this.hitWallMeshName = null;
                }
            }
            else if (wallMeshInRoom != null && ShareMethods.currentClickRoomGUID.Contains(wallMeshInRoom.gUID))
            {
                flag1 = true;
            }
            else if (wallMeshInRoom != null && !string.IsNullOrEmpty(_roomProDto.RoomDtoGuid) && _roomProDto.RoomDtoGuid.Contains(wallMeshInRoom.gUID))
            {
                flag1 = true;
            }
            RoomPointDto roomPointDto4 = null;
            RoomPointDto roomPointDto5 = null;
            ShareMethods.GetWallBeginAndEndPoint(roomWallDto1, out roomPointDto4, out roomPointDto5);
            if (roomPointDto4 != null && roomPointDto5 != null)
            {
                Vector2 vector22 = new Vector2((float)roomPointDto4.x, (float)roomPointDto4.y);
                Vector2 vector23 = new Vector2((float)roomPointDto5.x, (float)roomPointDto5.y);
                if (!flag1)
                {
                    // The yaw is the negated line angle from wall start to end. Only for
                    // ProviderVersion 1 is the side-b model turned another 180 degrees, and that
                    // extra half turn is not stored in angle.
                    float single3 = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(vector22, vector23);
                    if (ShareMethods.currentProgramData.ProviderVersion != 1)
                    {
                        _3DGObj.transform.localEulerAngles = new Vector3(0f, single3, 0f);
                    }
                    else
                    {
                        _3DGObj.transform.localEulerAngles = new Vector3(0f, single3 + 180f, 0f);
                    }
                    // The 0.001 push follows the new local forward, after the turn, so it moves
                    // the object off the wall plane on its facing side.
                    _3DGObj.transform.Translate(Vector3.forward * 0.001f);
                    _roomProDto.angle = single3;
                }
                else
                {
                    float single4 = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(vector22, vector23);
                    _3DGObj.transform.localEulerAngles = new Vector3(0f, single4, 0f);
                    _3DGObj.transform.Translate(Vector3.forward * 0.001f);
                    _roomProDto.angle = single4;
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 3 ", false);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation end ", false);
    }

    /// <summary>
    /// Fits a wall-mounted object to its wall. If neither a wall nor a pillar record is found, the
    /// product is marked deleted and destroyed. A pillar-only product is left as it is.
    /// </summary>
    public void SetMyZaoXingQiangSize(RoomProductDto _roomProDto, GameObject _3DGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize start ", false);
        if (_3DGObj == null || _roomProDto == null)
        {
            return;
        }
        RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
        RoomProductDto productDataByGUID = ShareMethods.GetProductDataByGUID(_roomProDto.onZhuZiGUID);
        if (wallDataByGUID == null && productDataByGUID == null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize 1 ", false);
            _roomProDto.DeleteStatus = 1;
            UnityEngine.Object.Destroy(_3DGObj);
        }
        else if (wallDataByGUID != null)
        {
            RoomDto nullable = null;
            // The height limit comes from side a's room if it is set, and otherwise from side b's
            // room.
            if (!string.IsNullOrEmpty(wallDataByGUID.WallmeshARoomGuid))
            {
                nullable = ShareMethods.GetRoomDtoDataByGUID(wallDataByGUID.WallmeshARoomGuid);
            }
            else if (!string.IsNullOrEmpty(wallDataByGUID.WallmeshBRoomGuid))
            {
                nullable = ShareMethods.GetRoomDtoDataByGUID(wallDataByGUID.WallmeshBRoomGuid);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize 2 ", false);
            GameObject gameObjects = ShareMethods.getWallObjectByGUID(_roomProDto.wallGUID);
            RoomPointDto roomPointDto = null;
            RoomPointDto roomPointDto1 = null;
            ShareMethods.GetWallBeginAndEndPoint(wallDataByGUID, out roomPointDto, out roomPointDto1);
            // Without both wall ends, nothing is resized and the closing log is skipped.
            if (roomPointDto == null || roomPointDto1 == null)
            {
                return;
            }
            float single = Vector2.Distance(new Vector2((float)roomPointDto.x, (float)roomPointDto.y), new Vector2((float)roomPointDto1.x, (float)roomPointDto1.y));
            // Both sizes are read as width_depth_height. Width is compared with the wall length,
            // height with the room height, and depth sets the outward offset. A missing field or
            // non-number makes the parse throw.
            string[] strArrays = _roomProDto.originalSize.Split(new char[] { '_' });
            string[] strArrays1 = _roomProDto.realSize.Split(new char[] { '_' });
            float single1 = float.Parse(strArrays1[0]);
            float single2 = float.Parse(strArrays1[1]);
            float single3 = float.Parse(strArrays1[2]);
            GameObject subGameObjectBySubName = null;
            // A side mesh is chosen only when its room GUID equals the product's room exactly.
            // With no match, the object is not re-centred.
            if (!string.IsNullOrEmpty(wallDataByGUID.WallmeshARoomGuid) && wallDataByGUID.WallmeshARoomGuid == _roomProDto.RoomDtoGuid)
            {
                subGameObjectBySubName = ShareMethods.GetSubGameObjectBySubName(gameObjects, "wallmesh_a");
            }
            else if (!string.IsNullOrEmpty(wallDataByGUID.WallmeshBRoomGuid) && wallDataByGUID.WallmeshBRoomGuid == _roomProDto.RoomDtoGuid)
            {
                subGameObjectBySubName = ShareMethods.GetSubGameObjectBySubName(gameObjects, "wallmesh_b");
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize 3 ", false);
            // Only when the wall, times furnitureScale, is shorter than the width is the width
            // clamped. The object is then moved to the midpoint of side-mesh vertices 3 and 2, and
            // pushed out along its forward axis by half the depth plus 0.01. For example, vertices
            // (0,0,0) and (4,0,0) give (2,0,0).
            if (single * ShareMethods.furnitureScale < float.Parse(strArrays1[0]) && subGameObjectBySubName != null)
            {
                single1 = single * ShareMethods.furnitureScale;
                MeshFilter component = subGameObjectBySubName.GetComponent<MeshFilter>();
                if (component != null)
                {
                    Vector3 vertex = component.mesh.vertices[3];
                    Vector3 vector3 = component.mesh.vertices[2];
                    Vector3 vector31 = Vector3.MoveTowards(vertex, vector3, Vector3.Distance(vertex, vector3) / 2f);
                    _3DGObj.transform.position = vector31;
                    _3DGObj.transform.position = _3DGObj.transform.position + _3DGObj.transform.TransformDirection(Vector3.forward * ((float)single2 / (float)ShareMethods.exceptNum / ShareMethods.furnitureScale / 2f + 0.01f));
                }
            }
            // Height is capped at room height × exceptNum × furnitureScale, in the same units as
            // realSize.
            if (ShareMethods.returnRoomHeight(nullable) * (float)ShareMethods.exceptNum * ShareMethods.furnitureScale < single3)
            {
                single3 = ShareMethods.returnRoomHeight(nullable) * (float)ShareMethods.exceptNum * ShareMethods.furnitureScale;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize 4 ", false);
            // Scale is clamped size over original size on each axis: x from width, y from height,
            // z from depth. Original "1000_200_2800" with width clamped to 800 and height to 2400
            // gives (0.8, 0.857, 1).
            float single4 = (float)(single1 / float.Parse(strArrays[0]));
            float single5 = (float)(single3 / float.Parse(strArrays[2]));
            float single6 = (float)(single2 / float.Parse(strArrays[1]));
            _3DGObj.transform.localScale = new Vector3(single4, single5, single6);
            Products products = CSencesController.Instance.fnGetProducts(_roomProDto.productID, null, null);
            float weight = 0f;
            if (products != null)
            {
                weight = (float)products.ModelList[0].Weight / (float)ShareMethods.exceptNum / 10f / 2f;
            }
            _3DGObj.transform.Translate(Vector3.back * weight);
            // realSize is saved with the clamped values, so the next call starts from the fitted
            // size.
            _roomProDto.realSize = string.Concat(single1.ToString(), "_", single2.ToString(), "_", single3.ToString());
            _3DGObj.transform.Translate(Vector3.forward * weight);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize end ", false);
    }

    /// <summary>
    /// First decides from the hit object whether the drop is accepted, reporting it through
    /// fnDragProDontAdd, where true means rejected. It then creates new door data or replacement
    /// data and builds a 2D box or starts the 3D box coroutine.
    /// </summary>
    public void CreateDoorData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, bool checkAdd = true)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData start ", false);
        FurnitureInfo3D component = null;
        // With no hit object and checkAdd false, no check runs, and a new door record is made with
        // a null hit.
        if (curHitObj == null)
        {
            if (checkAdd)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData return", false);
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
        }
        else if (ShareMethods.currentProgramData.basicsProviderType != 2)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData 2 ", false);
            // A hit wall counts only if some undeleted room lists it in its WallGUIDList. The wall
            // GUID is the hit object's name in 2D and its parent's name in 3D.
            if ((checkAdd) && (curHitObj.CompareTag("Wall")))
            {
                string item = null;
                if (!is3D)
                {
                    item = curHitObj.name;
                }
                else if (curHitObj.transform.parent != null)
                {
                    item = curHitObj.transform.parent.name;
                }
                if (item == null)
                {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID", false);
                bool flag = false;
                foreach (RoomDto roomList in ShareMethods.currentProgramData.RoomList)
                {
                    if (roomList == null || roomList.DeleteStatus == 1 || roomList.WallGUIDList == null || (int)roomList.WallGUIDList.Count <= 0 || !roomList.WallGUIDList.Contains(item))
                    {
                        continue;
                    }
                    flag = true;
                    break;
                }
                if (!flag)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData !isRoomWall", false);
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
                CSencesController.Instance.fnDragProDontAdd(false);
			}
			else if (checkAdd && (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("3DDefaultDoorTag"))) {
				CSencesController.Instance.fnDragProDontAdd(false);
			}
		}
		else {
			ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData 1 ", false);
			// For basicsProviderType 2, FurnitureInfo3D is read from furniture only. Door tags, or
			// furniture of the defaultMenID sort, are accepted, and anything else is rejected with
			// a return.
			if (curHitObj.CompareTag("Furniture")) {
				component = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>();
			}
			if (checkAdd) {
				if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("Door") || curHitObj.CompareTag("3DDefaultDoorTag")) {
					CSencesController.Instance.fnDragProDontAdd(false);
				}
				else if (!(component != null) || !(component.myProSort == ProduceSortList.defaultMenID)) {
					CSencesController.Instance.fnDragProDontAdd(true);
					return;
				}
				else {
					CSencesController.Instance.fnDragProDontAdd(false);
				}
			}
		}
		if (proDto == null || proDto.ModelList == null || (int)proDto.ModelList.Count < 0)
		{
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage(string.Concat("CreateDoorData begin proDto id = ", proDto.ID), false);
		bool flag1 = false;
		RoomWallDoorDto roomWallDoorDto = null;
		// flag1 chooses replacing over creating. Outside provider type 2, or with no hit, only the
		// default door tags mean replace. For provider type 2, a Door tag or door-sort furniture
		// also counts.
		if (ShareMethods.currentProgramData.basicsProviderType != 2 || !(curHitObj != null))
		{
			if (curHitObj != null && (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("3DDefaultDoorTag")))
			{
				flag1 = true;
			}
		}
		else if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("Door") || curHitObj.CompareTag("3DDefaultDoorTag") || component != null && component.myProSort == ProduceSortList.defaultMenID)
		{
			flag1 = true;
		}
		if (!flag1)
		{
			// A null result shows an error toast and stops, so no box is built.
			roomWallDoorDto = DragEndCreateData.CreateDoorData_NewData(proDto, is3D, curHitObj, curHitPoint, component, 0, 0, 0);
			if (roomWallDoorDto == null)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("创建门数据失败,请重新尝试", 0);
				return;
			}
		}
		else
		{
			roomWallDoorDto = DragEndCreateData.CreateDoorData_Replace(proDto, is3D, curHitObj, curHitPoint, component, 0, 0, 0);
			if (roomWallDoorDto == null)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("替换门数据失败,请重新尝试", 0);
				return;
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData end", false);
		// In 2D the box is built before this method returns. In 3D the coroutine only begins here
		// and finishes on a later frame.
		if (!is3D)
		{
			CreateDoorWinLoadingBoxIn2D(roomWallDoorDto, null, null, proDto);
		}
		else
		{
			StartCoroutine(CreateDoorLoadingBox(roomWallDoorDto, proDto));
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData end ", false);
	}

    /// <summary>
    /// Builds a door's placeholder: a 2D box on the wall at the door's distance and a 3D box from
    /// fnStartLoadBoxIn3D. It stores both, and the door record, under the door GUID, then starts
    /// the model download with that GUID.
    /// </summary>
    public IEnumerator CreateDoorLoadingBox(RoomWallDoorDto _doorData, Products proDto)
    {
        GameObject gameObject;
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox begin", false);
        if (proDto == null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox begin proDto == null", false);
            // If proDto is missing, it is fetched by the door's product ID.
            proDto = CSencesController.Instance.fnGetProducts(_doorData.doorProductID, null, null);
        }
        RoomWallDto wallDataByGUID = null;
        float distanceFromStart = 0f;
        // A door without its own wall falls back to its back wall and distance; with neither, the
        // wall is null and no box is created below.
        if (_doorData.wallGUID == null || (int)_doorData.wallGUID.Length <= 5)
        {
            if (_doorData.backWallGUID != null && (int)_doorData.backWallGUID.Length > 5)
            {
                wallDataByGUID = ShareMethods.GetWallDataByGUID(_doorData.backWallGUID);
                distanceFromStart = (float)_doorData.backWallDistanceFromStart;
            }
        }
        else
        {
            wallDataByGUID = ShareMethods.GetWallDataByGUID(_doorData.wallGUID);
            distanceFromStart = (float)_doorData.distanceFromStart;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox 1 ", false);
        RoomPointDto roomPointDto = null;
        RoomPointDto roomPointDto1 = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDataByGUID, out roomPointDto, out roomPointDto1);
        // Without both wall end points the coroutine ends before anything is created.
        if (roomPointDto == null || roomPointDto1 == null)
        {
            yield break;
        }
        Vector2 vector2 = new Vector2((float)roomPointDto.x, (float)roomPointDto.y);
        Vector2 vector21 = new Vector2((float)roomPointDto1.x, (float)roomPointDto1.y);
        // MoveTowards stops at the end point. So start (0,0), end (400,0) and distance 150 give
        // (150,0), while distance 600 gives (400,0).
        Vector2 vector22 = Vector2.MoveTowards(vector2, vector21, distanceFromStart);
        GameObject gameObject1 = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        if (gameObject1.transform.childCount > 0)
        {
            Model3DLayer.set2DGObjLayer(gameObject1.transform.GetChild(0).gameObject);
        }
        // The footprint is Length by Weight divided by furnitureScale, or 100 by 100 when there is
        // no model; the thickness is 5.
        gameObject1.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        int num = 100;
        int num1 = 100;
        if (proDto.ModelList != null && (int)proDto.ModelList.Count > 0)
        {
            num = (int)((float)proDto.ModelList[0].Length / ShareMethods.furnitureScale);
            num1 = (int)((float)proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
        }
        gameObject1.transform.localScale = new Vector3((float)num, 5f, (float)num1);
        gameObject1.transform.localPosition = new Vector3(vector22.x, vector22.y, ShareMethods.default2DZNum);
        gameObject1.name = _doorData.gUID;
        // After one frame, a unit collider is added. Its size is in local space, so it matches the
        // scaled box.
        yield return 0;
        gameObject1.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        // Each registration checks the key first, so a repeated GUID keeps its first entry.
        if (!this.loadingBoxs.ContainsKey(_doorData.gUID))
        {
            this.loadingBoxs.Add(_doorData.gUID, "door");
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox 2 ", false);
		if (wallDataByGUID != null && ShareMethods.getWallObjectByGUID(wallDataByGUID.gUID) != null) {
			// Changing the parent keeps the world position. The local position is therefore set
			// again right after, which places the point relative to the wall object whose
			// coordinates it was computed in.
			gameObject1.transform.parent = ShareMethods.GetWallGObj(wallDataByGUID).transform;
		}
		gameObject1.transform.localPosition = new Vector3(vector22.x, vector22.y, ShareMethods.default2DZNum);
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox 3 ", false);
        Vector2 vector23 = new Vector2(gameObject1.transform.localPosition.x, gameObject1.transform.localPosition.y);
        // The 3D box comes back through the out parameter under the same name, the door GUID.
        CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, vector23, gameObject1, out gameObject, gameObject1.name, 0f, 0, 0, 0, null);
        // the door made in the 3D house has its collider already
        if (gameObject.GetComponent<BoxCollider>() == null)
        {
            gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        }
        // The four dictionaries share the door GUID as key, the same value passed to the download
        // below.
        if (!this._2DLoadingBoxDic.ContainsKey(_doorData.gUID))
        {
            this._2DLoadingBoxDic.Add(_doorData.gUID, gameObject1);
        }
        if (!this._3DLoadingBoxDic.ContainsKey(_doorData.gUID))
        {
            this._3DLoadingBoxDic.Add(_doorData.gUID, gameObject);
        }
        if (!this.waitingLoadDic.ContainsKey(_doorData.gUID))
        {
            this.waitingLoadDic.Add(_doorData.gUID, _doorData.doorProductID);
        }
        if (!this._doorDtoDic.ContainsKey(_doorData.gUID))
        {
            this._doorDtoDic.Add(_doorData.gUID, _doorData);
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox end", false);
        // The download starts only after every registration, with downloadAssetEnd as its
        // callback.
        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(this.downloadAssetEnd), null, _doorData.gUID);
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox end ", false);
    }

    /// <summary>
    /// A door's, window's or opening's object in the 3D house (by its record's GUID), as the 3D
    /// build makes it (DrawRoomScript.CreateDoorWinHole3D), with its wall and the wall behind cut
    /// round their openings (MakeWallHoleMesh); null when no such record's wall stands in 3D.
    /// </summary>
    public GameObject CreateDoorWinHoleIn3D(string guid)
    {
        // A GUID is looked up as a door, then a window, then a hole. The first match wins and sets
        // kind 1, 2 or 3.
        RoomWallDoorDto door = ShareMethods.GetDoorDataByGUID(guid);
        RoomWallWindowDto window = ShareMethods.GetWindowDataByGUID(guid);
        RoomWallHoleDto hole = ShareMethods.GetHoleDataByGUID(guid);
        GameObject obj = null;
        if (door != null)
        {
            obj = DrawRoomScript.drawRoomScript.CreateDoorWinHole3D(ShareMethods.GetWallDataByGUID(door.wallGUID), guid, 1, door.doorProductID);
        }
        else if (window != null)
        {
            obj = DrawRoomScript.drawRoomScript.CreateDoorWinHole3D(ShareMethods.GetWallDataByGUID(window.wallGUID), guid, 2, window.doorProductID);
        }
        else if (hole != null)
        {
            obj = DrawRoomScript.drawRoomScript.CreateDoorWinHole3D(ShareMethods.GetWallDataByGUID(hole.wallGUID), guid, 3, hole.doorProductID);
        }
        // This runs on whatever was made, including null when no record matches.
        MakeWallHoleMesh(obj);
        return obj;
    }
}
