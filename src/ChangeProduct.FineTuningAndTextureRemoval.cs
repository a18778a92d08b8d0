/*
 * Moves a selected furniture product, or the top-level group it belongs to, one fixed step for the
 * directions "up", "down", "left" and "right". It keeps the 2D plan object, the 3D object and the
 * stored coordinate string in step with each other. It also nudges a wall in the 2D plan and then
 * re-places doors, windows and wall-attached products around the move. The remaining methods clear
 * applied textures from a product partition, a wall side or a room floor and reset their stored
 * IDs. In 3D the step is taken relative to where the main camera stands, with Vector2Angle picking
 * the nearest world axis; in 2D the step is applied directly to plan X/Y, and the two views
 * convert through ShareMethods.exceptNum (plan = 3D × exceptNum). WallFineTuning fills the
 * allguashiDics and allwindoorDics fields before MoveWall_New and reads them after MoveWallEnd, so
 * that order has to hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.InteropServices;

public partial class ChangeProduct : MonoBehaviour
{
    /// <summary>
    /// Resolves the 2D object, 3D object and RoomProductDto from whichever view _Obj comes from,
    /// then moves either the product's level-1 group or the product alone. An unrecognised
    /// tuningType moves nothing, but the chosen path still records its undo entry and rewrites the
    /// coordinate from the unchanged position.
    /// </summary>
    public void FurnitureFineTuning(string tuningType, GameObject _Obj,bool Is3D)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning start");
        if (_Obj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin");
        GameObject Product2DObj = null;
        GameObject Product3DObj = null;
        FurnitureInfo3D FurnitureInfo3D = null;

        FurnitureInfo3D cur_FurnitureInfo3D = null;
        RoomProductDto roomProductDataByGUIDIn3D = null;
        if (Is3D)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin Is3D");
            Product3DObj = _Obj;
            // getXNT maps the given 3D object to the object checked for FurnitureInfo3D; the 2D
            // object is then found by that component's myProGUID. If that object is missing or has
            // no FurnitureInfo3D, the call ends with nothing moved.
            GameObject parentObjInGeometry = CHouse3D_Drag.getXNT(Product3DObj);
            if (parentObjInGeometry != null && parentObjInGeometry.GetComponent<FurnitureInfo3D>() != null)
            {
                cur_FurnitureInfo3D = parentObjInGeometry.GetComponent<FurnitureInfo3D>();
                if (cur_FurnitureInfo3D != null)
                {
                    Product2DObj = ShareMethods.GetProductGObj(cur_FurnitureInfo3D.myProGUID, null);
                    roomProductDataByGUIDIn3D = cur_FurnitureInfo3D.GetMyProductDto();
                }
            }
            else
            {
                return;
            }
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin Is3D 2");
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin ! Is3D");
            Product2DObj = _Obj;
            if (Product2DObj == null)
            {
                return;
            }
            // In 2D the 3D object is looked up by the 2D object's name, and the FurnitureInfo3D on
            // the 2D object itself supplies the DTO; without that component the call ends.
            Product3DObj = ShareMethods.GetProduct3DGObj(Product2DObj.name);
            FurnitureInfo3D = Product2DObj.GetComponent<FurnitureInfo3D>();
            if (FurnitureInfo3D != null)
                roomProductDataByGUIDIn3D = FurnitureInfo3D.GetMyProductDto();
            else
            {
                return;
            }
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin ! Is3D 2");
        }
        // Both views reach this point only with a DTO, and a product without one is left
        // untouched.
        if (roomProductDataByGUIDIn3D == null)
        {
            return;
        }
        HouseGroupProduct cHouseProductInGroup = null;
        HouseGroupProduct cHouseLeve1Group = null;
        // When cHouseLeve1Group comes back set, the whole top-level group is moved instead of this
        // product; otherwise the product is moved on its own in the else branch.
        GroupController.Instance.GetProductInGroupAndLevel1Group(roomProductDataByGUIDIn3D.gUID, out cHouseProductInGroup, out cHouseLeve1Group);
        // Any exception thrown by the moves below is caught and dropped, so the view refresh after
        // the try still runs.
        try
        {
            if (cHouseLeve1Group != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin cHouseLeve1Group!=null"); 
                // Two step sizes are used here: move3DOffset is in plan units (5 per call) and
                // move3DPointStep is in 3D units (0.05 per call).
                float move3DOffset = 5;
                float move3DPointStep = 0.05f;
                var groupNodeObj = GroupController.Instance.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
                var groupNodeObjIn3D = GroupController.Instance.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
                // This is the 3D node's position before the move. The 2D sync below takes the
                // difference from it as this call's 3D step, so it must be read before any branch
                // changes the node.
                var groupNodeFromIn3D = groupNodeObjIn3D != null ? groupNodeObjIn3D.transform.localPosition : Vector3.zero;

                if (groupNodeObjIn3D != null && Product3DObj != null)
                {
                    List<HouseGroupProduct> list_HouseGroupProduct = new List<HouseGroupProduct>();
                    list_HouseGroupProduct.Add(cHouseLeve1Group);
                    // The group's undo state is recorded before anything moves, so undo restores
                    // the position from before the nudge, with its products' (they follow the
                    // group, setHouseAroundMainPro, and are not under its node).
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeGroup, GroupController.Instance.GetGroupAllSubProduct(cHouseLeve1Group).Select(ShareMethods.GetProductDataByGUID).ToList(), list_HouseGroupProduct);

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 1");
                    var curproPos = groupNodeObjIn3D.transform.localPosition;
                    // The camera direction is flattened to the XZ plane, measured from the
                    // product's X and the group node's Z toward the camera, and normalised.
                    var proV2 = new Vector2(Product3DObj.transform.position.x, groupNodeObjIn3D.transform.position.z);
                    var cameraV2 = (new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z) - proV2).normalized;
                    // Directions are relative to the view: the camera's side of the object is
                    // snapped to the nearest world axis, and "up" moves away from the camera. For
                    // example, with the camera on the +Z side (angle to Vector2.up under 45°),
                    // "up" subtracts 0.05 from Z and "left" adds 0.05 to X. A camera exactly on a
                    // diagonal is 45° from two axes, matches no branch, and nothing moves.
                    if (tuningType == "up")
                    {
                        if (Vector2Angle(cameraV2, Vector2.up) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z - move3DPointStep);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.down) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z + move3DPointStep);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.left) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x + move3DPointStep, curproPos.y, curproPos.z);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.right) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x - move3DPointStep, curproPos.y, curproPos.z);
                        }
                    }
                    else if (tuningType == "down")
                    {
                        if (Vector2Angle(cameraV2, Vector2.up) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z + move3DPointStep);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.down) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z - move3DPointStep);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.left) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x - move3DPointStep, curproPos.y, curproPos.z);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.right) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x + move3DPointStep, curproPos.y, curproPos.z);
                        }
                    }
                    else if (tuningType == "left")
                    {
                        if (Vector2Angle(cameraV2, Vector2.up) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x + move3DPointStep, curproPos.y, curproPos.z);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.down) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x - move3DPointStep, curproPos.y, curproPos.z);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.left) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z + move3DPointStep);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.right) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z - move3DPointStep);
                        }
                    }
                    else if (tuningType == "right")
                    {
                        if (Vector2Angle(cameraV2, Vector2.up) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x - move3DPointStep, curproPos.y, curproPos.z);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.down) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x + move3DPointStep, curproPos.y, curproPos.z);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.left) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z - move3DPointStep);
                        }
                        else if (Vector2Angle(cameraV2, Vector2.right) < 45.0f)
                        {
                            groupNodeObjIn3D.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z + move3DPointStep);
                        }
                    }
                }
                // The 2D group node is moved by its own step when there is no 3D node to move. Its Y
                // axis stands for the plan's depth, so "up" adds to Y here; when the 3D branch
                // moved the 3D node along the camera's axes, the 2D node takes that step (3D Z
                // as the plan's Y), so the group is saved where it shows in 3D.
                if (groupNodeObj != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 2");
                    var curproPos = groupNodeObj.transform.localPosition;
                    if (groupNodeObjIn3D != null && Product3DObj != null)
                    {
                        // Example: if the 3D node went from z 2.00 to 1.95, step3D.z is -0.05 ×
                        // exceptNum, and the 2D node's Y drops by that amount while its X is
                        // unchanged.
                        var step3D = (groupNodeObjIn3D.transform.localPosition - groupNodeFromIn3D) * ShareMethods.exceptNum;
                        groupNodeObj.transform.localPosition = new Vector3(curproPos.x + step3D.x, curproPos.y + step3D.z, curproPos.z);
                    }
                    else if (tuningType == "up")
                    {
                        groupNodeObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y + move3DOffset, groupNodeObj.transform.localPosition.z);
                    }
                    else if (tuningType == "down")
                    {
                        groupNodeObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y - move3DOffset, groupNodeObj.transform.localPosition.z);
                    }
                    else if (tuningType == "left")
                    {
                        groupNodeObj.transform.localPosition = new Vector3(curproPos.x - move3DOffset, curproPos.y, groupNodeObj.transform.localPosition.z);
                    }
                    else if (tuningType == "right")
                    {
                        groupNodeObj.transform.localPosition = new Vector3(curproPos.x + move3DOffset, curproPos.y, groupNodeObj.transform.localPosition.z);
                    }

                    // The group's coordinate is stored as "x_y" from the 2D node's local position
                    // in plan units, with default float formatting; for example, (120, -35)
                    // becomes "120_-35".
                    cHouseLeve1Group.coordinate=groupNodeObj.transform.localPosition.x.ToString()+"_"+groupNodeObj.transform.localPosition.y.ToString();
                }
                // Runs after both nodes and the coordinate have been updated, so it and the label
                // refresh read the group's new position.
                ShareMethods.shareMethods.setHouseAroundMainPro(cHouseLeve1Group);
                FurnitureSize2D.Instance.GroupSetLabels(cHouseLeve1Group);

            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin cHouseLeve1Group == null");
                // In 3D mode Product3DObj is _Obj, which was checked non-null at the start, so 3D
                // calls always take this branch and the else branch handles 2D calls.
                if (Is3D && Product3DObj != null)
                {
                    // The undo entry is inserted before anything moves, as in the group case.
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, roomProductDataByGUIDIn3D);
                    // RecordOnProductsRelativePos is called here on the product before the move,
                    // and again with false once the attached geometry has been rebuilt; keep the
                    // pair around the move.
                    CHouse2D_API.RecordOnProductsRelativePos(Product3DObj);

                    float move3DPointStep = 0.05f;
                    var curproPos = Product3DObj.transform.localPosition;
                    // This is the world position before the move; it is used below against the
                    // first child's position after the move.
                    var worldPos = Product3DObj.transform.position;
                    // Products whose parentWall is tagged Wall move in the wall's plane. Up/down
                    // change local Y (height), and left/right use Translate in the product's own
                    // space, so "left" goes +0.05 along its local X and "right" goes -0.05.
                    if (cur_FurnitureInfo3D.parentWall != null && cur_FurnitureInfo3D.parentWall.CompareTag("Wall"))
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 3");
                        if (tuningType == "up")
                        {
                            Product3DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y + move3DPointStep, curproPos.z);
                        }
                        else if (tuningType == "down")
                        {
                            Product3DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y - move3DPointStep, curproPos.z);
                        }
                        else if (tuningType == "left")
                        {
                            Product3DObj.transform.Translate(-Vector3.left * move3DPointStep);
                        }
                        else if (tuningType == "right")
                        {
                            Product3DObj.transform.Translate(Vector3.left * move3DPointStep);
                        }

                        // The plan coordinate is local X and Z times exceptNum, and the height
                        // above the floor is local Y scaled the same way. For example, local (1.2,
                        // 0.8, 3.4) stores "1.2·exceptNum_3.4·exceptNum" and a floor margin of
                        // 0.8·exceptNum.
                        roomProductDataByGUIDIn3D.coordinate = (Product3DObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + 
                            (Product3DObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                        roomProductDataByGUIDIn3D.setProMarginFloor(Product3DObj.transform.localPosition.y*ShareMethods.exceptNum);
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 4");
                        // Floor products use the same view-relative axis mapping as the group
                        // case, but the direction is measured from the product's own X and Z.
                        var proV2 = new Vector2(Product3DObj.transform.position.x, Product3DObj.transform.position.z);
                        var cameraV2 = (new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z) - proV2).normalized;
                        if (tuningType == "up")
                        {
                            if (Vector2Angle(cameraV2, Vector2.up) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z - move3DPointStep);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.down) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z + move3DPointStep);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.left) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x + move3DPointStep, curproPos.y, curproPos.z);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.right) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x - move3DPointStep, curproPos.y, curproPos.z);
                            }
                        }
                        else if (tuningType == "down")
                        {
                            if (Vector2Angle(cameraV2, Vector2.up) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z + move3DPointStep);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.down) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z - move3DPointStep);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.left) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x - move3DPointStep, curproPos.y, curproPos.z);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.right) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x + move3DPointStep, curproPos.y, curproPos.z);
                            }
                        }
                        else if (tuningType == "left")
                        {
                            if (Vector2Angle(cameraV2, Vector2.up) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x + move3DPointStep, curproPos.y, curproPos.z);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.down) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x - move3DPointStep, curproPos.y, curproPos.z);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.left) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z + move3DPointStep);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.right) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z - move3DPointStep);
                            }
                        }
                        else if (tuningType == "right")
                        {
                            if (Vector2Angle(cameraV2, Vector2.up) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x - move3DPointStep, curproPos.y, curproPos.z);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.down) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x + move3DPointStep, curproPos.y, curproPos.z);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.left) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z - move3DPointStep);
                            }
                            else if (Vector2Angle(cameraV2, Vector2.right) < 45.0f)
                            {
                                Product3DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y, curproPos.z + move3DPointStep);
                            }
                        }
                        roomProductDataByGUIDIn3D.coordinate = (Product3DObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (Product3DObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();

                        if (Product2DObj != null)
                        {
                            // The 2D object mirrors the 3D move: plan X comes from 3D X and plan Y
                            // from 3D Z, both times exceptNum, and its own Z is kept.
                            Product2DObj.transform.localPosition = new Vector3(Product3DObj.transform.localPosition.x * ShareMethods.exceptNum,
                                     Product3DObj.transform.localPosition.z * ShareMethods.exceptNum, Product2DObj.transform.localPosition.z);
                        }
                    }

                    // GetChild(0) needs the 3D product to have at least one child; without one it
                    // throws, and the catch skips the rest of this branch.
                    var pro_child = Product3DObj.transform.GetChild(0).gameObject;
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(roomProductDataByGUIDIn3D, pro_child);
                    // moveV3 is the first child's world position after the move minus the
                    // product's world position captured before it.
                    var moveV3 = pro_child.transform.position - worldPos;
                    DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjOnZhuZi(roomProductDataByGUIDIn3D, pro_child, moveV3);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(roomProductDataByGUIDIn3D);

                    CHouse2D_API.RecordOnProductsRelativePos(Product3DObj, false);
                    if (ShareMethods.shareMethods.my3DDragArrow != null)
                    {
                        // Repositions the drag arrow, when one exists, to the moved product.
                        ShareMethods.shareMethods.my3DDragArrow.setArrowPosition();
                    }
                }
                else
                {
                    if (Product2DObj != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 5");
                        // In 2D the product steps 5 plan units per call, and the undo entry is
                        // inserted before the position changes.
                        float move3DPointStep = 5;
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveFurniture, null, null, null, roomProductDataByGUIDIn3D);
                        var curproPos = Product2DObj.transform.localPosition;
                        if (tuningType == "up")
                        {
                            Product2DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y + move3DPointStep, Product2DObj.transform.localPosition.z);
                        }
                        else if (tuningType == "down")
                        {
                            Product2DObj.transform.localPosition = new Vector3(curproPos.x, curproPos.y - move3DPointStep, Product2DObj.transform.localPosition.z);
                        }
                        else if (tuningType == "left")
                        {
                            Product2DObj.transform.localPosition = new Vector3(curproPos.x - move3DPointStep, curproPos.y, Product2DObj.transform.localPosition.z);
                        }
                        else if (tuningType == "right")
                        {
                            Product2DObj.transform.localPosition = new Vector3(curproPos.x + move3DPointStep, curproPos.y, Product2DObj.transform.localPosition.z);
                        }
                        // In 2D the stored coordinate is the plan position itself, without
                        // scaling.
                        roomProductDataByGUIDIn3D.coordinate = Product2DObj.transform.localPosition.x.ToString() + "_" + Product2DObj.transform.localPosition.y.ToString();
                        if (Product3DObj != null)
                        {
                            // The 3D object follows: its X and Z are plan X and Y divided by
                            // exceptNum, and its height is kept. For example, plan (250, 400)
                            // gives 3D X = 250/exceptNum and Z = 400/exceptNum.
                            Product3DObj.transform.localPosition = new Vector3((float)Product2DObj.transform.localPosition.x / ShareMethods.exceptNum, Product3DObj.transform.localPosition.y, (float)Product2DObj.transform.localPosition.y / ShareMethods.exceptNum);
                        }
                        if (ShareMethods.shareMethods.isMeasuringDistance)
                        {
                            // While distance measuring is on, its ruler lines are redrawn for the
                            // moved 2D object.
                            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(Product2DObj);
                        }
                    }
                }
                if (Product2DObj != null)
                {
                    // Runs for both the 3D and 2D single-product paths whenever a 2D object was
                    // resolved.
                    FurnitureSize2D.Instance.SetFurnitureLabel(Product2DObj.transform);
                }
            }
        }
        catch
        {
        }
        // 2D calls refresh the wall sizes. 3D calls redraw the margin lines with mode 1 for
        // left/right and mode 2 for any other tuningType, then check the product against cabinet
        // colliders.
        if (!Is3D)
        {
            DrawLineTo2D.current.refreshWallSize(Vector2.zero);
        }
        else
        {
            //刷新主界面边距标签
            if (tuningType == "left" || tuningType == "right")
            {
                CSencesController.Instance.fnDisplayBianJuLineToU3D(1);
            }
            else
            {
                CSencesController.Instance.fnDisplayBianJuLineToU3D(2);
            }
            CheckCabinetCollider.checkCurDragCabinetCollider(roomProductDataByGUIDIn3D);
        }

        ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning end");
    }

    /// <summary>
    /// Returns the unsigned angle in degrees, 0 to 180, as acos(dot / (|from|·|to|)); for example,
    /// (0,1) against (0.707,0.707) gives 45. A zero-length argument makes the division 0/0, so the
    /// result is NaN and every "&lt; 45" test in the callers fails. That is the case for a camera
    /// straight above the object, whose flattened direction normalises to zero.
    /// </summary>
    float Vector2Angle(Vector2 from, Vector2 to)
    {
        float cos = Vector2.Dot(from, to);
        float sin = from.magnitude;
        float cos1 = to.magnitude;

        return Mathf.Acos(cos / (sin * cos1))*Mathf.Rad2Deg;
    }

    /// <summary>
    /// Moves the wall named by _2dObj 5 plan units along plan Y or X, depending on its angle,
    /// through DrawRoomScript's begin/move/end calls. Afterwards it puts doors, windows and
    /// wall-attached products back relative to their walls, then refreshes the 3D walls.
    /// </summary>
    public void WallFineTuning(string tuningType,GameObject _2dObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning start tuningType="+ tuningType);

        if (_2dObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("WallFineTuning begin");

        // Both fields are rebuilt on every call. allwindoorDics holds each live wall's door and
        // window objects from BeginRefreshDoorAndWinTo3D, and allguashiDics holds each
        // wall-attached product's distance from its wall's start point; both are keyed by GUID.
        allguashiDics = new Dictionary<string, float>();
        allwindoorDics = new Dictionary<string, List<GameObject>>();
        DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
        DrawRoomScript.drawRoomScript.MoveWallBegin(_2dObj);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 1");
        foreach (var itemwalldata in ShareMethods.currentProgramData.WallList)
        {
            if (itemwalldata.DeleteStatus != 1)
            {
                // Dictionary.Add throws if two non-deleted walls share a gUID.
                allwindoorDics.Add(itemwalldata.gUID, ShareMethods.BeginRefreshDoorAndWinTo3D(itemwalldata.gUID));
            }
        }
        foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Every live product with a wallGUID is recorded, not only those on the wall being
            // moved.
            if (item.DeleteStatus != 1 && item.wallGUID!=null)
            {
                var wallerization = ShareMethods.GetWallDataByGUID(item.wallGUID);
                if (wallerization != null)
                {
                    RoomPointDto Start = null;
                    RoomPointDto End = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallerization, out Start, out End);
                    // The product's coordinate must be an "x_y" string with two parts. The stored
                    // distance is in plan units; for example, start (100, 0) and coordinate
                    // "400_400" store 500.
                    var StartV2 = new Vector2((float)Start.x, (float)Start.y);
                    var itemlocation = item.coordinate.Split('_');
                    var itemLocationV2 = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(itemlocation[0]),
                        DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(itemlocation[1]));
                    allguashiDics.Add(item.gUID, Vector2.Distance(StartV2, itemLocationV2));
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 2");
        ShareMethods.isDragWallandPoint = true;
        var wallerization2 = ShareMethods.GetWallDataByGUID(_2dObj.name);
        RoomPointDto begin = null;
        RoomPointDto end = null;
        ShareMethods.GetWallBeginAndEndPoint(wallerization2, out begin, out end);
        // The undo entry gets the wall's begin point and wall DTO before the wall moves.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveWall,begin,wallerization2, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 3");
        var move3DOffset = 5;
        bool IsHorizontalWall = true;
        // The angle is made non-negative and truncated to an int, so -170.6 becomes 170. Angles
        // under 45, between 135 and 225, or over 315 clear IsHorizontalWall, and then only up/down
        // move the wall (plan Y). Every other angle, including exactly 45, 135, 225 and 315, sets
        // it, and then only left/right move the wall (plan X).
        int angle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, _2dObj.name));
        if (angle < 45 || (angle < 225 && angle > 135 || angle > 315))
        {
            IsHorizontalWall = false;
        }
        else
        {
            IsHorizontalWall = true;
        }
        var curLocWorld = _2dObj.transform.localPosition;
        var curLocWorld2 = _2dObj.transform.localPosition;
        if (tuningType == "up" && !IsHorizontalWall)
        {
            curLocWorld = new Vector3(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y + move3DOffset, _2dObj.transform.localPosition.z);
        }
        else if (tuningType == "down" && !IsHorizontalWall)
        {
            curLocWorld = new Vector3(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y - move3DOffset, _2dObj.transform.localPosition.z);
        }
        else if (tuningType == "left" & IsHorizontalWall)
        {
            curLocWorld = new Vector3(_2dObj.transform.localPosition.x - move3DOffset, _2dObj.transform.localPosition.y, _2dObj.transform.localPosition.z);
        }
        else if (tuningType == "right" & IsHorizontalWall)
        {
            curLocWorld = new Vector3(_2dObj.transform.localPosition.x + move3DOffset, _2dObj.transform.localPosition.y, _2dObj.transform.localPosition.z);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 4");
        // tempistance is the offset to apply: (0, ±5, 0) or (±5, 0, 0). It is zero when the
        // direction does not fit the wall's orientation, and MoveWall_New still runs with that
        // zero offset.
        var tempistance = curLocWorld - curLocWorld2;
        var wallData = ShareMethods.GetWallDataByGUID(_2dObj.name);
        if (!DrawRoomScript.drawRoomScript.IsUserCntrol)
            return;
        // The offset is applied first. The move flag, follow-mouse objects and lineTarget are then
        // reset before MoveWallEnd finishes the move.
        DrawRoomScript.drawRoomScript.MoveWall_New(_2dObj, tempistance);
        DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        GlobalObject.lineTarget.transform.localPosition = new Vector3(0, 0, 0);

        DrawRoomScript.drawRoomScript.MoveWallEnd(_2dObj);
        // Each live wall that has a snapshot gets its doors and windows back and its door/window
        // wall mesh rebuilt; walls without a snapshot are skipped.
        foreach (var itemwalldata in ShareMethods.currentProgramData.WallList)
        {
            if (itemwalldata.DeleteStatus != 1)
            {
                if (allwindoorDics.ContainsKey(itemwalldata.gUID))
                {
                    ShareMethods.EndRefreshDoorAndWinTo3D(itemwalldata.gUID, allwindoorDics[itemwalldata.gUID]);
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(itemwalldata);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 5");
        foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item.DeleteStatus != 1 && allguashiDics.ContainsKey(item.gUID))
            {
                // Each recorded product is placed at its saved distance from its wall's start
                // point as it stands after the move. That point is then passed to
                // GetVerticalIntersectionPoints with the parent wall renderer's XZ bounds in plan
                // units. This step expects the product's 3D object, its FurnitureInfo3D and a
                // parentWall with a Renderer to exist.
                var pos2 = ShareMethods.GetDisStartPointLocation(item.wallGUID, allguashiDics[item.gUID]);
                GameObject product3D = ShareMethods.GetProduct3DGObj(item.gUID);
                var itemInfo3D = CHouse3D_Drag.getXNT(product3D).GetComponent<FurnitureInfo3D>();
                var xzMin = new Vector2(itemInfo3D.parentWall.GetComponent<Renderer>().bounds.min.x * ShareMethods.exceptNum,
                    itemInfo3D.parentWall.GetComponent<Renderer>().bounds.min.z * ShareMethods.exceptNum);
                var xzMax = new Vector2(itemInfo3D.parentWall.GetComponent<Renderer>().bounds.max.x * ShareMethods.exceptNum,
                    itemInfo3D.parentWall.GetComponent<Renderer>().bounds.max.z * ShareMethods.exceptNum);
                pos2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(pos2, xzMin, xzMax) ;
                // The 3D position is the plan point divided by exceptNum with its height kept, and
                // the coordinate is rewritten as "x_y" in plan units.
                product3D.transform.localPosition = new Vector3(pos2.x / ShareMethods.exceptNum, product3D.transform.localPosition.y, pos2.y / ShareMethods.exceptNum);
                item.coordinate = pos2.x + "_" + pos2.y;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 6");
        // The drag flag is cleared before the 3D walls are rebuilt, and overlapping walls are
        // removed last.
        ShareMethods.isDragWallandPoint = false;
        CHouse3D.cHouse3D.RefulshWall(false);
        DrawRoomScript.drawRoomScript.DeleteOverlapWall(this.gameObject);

        ShareMethods.shareMethods.AddLogStrMessage("WallFineTuning end");
    }

    /// <summary>
    /// Clears a texture from a product sub-object. The renderer gets lvZhiMat tinted fully
    /// transparent white, and the owning product's ProductFloor has its ID and texture URL emptied.
    /// </summary>
    public void DeleteSGXFenQuTexture(GameObject _Obj)
    {
        if (_Obj == null||_Obj.transform.parent==null)
        {
            return;
        }
        _Obj.GetComponent<Renderer>().material = ShareMethods.shareMethods.lvZhiMat_PC;
        _Obj.GetComponent<Renderer>().material = ShareMethods.shareMethods.lvZhiMat;
        _Obj.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
         // The grandparent's name is taken as the product GUID; if no product or no ProductFloor
         // is found, only the material change remains.
         var roomProductData = ShareMethods.GetProductDataByGUID(_Obj.transform.parent.parent.name);
        if (roomProductData != null && roomProductData.ProductFloor != null) 
        {
            roomProductData.ProductFloor.ProductID = "";
            roomProductData.ProductFloor.ProductTexURL = "";
        }
       
    }

    public void DeleteWallPaperTexture(GameObject _Obj)
    {
        if (_Obj == null || _Obj.transform.parent == null)
        {
            return;
        }
        // The wall GUID is the parent's name up to the first '_'; for example, "abc_3" gives
        // "abc". An unknown wall ends the call with the material untouched.
        RoomWallDto roomWall = ShareMethods.GetWallDataByGUID(_Obj.transform.parent.name.Split('_')[0]);

        if(roomWall == null)
        {
            return;
        }
        // The side is chosen from this object's name, ignoring case. "_a" is tested first, so a
        // name containing both markers resets side A, and a name with neither changes no data.
        if(_Obj.name.ToLower().Contains("_a"))
        {
            roomWall.WallmeshATextureID = "0";
            roomWall.WallMeshATex.ProductID = "0";
        }
        else if (_Obj.name.ToLower().Contains("_b"))
        {
            roomWall.WallmeshBTextureID = "0";
            roomWall.WallMeshBTex.ProductID = "0";
        }
        // The default wall material is applied for any name once the wall is found, whichever
        // side, if any, was reset.
        CHouse3D.cHouse3D.setWallDefMat(_Obj);
    }

    public void DeleteFloorTexture(GameObject _Obj)
    {
        if (_Obj == null)
        {
            return;
        }

        // The room GUID is this object's own name up to the first '_'; an unknown room ends the
        // call.
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(_Obj.transform.name.Split('_')[0]);

        if (room == null)
        {
            return;
        } 
        List<Vector2> points = DrawHouseImage.current.getRoomFloorPointV2s(room);
        // The loop walks from the end and removes each point lying within 0.01 of any earlier
        // point, so the first of a near-duplicate set stays. For example, [A, B, A'] with A' 0.005
        // from A loses A'. Going backwards keeps removal from shifting indices not yet visited.
        for (int i = points.Count - 1; i >= 0; i--)
        {
            Vector3 a = points[i];
            if (i - 1 >= 0)
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    Vector3 b = points[j];
                    if (Vector3.Distance(a, b) < 0.01f)
                    {
                        points.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        // The IDs are cleared before changeFloorMaterial runs, so it sees the room with no floor
        // texture. It is then applied to this object and to the floor object found by the same
        // GUID.
        room.floorTextureID = "";
        room.FloorTex.ProductID = "";
        ChangeFloorMaterial.changeFloorMaterial(_Obj, room);
        _Obj.GetComponent<Renderer>().material.color = Color.white;
        ChangeFloorMaterial.changeFloorMaterial(ShareMethods.GetFloorGObj(_Obj.transform.name.Split('_')[0]), room);
    }
}
