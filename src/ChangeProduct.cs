/*
 * Routes edit requests from the UI for the selected plan (2D) or scene (3D) product to rotation,
 * fine-tuning, deletion, copy, mirror and resize handlers. Each request arrives as a JSON string.
 * fnUserModifyProduce2D and fnUserModifyProduce3D deserialize it into a ChangeType, read the
 * current selection from DrawRoomScript or CHouse3D, and switch on methodType. Many method types
 * have empty cases and do nothing here. fnRotateProduct finds both the 2D and 3D objects of a
 * product and its RoomProductDto. It then either rotates the product's level-1 group or writes the
 * angle to the record and to both objects itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using DG.Tweening;
using LantaviaUnityShare;
using UlongAndIntMap;

public partial class ChangeProduct : MonoBehaviour
{

    /// <summary>
    /// Assigned in fnInitSence from Start, so it stays null until this component's Start has run,
    /// and a later instance would overwrite it.
    /// </summary>
    public static ChangeProduct Instance;

    /// <summary>
    /// 产品可替换门窗字典
    /// </summary>
    Dictionary<string, List<GameObject>> allwindoorDics;
    /// <summary>
    /// 产品挂饰字典
    /// </summary>
    Dictionary<string, float> allguashiDics;
    /// <summary>
    /// 当前选中2D产品
    /// </summary>
    GameObject gaCurrenChoose2D;
    /// <summary>
    /// 当前选中3D产品
    /// </summary>
    GameObject gaCurrenChoose3D;

    // Use this for initialization
    void Start()
    {
        fnInitSence();

    }
    /// <summary>
    /// 初始化
    /// </summary>
    void fnInitSence()
    {
        Instance = this;
    }

    /// <summary>
    /// 主颜色的RGB值除以一个值
    /// </summary>
    private const float fMainColor = 0.58823529411764705882352941176471f;
    /// <summary>
    /// 主颜色系数
    /// </summary>
    private const float fManColorXishu = 0.08f;

    [HideInInspector]
    public string lastCopyGUID;

    [HideInInspector]
    private bool copy3DCeilDecorAddWidth;

    /// <summary>
    /// 用户修改产品2D，界面调用
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnUserModifyProduce2D(string jsonvalue)
    {
        // The raw JSON is logged before parsing, so a request that fails to parse still leaves a
        // trace.
        ShareMethods.shareMethods.AddLogStrMessage("fnUserModifyProduce2D jsonvalue = " + jsonvalue);
        ChangeType Rtype = new ChangeType();
        // Deserialization replaces the instance created on the previous line, so that instance's
        // default values are never read.
        Rtype = JsonConvert.DeserializeObject<ChangeType>(jsonvalue);

        // The selection is read at call time, so the edit applies to whatever is selected when the
        // message arrives. Only the rotation case checks it for null here; the other cases pass it
        // on to their handlers as is.
        gaCurrenChoose2D = DrawRoomScript.drawRoomScript.currentChooseProduct;

        // methodType must match a case string exactly; values with no matching case and the empty
        // cases below leave the scene unchanged.
        switch (Rtype.methodType)
        {
            case "rotation_2DProduct"://方向
                if (gaCurrenChoose2D != null)
                {
                    fnRotateProduct(gaCurrenChoose2D, Rtype.paramsAry.angle, false, false);
                }
                break;
            case "finetuning_2DProduct"://微调
                // FurnitureFineTuning is shared with the 3D wall-decoration and product cases,
                // which pass true for the last argument instead of false.
                FurnitureFineTuning(Rtype.paramsAry.changeType, gaCurrenChoose2D, false);
                break;
            case "finetuning_2DWall":

                WallFineTuning(Rtype.paramsAry.changeType, gaCurrenChoose2D);
                break;
            case "delete_2DProduct"://删除
                DeleteFurniture(gaCurrenChoose2D, true, false);
                break;
            case "copy_2DProduct"://复制
                // Copying runs as a coroutine, so it finishes over later frames after this method
                // has returned.
                StartCoroutine(FurnitureCopyTo(gaCurrenChoose2D, false));
                break;
            case "mirror_2DProduct"://镜像
                FurnitureMirrorImage(Rtype.paramsAry.MirrorValue, gaCurrenChoose2D, false, true);
                break;
            case "sure_2DProduct"://尺寸、离地高
                Modification2DProductScale(Rtype.paramsAry, gaCurrenChoose2D, true, false);
                break;
            // Door/window, wall/point, light and room requests have no handler in this switch and
            // are ignored.
            case "copy_2DDoorAndWindow"://复制门窗
                break;
            case "mirror_2DDoorAndWindow"://门窗镜像
                break;
            case "delete_2DDoorAndWindow"://门窗删除
                break;
            case "sure_2DDoorAndWindow":
                break;
            case "separate_WallAndPoint"://分离墙和点
                break;
            case "delete_WallAndPoint"://删除墙和点
                break;
            case "sure_WallAndPoint"://确定墙和点赋值
                break;
            case "delete_2DPoint"://删除点
                break;
            case "ChangeLightValue":
                break;

            case "delete_Room":
                break;
            case "sure_ChangeRoom":
                break;
        }
    }
    /// <summary>
    /// 用户修改产品3D，界面调用
    /// </summary>
    public void fnUserModifyProduce3D(string jsonvalue)
    {
        ShareMethods.shareMethods.AddLogStrMessage("fnUserModifyProduce3D jsonvalue = " + jsonvalue);
        ChangeType Rtype = new ChangeType();
        Rtype = JsonConvert.DeserializeObject<ChangeType>(jsonvalue);

        // Unlike the 2D path, the selection comes from the 3D house view.
        gaCurrenChoose3D = CHouse3D.cHouse3D.currentChooseProduct;

        switch (Rtype.methodType)
        {
            case "delete_3DZaoxingding"://删除造型定
                DeleteFurniture(gaCurrenChoose3D, true, true);

                break;
            case "copy_3DProduct"://复制产品
                StartCoroutine(FurnitureCopyTo(gaCurrenChoose3D, true));


                break;
            case "mirror_3DProduct"://镜像
                FurnitureMirrorImage(Rtype.paramsAry.MirrorValue, gaCurrenChoose3D, true, true);
                break;
            case "sure_3DZaoxingding"://吊顶尺寸、离地高
                // Sizing requests and fill-room requests go through the same call with the same
                // arguments, so any difference between them comes from paramsAry.
                ModificationFurredCeilingWidthAndLength(Rtype.paramsAry, gaCurrenChoose3D, true);
                break;
            case "Full_3DZaoxingding"://吊顶充满房间
                ModificationFurredCeilingWidthAndLength(Rtype.paramsAry, gaCurrenChoose3D, true);
                break;
            case "Angle_3DZaoxingding"://吊顶角度
                ModificationFurredCeilingAngle(Rtype.paramsAry, gaCurrenChoose3D);
                break;
            case "finetuning_3DZaoXingDing"://吊顶微调
                ThreeDZaoXingDingFineTuning(Rtype.paramsAry.changeType, gaCurrenChoose3D);
                break;
            case "copy_3DZaoxingding"://复制吊顶
                StartCoroutine(FurnitureCopyTo(gaCurrenChoose3D, true));
                break;
            case "mirror_3DZaoxingding"://吊顶镜像
                FurnitureMirrorImage(Rtype.paramsAry.MirrorValue, gaCurrenChoose3D, true, true);
                break;
            // The cases from here to the light-scale case are empty, so those light and model
            // requests do nothing.
            case "mirror_3DWallShi":
                break;
            case "finetuning_3DWallShi"://墙饰微调
                FurnitureFineTuning(Rtype.paramsAry.changeType, gaCurrenChoose3D, true);
                break;
            case "ChangeModel_3DProduct":
                break;
            case "change_RangeLight_JY":
                break;
            case "change_IintensityLight_JY":
                break;
            case "change_RangeLight_DJ":
                break;
            case "change_IintensityLight_DJ":
                break;
            case "LengLight_DJ":
                break;
            case "NuanLight_DJ":
                break;
            case "ZiranLight_DJ":
                break;
            case "LengLight_JY":
                break;
            case "NuanLight_JY":
                break;
            case "ZiranLight_JY":
                break;
            case "sure_ChangeLightScale"://顶灯尺寸、离地高
                ChangeCeilingLightScale(Rtype.paramsAry, gaCurrenChoose3D);
                break;
            case "sure_3DZaoxingqiang"://造型墙尺寸
                ModificationSculptureWidthAndLength(Rtype.paramsAry, gaCurrenChoose3D);
                break;
            case "full_3DZaoxingQiang"://充满墙--造型墙
                chongMan3DZaoXingQiang(gaCurrenChoose3D);
                break;
            case "sure_GuiZaoNi"://硅藻泥尺寸
                ModificationGuiZaoNiScale(Rtype.paramsAry, gaCurrenChoose3D);
                break;
            case "sure_3DProductSucai":
                break;
            case "rotation_3DProduct"://方向
                if (gaCurrenChoose3D != null)
                {
                    // Both flags are true, so when the product is not in a group, fnRotateProduct
                    // also stores an undo entry.
                    fnRotateProduct(gaCurrenChoose3D, Rtype.paramsAry.angle, true, true);
                }
                break;

            case "finetuning_3DProduct"://微调3D材质
                FurnitureFineTuning(Rtype.paramsAry.changeType, gaCurrenChoose3D, true);
                break;
            case "delete_3DWallShi":

                // Every 3D delete variant, including lights, wall decorations and shaped walls,
                // calls DeleteFurniture the same way.
                DeleteFurniture(gaCurrenChoose3D, true, true);

                break;
            case "delete_3DZaoxingQiang":
                DeleteFurniture(gaCurrenChoose3D, true, true);

                break;
            case "delete_3DProduct":
                DeleteFurniture(gaCurrenChoose3D, true, true);

                break;

            case "delete_3DLight_DJ"://灯光
                DeleteFurniture(gaCurrenChoose3D, true, true);

                break;
            case "delete_3DLight_JY":
                DeleteFurniture(gaCurrenChoose3D, true, true);

                break;
        }
    }

    /// <summary>
    /// 进行旋转产品
    /// </summary>
    public void fnRotateProduct(GameObject proObj, double angle, bool Is3D = false, bool Is3DRecord = false)
    {
        if (proObj == null)
        {
            return;
        }


        // ss holds the first child's world Y rotation before any change. Step 383 compares against
        // it to find how far the object actually turned. A 3D object with no child is not rotated.
        float ss = 0;
        if (Is3D)
        {
            if (proObj.transform.childCount == 0)
                return;
            if (proObj.transform.GetChild(0) == null)
            {
                return;
            }
            ss = proObj.transform.GetChild(0).transform.eulerAngles.y;
        }

        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin");
        GameObject obj2d = null;
        GameObject obj3d = null;
        FurnitureInfo3D furInfor3d = null;
        RoomProductDto roomProductDto = null;
        if (Is3D)
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is3D");
            obj3d = proObj;
            // When CHouse3D_Drag.getXNT returns an object, the FurnitureInfo3D on that object is
            // used in preference to the one on the selected object.
            GameObject xntObj = CHouse3D_Drag.getXNT(obj3d);
            if (xntObj != null)
            {
                furInfor3d = xntObj.GetComponent<FurnitureInfo3D>();
            }
            else if (obj3d != null)
            {
                furInfor3d = obj3d.GetComponent<FurnitureInfo3D>();
            }
            if (furInfor3d == null)
            {
                return;
            }

            roomProductDto = furInfor3d.GetMyProductDto();
            // The 2D counterpart is found through the product GUID held by the 3D info component;
            // it may be null.
            obj2d = ShareMethods.GetProductGObj(furInfor3d.myProGUID);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is2D");
            obj2d = proObj;
            if (obj2d == null)
            {
                return;
            }
            // In the 2D path the 3D object is looked up by the 2D object's name, so that name
            // serves as the product key. Without a 3D object, the info component is read from the
            // 2D object itself.
            obj3d = ShareMethods.GetProduct3DGObj(obj2d.name);
            if (obj3d != null)
            {
                GameObject xntObj = CHouse3D_Drag.getXNT(obj3d);
                if (xntObj != null)
                {
                    furInfor3d = xntObj.GetComponent<FurnitureInfo3D>();
                }
                else
                {
                    furInfor3d = obj3d.GetComponent<FurnitureInfo3D>();
                }
            }
            else
            {
                furInfor3d = obj2d.GetComponent<FurnitureInfo3D>();
            }

            if (furInfor3d == null)
            {
                return;
            }
            roomProductDto = furInfor3d.GetMyProductDto();
        }
        if (roomProductDto == null)
        {
            return;
        }

        HouseGroupProduct hgp_mine = null;
        HouseGroupProduct hgp_mine_level1 = null;
        // When the product belongs to a level-1 group, the whole group is rotated through
        // GroupController and the per-object code in the else branch is skipped.
        GroupController.Instance.GetProductInGroupAndLevel1Group(roomProductDto.gUID, out hgp_mine, out hgp_mine_level1);
        if (hgp_mine_level1 != null)
        {
            GroupController.Instance.rotateGroup((float)angle, hgp_mine, hgp_mine_level1, Is3D, Is3DRecord);
            FurnitureSize2D.Instance.GroupSetLabels(hgp_mine_level1);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct cHouseLeve1Group==null");
            if (Is3D == true)
            {
                // The undo entry is inserted before the new angle is written to the record below.
                if (Is3DRecord == true)//Is3D 且Is3DRecord时候  进行记录
                {
                    roomProductDto = furInfor3d.GetMyProductDto();
                    if (roomProductDto.BeddingGUID != null && roomProductDto.BeddingGUID.Length > 5)
                    {
                        RoomProductDto bedding = ShareMethods.GetProductDataByGUID(roomProductDto.BeddingGUID);

                    }
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, roomProductDto);
                }
            }

            // the record keeps the plan's angle (as a loaded product is turned by it)
            roomProductDto.angle = angle;
            if (obj2d != null)
            {
                // The plan view rotates about Z by the raw angle in degrees; for example, angle 90
                // gives a Z rotation of 90.
                obj2d.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)angle));


                roomProductDto = furInfor3d.GetMyProductDto();
                FurnitureSize2D.Instance.SetFurnitureLabel(obj2d.transform);

            }
            if (obj3d != null)
            {
                // For categories 7333 and 22300 the root object is rotated; for all others only
                // its first child is. The Y rotation is 180 minus the angle. For example, angle 0
                // gives 180 and angle 90 gives 90, so the scene turns opposite to the plan with a
                // half-turn offset.
                if (roomProductDto.categoryID == 7333 || roomProductDto.categoryID == 22300)
                {
                    var scaleXValue = -(float)angle + 180;
                    obj3d.transform.localEulerAngles = new Vector3(0, scaleXValue, 0);
                }
                else
                {
                    obj3d.transform.GetChild(0).localEulerAngles = new Vector3(0, -(float)angle + 180, 0);
                }

            }

            if (Is3D && obj3d != null)
            {
                // After turning, attached geometry is rebuilt from the record through
                // DownloadAndCreateAssect.
                GameObject realProductObj = obj3d.transform.GetChild(0).gameObject;
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(roomProductDto, realProductObj);
                float delteRotate = realProductObj.transform.eulerAngles.y - ss;
                // The delta is measured on the first child. For example, if ss was 10 and the
                // child now reads 100, the delta is 90 and MoveProDtoObjWithRotateZhuZi is called.
                // A turn of 1 degree or less skips that call.
                if (Mathf.Abs(delteRotate) > 1)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjWithRotateZhuZi(roomProductDto, realProductObj, delteRotate);
                }
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(roomProductDto);

            }


        }


        // This runs after both the group and the single-product paths. Plan rotations refresh wall
        // sizes and, while measuring, the distance markers. Scene rotations recheck cabinet
        // collisions.
        if (Is3D == false)
        {
            DrawLineTo2D.current.refreshWallSize(Vector2.zero);
            if (ShareMethods.shareMethods.isMeasuringDistance) ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(obj2d);
        }
        else
        {
            if (roomProductDto != null) CheckCabinetCollider.checkCurDragCabinetCollider(roomProductDto);
        }
        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct end");

    }
    /// <summary>
    /// 天花顶微调
    /// </summary>
    /// <param name="tuningType"></param>
    /// <param name="_Obj"></param>
    public void ThreeDZaoXingDingFineTuning(string tuningType, GameObject _Obj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ThreeDZaoXingDingFineTuning start tuningType=" + tuningType);
        if (_Obj == null)
            return;
        GameObject objx = _Obj;
        // The object's name is used as the product GUID to find its record.
        RoomProductDto proDto = ShareMethods.GetProductDataByGUID(objx.name);

        // The undo entry is stored before the object is moved, ahead of the null check on the
        // record.
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, proDto);
        if (proDto == null)
            return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ThreeDZaoXingDingFineTuning 1");
        //瓷砖和地板移动量
        float fMove = 0.05f;//0.005f * 10
        Vector3 dc = objx.transform.localPosition;
        //瓷砖和地板方向
        if (tuningType == "up")
        {
            objx.transform.Translate(Vector3.forward * fMove);
        }
        else if (tuningType == "down")
        {
            objx.transform.Translate(-Vector3.forward * fMove);
        }
        else if (tuningType == "left")
        {

            objx.transform.Translate(Vector3.left * fMove);
        }
        else if (tuningType == "right")
        {
            objx.transform.Translate(-Vector3.left * fMove);
        }

        // Only local X and Z are stored, scaled by ShareMethods.exceptNum and joined by an
        // underscore. For example, x 1.2 and z 0.5 with a factor of 100 would give "120_50".
        // Height is not part of this field.
        proDto.coordinate = (objx.transform.localPosition.x * ShareMethods.exceptNum) + "_" + (objx.transform.localPosition.z * ShareMethods.exceptNum) + "";
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ThreeDZaoXingDingFineTuning end");
    }







}
