/*
 * Builds the frame that lines the hole a door, window or opening cuts in a wall, and makes the two
 * faces of a double-faced wall share stencil settings. createWallHoleBorder reads the opening's
 * original and real sizes from its FurnitureInfo3D. It then builds a frame mesh as thick as the
 * wall under a "MaskBorder" object and moves the "_face1"/"_face2" children of a "GetMeshPar"
 * object toward the two wall faces. setDoubleFaceAttachmentMakeWallHoleMeshShader copies the host
 * wall's _Stencil value and render queue onto the wall on the other side and its lines. The
 * coroutine at the end runs that copy for every live door and opening once the frame ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Ookii.Dialogs;
using DestMath;
using UnityEngine.Networking;
using UniRx;
using System;
using Aspose.Slides;
using CommonData;
using GaiaDrawingEnginee.Room;
using System.Linq;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Shared instance. The coroutine at the end of this file calls
    /// setDoubleFaceAttachmentMakeWallHoleMeshShader through this field, so it must be set before
    /// that coroutine runs.
    /// </summary>
    public static DownloadAndCreateAssect downloadAndCreateAssect;

    //根据模型生成门带的墙面挖洞的边框
    public void createWallHoleBorder(Transform Parent, GameObject SetFurnture, GameObject XNTGObj, bool isDefModel, bool FisrtSetShader = false)
    {
        // Parent.parent is the container that holds MaskBorder, GetMeshPar and the two face
        // parents. SetFurnture's parent is the wall object, and its name is used as the wall GUID.
        // XNTGObj carries the FurnitureInfo3D that gives the sizes.
        ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder start ", false);

        // Without a parent there is no wall GUID to look up. The method then returns before
        // touching anything, so an existing MaskBorder keeps its last state.
        if (SetFurnture == null || SetFurnture.transform.parent == null)
        {
            return;
        }

        GameObject MaskBorderObj;
        // An existing MaskBorder is reused, so repeated calls rebuild one frame per container
        // instead of stacking new ones.
        if (Parent.parent.Find("MaskBorder") == null)
        {
            MaskBorderObj = new GameObject("MaskBorder");
            MaskBorderObj.transform.parent = Parent.parent;
        }
        else
        {
            MaskBorderObj = Parent.parent.Find("MaskBorder").gameObject;
        }

        ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder 111 ", false);

        // Components are added only when absent, so later calls rebuild the same object in place.
        MeshFilter _MeshFilter = MaskBorderObj.GetComponent<MeshFilter>();
        if (_MeshFilter == null)
        {
            _MeshFilter = MaskBorderObj.AddComponent<MeshFilter>();
        }
        if (MaskBorderObj.GetComponent<MeshRenderer>() == null)
        {
            MaskBorderObj.AddComponent<MeshRenderer>();
        }

        ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder 222 ", false);

        // isClear stays true unless a frame mesh is actually built. At the end, a true value
        // collapses MaskBorder to zero scale.
        bool isClear = true;
        // The wall record is looked up by the name of the furniture's parent. If no record is
        // found, nothing is built and the border is collapsed.
        RoomWallDto _RoomWallDto = ShareMethods.GetWallDataByGUID(SetFurnture.transform.parent.name);
        if (_RoomWallDto != null)
        {

            ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder 333 ", false);

            // FurnitureInfo3D is read from XNTGObj, not from SetFurnture. If it is missing, or its
            // myType is not above 0, both size strings stay null and no frame is built.
            FurnitureInfo3D _FurnitureInfo3D = XNTGObj.transform.GetComponent<FurnitureInfo3D>();
            string spt = null;
            string orspt = null;
            bool isYangTai = false;

            // Door data is tried first, then window, then opening, and the first non-null record
            // supplies both size strings. Only a window whose myProSort is
            // ProduceSortList.defultYangTai sets isYangTai, which later moves the frame and the
            // face pieces further.
            if (_FurnitureInfo3D != null && _FurnitureInfo3D.myType > 0)
            {
                if (_FurnitureInfo3D.GetMyDoorDto(false) != null)
                {
                    orspt = _FurnitureInfo3D.GetMyDoorDto(false).originalSize;
                    spt = _FurnitureInfo3D.GetMyDoorDto(false).realSize;
                }
                else
                {
                    if (_FurnitureInfo3D.GetMyWinDto(false) != null)
                    {
                        orspt = _FurnitureInfo3D.GetMyWinDto(false).originalSize;
                        spt = _FurnitureInfo3D.GetMyWinDto(false).realSize;

                        if (_FurnitureInfo3D.myProSort == ProduceSortList.defultYangTai)
                        {
                            isYangTai = true;
                        }
                    }
                    else
                    {
                        if (_FurnitureInfo3D.GetMyHoleDto(false) != null)
                        {
                            orspt = _FurnitureInfo3D.GetMyHoleDto(false).originalSize;
                            spt = _FurnitureInfo3D.GetMyHoleDto(false).realSize;
                        }
                    }
                }
                
            }

            ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder 444 ", false);

            // Size strings must be three parts separated by underscores. Only parts 0 and 2 are
            // read. For example, an orspt of "800_120_2000" gives ow = 800 and od = 2000, and the
            // middle part is ignored.
            if (orspt != null && orspt.Split('_').Length == 3)
            {
                float ow = 0;
                // rd is the frame depth along local z: twice the wall thickness divided by
                // ShareMethods.exceptNum. Whenever the block below is entered, od's starting value
                // here has already been replaced by the parsed one.
                float od = (float)(_RoomWallDto.thickness * 2) / ShareMethods.exceptNum; //厚度

                float rw = 0;
                float rh = 0;
                float rd = (float)(_RoomWallDto.thickness * 2) / ShareMethods.exceptNum;

                // All four parses must succeed and the real-size string must also have three
                // parts; otherwise no mesh is built and isClear stays true. The GetMeshPar step
                // after this block still runs in either case.
                if (orspt.Split('_').Length == 3 && float.TryParse(orspt.Split('_')[0], out ow)
                && float.TryParse(orspt.Split('_')[2], out od)
                && spt.Split('_').Length == 3 && float.TryParse(spt.Split('_')[0], out rw)
                && float.TryParse(spt.Split('_')[2], out rh)
                )
                {
                    ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder 555 ", false);

                    // The frame uses the default wall material, reset to white with no texture.
                    // Render queue 1000 is Unity's Background queue, which is drawn ahead of the
                    // default Geometry queue of 2000.
                    MaskBorderObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                    MaskBorderObj.GetComponent<Renderer>().material.mainTexture = null;
                    MaskBorderObj.GetComponent<Renderer>().material.color = Color.white;
                    MaskBorderObj.GetComponent<Renderer>().material.renderQueue = 1000;

                    // The frame takes the wall's texture: WallMesh_A's if it has one, otherwise
                    // WallMesh_B's. If neither has a texture, the main texture stays null.
                    GameObject WallMesh_A = ShareMethods.GetSubGameObjectBySubName(SetFurnture.transform.parent.gameObject, "WallMesh_A");
                    GameObject WallMesh_B = ShareMethods.GetSubGameObjectBySubName(SetFurnture.transform.parent.gameObject, "WallMesh_B");
                    if (WallMesh_A != null && WallMesh_A.GetComponent<Renderer>().material.mainTexture != null)
                    {
                        MaskBorderObj.GetComponent<Renderer>().material.mainTexture = WallMesh_A.GetComponent<Renderer>().material.mainTexture;
                    }
                    else
                    {
                        if (WallMesh_B!= null && WallMesh_B.GetComponent<Renderer>().material.mainTexture != null)
                        {
                            MaskBorderObj.GetComponent<Renderer>().material.mainTexture = WallMesh_B.GetComponent<Renderer>().material.mainTexture;
                        }
                    }

                    isClear = false;
                    // The pose is reset so MaskBorder sits at the container's origin. In the
                    // isYangTai case it is moved 0.06 toward negative z.
                    MaskBorderObj.transform.localPosition = new Vector3(0, 0, 0);
                    if (isYangTai)
                    {
                        MaskBorderObj.transform.localPosition = new Vector3(0, 0, -0.06f);
                    }
                    MaskBorderObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    // The mesh is built at the original size, and this scale stretches it to the
                    // real size, plus 0.01 on x and y. For example, ow 800 and rw 900 give an x
                    // scale of 900 / 800 + 0.01 = 1.135. z stays 1, so the depth stays rd.
                    MaskBorderObj.transform.localScale = new Vector3((float)rw / ow + 0.01f, (float)rh / od + 0.01f, 1);


                    // From here on, ow and od are mesh units: divided by exceptNum, then by 10.
                    // The scale above was taken from the raw values, which is fine because only
                    // their ratio matters there.
                    ow = ow / ShareMethods.exceptNum / 10;
                    od = od / ShareMethods.exceptNum / 10;

                    // Sixteen vertices, four per quad, in this order: bottom (y = 0), top (y =
                    // od), side at x = +ow/2, side at x = -ow/2. Each quad spans z from +rd/2 to
                    // -rd/2, so the origin is the bottom centre of the opening. Every quad gets
                    // the same four UVs, so the texture is stretched once over each face. The
                    // triangle indices below depend on this order.
                    List<Vector3> vlist = new List<Vector3>();
                    List<Vector2> uvList = new List<Vector2>();
                    //底部
                    vlist.Add(new Vector3(ow / 2, 0, rd / 2));
                    vlist.Add(new Vector3(-ow / 2, 0, rd / 2));
                    vlist.Add(new Vector3(-ow / 2, 0, -rd / 2));
                    vlist.Add(new Vector3(ow / 2, 0, -rd / 2));
                    uvList.Add(new Vector2(0, 0));
                    uvList.Add(new Vector2(0, 1));
                    uvList.Add(new Vector2(1, 1));
                    uvList.Add(new Vector2(1, 0));

                    //顶部
                    vlist.Add(new Vector3(ow / 2, od, rd / 2));
                    vlist.Add(new Vector3(-ow / 2, od, rd / 2));
                    vlist.Add(new Vector3(-ow / 2, od, -rd / 2));
                    vlist.Add(new Vector3(ow / 2, od, -rd / 2));
                    uvList.Add(new Vector2(0, 0));
                    uvList.Add(new Vector2(0, 1));
                    uvList.Add(new Vector2(1, 1));
                    uvList.Add(new Vector2(1, 0));

                    //正面
                    vlist.Add(new Vector3(ow / 2, 0, rd / 2));
                    vlist.Add(new Vector3(ow / 2, od, rd / 2));
                    vlist.Add(new Vector3(ow / 2, od, -rd / 2));
                    vlist.Add(new Vector3(ow / 2, 0, -rd / 2));
                    uvList.Add(new Vector2(0, 0));
                    uvList.Add(new Vector2(0, 1));
                    uvList.Add(new Vector2(1, 1));
                    uvList.Add(new Vector2(1, 0));

                    //背面
                    vlist.Add(new Vector3(-ow / 2, 0, rd / 2));
                    vlist.Add(new Vector3(-ow / 2, od, rd / 2));
                    vlist.Add(new Vector3(-ow / 2, od, -rd / 2));
                    vlist.Add(new Vector3(-ow / 2, 0, -rd / 2));
                    uvList.Add(new Vector2(0, 0));
                    uvList.Add(new Vector2(0, 1));
                    uvList.Add(new Vector2(1, 1));
                    uvList.Add(new Vector2(1, 0));

                    // The bottom quad (indices 0 to 3) is emitted only for myType 2 with either no
                    // dtoParms or a CategoryID other than 7320. Otherwise the frame has only its
                    // top and two sides and is open at the floor.
                    List<int> triList = new List<int>();
                    if (_FurnitureInfo3D.myType == 2)
                    {
                        //隐藏地面                       
                        if (_FurnitureInfo3D.dtoParms == null || _FurnitureInfo3D.dtoParms.CategoryID != 7320)
                        {
                            triList.Add(0);
                            triList.Add(2);
                            triList.Add(1);
                            triList.Add(0);
                            triList.Add(3);
                            triList.Add(2);
                        }                                               
                    }
                    // Each quad is two triangles starting from its first vertex. The winding here
                    // is the reverse of the one used for MaskBorderSubObj, so the two meshes carry
                    // opposite-facing copies of every quad.
                    triList.Add(4);
                    triList.Add(5);
                    triList.Add(6);
                    triList.Add(4);
                    triList.Add(6);
                    triList.Add(7);
                    triList.Add(8);
                    triList.Add(9);
                    triList.Add(10);
                    triList.Add(8);
                    triList.Add(10);
                    triList.Add(11);
                    triList.Add(12);
                    triList.Add(14);
                    triList.Add(13);
                    triList.Add(12);
                    triList.Add(15);
                    triList.Add(14);

                    int[] tris = triList.ToArray();
                    // No vertices are shared between quads, so RecalculateNormals gives each face
                    // flat normals that follow this winding. The normals therefore point the
                    // opposite way in the sub mesh.
                    Mesh m = new Mesh();
                    m.SetVertices(vlist);
                    m.triangles = tris;
                    m.uv = uvList.ToArray();
                    m.RecalculateNormals();
                    m.RecalculateBounds();
                    _MeshFilter.mesh = m;

                    ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder 666 ", false);

                    #region 生成正反面        
                    // MaskBorderSubObj is found or created by name as a child of MaskBorder. It
                    // therefore inherits MaskBorder's position, rotation and stretching scale, and
                    // its own local pose below is the identity.
                    GameObject MaskBorderSubObj;
                    if (MaskBorderObj.transform.Find("MaskBorderSubObj") == null)
                    {
                        MaskBorderSubObj = new GameObject("MaskBorderSubObj");
                        MaskBorderSubObj.transform.parent = MaskBorderObj.transform;
                    }
                    else
                    {
                        MaskBorderSubObj = MaskBorderObj.transform.Find("MaskBorderSubObj").gameObject;
                    }

                    MeshFilter _MeshFilterSenCon = MaskBorderSubObj.GetComponent<MeshFilter>();
                    if (_MeshFilterSenCon == null)
                    {
                        _MeshFilterSenCon = MaskBorderSubObj.AddComponent<MeshFilter>();
                    }
                    if (MaskBorderSubObj.GetComponent<MeshRenderer>() == null)
                    {
                        MaskBorderSubObj.AddComponent<MeshRenderer>();
                    }

                    // This repeats the material setup used on MaskBorder, but no wall texture is
                    // copied afterwards, so this mesh's main texture stays null.
                    MaskBorderSubObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                    MaskBorderSubObj.GetComponent<Renderer>().material.mainTexture = null;
                    MaskBorderSubObj.GetComponent<Renderer>().material.color = Color.white;
                    MaskBorderSubObj.GetComponent<Renderer>().material.renderQueue = 1000;

                    MaskBorderSubObj.transform.localPosition = Vector3.zero;
                    MaskBorderSubObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    MaskBorderSubObj.transform.localScale = new Vector3(1, 1, 1);

                    ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder 777 ", false);


                    // Same vertices and UVs, with every quad wound the other way. The bottom quad
                    // is included under the same myType and CategoryID test as above.
                    List<int> triListSenCon = new List<int>();
                    if (_FurnitureInfo3D.myType == 2)
                    {
                        //隐藏地面
                        if (_FurnitureInfo3D.dtoParms == null || _FurnitureInfo3D.dtoParms.CategoryID != 7320)
                        {                           
                            triListSenCon.Add(0);
                            triListSenCon.Add(1);
                            triListSenCon.Add(2);
                            triListSenCon.Add(0);
                            triListSenCon.Add(2);
                            triListSenCon.Add(3);
                        }                        
                    }
                    triListSenCon.Add(4);
                    triListSenCon.Add(6);
                    triListSenCon.Add(5);
                    triListSenCon.Add(4);
                    triListSenCon.Add(7);
                    triListSenCon.Add(6);
                    triListSenCon.Add(8);
                    triListSenCon.Add(10);
                    triListSenCon.Add(9);
                    triListSenCon.Add(8);
                    triListSenCon.Add(11);
                    triListSenCon.Add(10);
                    triListSenCon.Add(12);
                    triListSenCon.Add(13);
                    triListSenCon.Add(14);
                    triListSenCon.Add(12);
                    triListSenCon.Add(14);
                    triListSenCon.Add(15);
                    int[] trisSenCon = triListSenCon.ToArray();
                    // This second mesh is independent of the first one, and both are rebuilt from
                    // vlist on every successful call.
                    Mesh mSenCon = new Mesh();
                    mSenCon.SetVertices(vlist);
                    mSenCon.triangles = trisSenCon;
                    mSenCon.uv = uvList.ToArray();
                    mSenCon.RecalculateNormals();
                    mSenCon.RecalculateBounds();
                    _MeshFilterSenCon.mesh = mSenCon;

                    #endregion
                }

                // This part runs whether or not the frame was built, as long as orspt had three
                // parts. rd is never parsed, so here it is always the thickness-derived depth.
                ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder 888 ", false);

                // GetMeshPar, under the same container, holds the pieces to be offset toward each
                // wall face. Without it, the face step is skipped.
                Transform MaskBorderObjSubTra = Parent.parent.Find("GetMeshPar");
                if (MaskBorderObjSubTra != null)
                {
                    // cp is how far in from each wall face the pieces sit: they end up at z =
                    // -(rd/2 - cp) and +(rd/2 - cp). For example, rd 0.24 with cp 0.06 puts them
                    // at -0.06 and +0.06. The isYangTai cp of 0.12 puts both at 0.
                    float cp = 0.06f;
                    if (isYangTai)
                    {
                        cp = 0.12f;
                    }
                    
                    // First-time setup. GetMeshPar is cloned twice, as _face1Parent and
                    // _face2Parent, and its own children are deleted. The clones' children are
                    // then given a _face1 or _face2 suffix and moved into GetMeshPar. SetParent
                    // keeps world position by default, so each moved piece keeps its clone's z
                    // offset. The now-empty clone parents stay behind for later calls.
                    if (FisrtSetShader)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder 999 ", false);

                        // Earlier clone parents are destroyed immediately so the names created
                        // below are not duplicated and later Find calls return the new ones.
                        Transform _face1 = Parent.parent.Find("_face1Parent");
                        if (_face1 != null)
                        {
                            DestroyImmediate(_face1.gameObject);
                        }


                        Transform _face2 = Parent.parent.Find("_face2Parent");
                        if (_face2 != null)
                        {
                            DestroyImmediate(_face2.gameObject);
                        }
                        GameObject _face1Obj = Instantiate<GameObject>(MaskBorderObjSubTra.gameObject, Parent.parent);
                        _face1Obj.name = "_face1Parent";
                        _face1Obj.transform.localPosition = new Vector3(0, 0, -(rd/2-cp));

                        GameObject _face2Obj = Instantiate<GameObject>(MaskBorderObjSubTra.gameObject, Parent.parent);
                        _face2Obj.name = "_face2Parent";
                        _face2Obj.transform.localPosition = new Vector3(0, 0, rd/2-cp);


                        // The loops run backwards because destroying or reparenting a child
                        // removes it from the list being walked. A forward index would skip
                        // entries.
                        for (int i = MaskBorderObjSubTra.childCount - 1; i >= 0; i--)
                        {
                            DestroyImmediate(MaskBorderObjSubTra.GetChild(i).gameObject);
                        }

                        // A child named X becomes X_face1 here (X_face2 in the next loop). The
                        // later branch uses that suffix to sort pieces back to their side.
                        for (int i = _face1Obj.transform.childCount - 1; i >= 0; i--)
                        {
                            _face1Obj.transform.GetChild(i).name = _face1Obj.transform.GetChild(i).name + "_face1";
                            _face1Obj.transform.GetChild(i).SetParent(MaskBorderObjSubTra);
                        }

                        for (int i = _face2Obj.transform.childCount - 1; i >= 0; i--)
                        {
                            _face2Obj.transform.GetChild(i).name = _face2Obj.transform.GetChild(i).name + "_face2";
                            _face2Obj.transform.GetChild(i).SetParent(MaskBorderObjSubTra);
                        }
                    }
                    else
                    {
                        // Later calls, for example after the wall thickness changes. Pieces are
                        // moved by name suffix into the matching clone parent, and the parents are
                        // repositioned for the current rd and cp. The pieces are then moved back
                        // under GetMeshPar, keeping their new world positions. Nothing happens
                        // unless both parents exist.
                        ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder 000 ", false);

                        Transform _face1 = Parent.parent.Find("_face1Parent");
                        Transform _face2 = Parent.parent.Find("_face2Parent");

                        if (_face1 != null && _face2 != null)
                        {
                            // GetComponentsInChildren returns an array built before the loop, so
                            // reparenting inside it does not disturb iteration. The array includes
                            // deeper descendants too. "_face1" is tested before "_face2", and
                            // names containing neither suffix stay where they are.
                            foreach (var itema in MaskBorderObjSubTra.GetComponentsInChildren<Transform>())
                            {
                                if (itema.name.Contains("_face1"))
                                {
                                    itema.SetParent(_face1);
                                }
                                else
                                {
                                    if (itema.name.Contains("_face2"))
                                    {
                                        itema.SetParent(_face2);
                                    }
                                }
                            }

                            // Moving the parents carries the pieces with them, which applies the
                            // offset for the current thickness.
                            _face1.localPosition = new Vector3(0, 0, -(rd / 2 - cp));                            
                            _face2.localPosition = new Vector3(0, 0, rd / 2 - cp);

                            for (int i = _face1.childCount - 1; i >= 0; i--)
                            {
                                // Moving the pieces back keeps their world positions, so
                                // GetMeshPar ends up holding them at the new offsets.
                                _face1.GetChild(i).SetParent(MaskBorderObjSubTra);
                            }

                            for (int i = _face2.childCount - 1; i >= 0; i--)
                            {
                                _face2.GetChild(i).SetParent(MaskBorderObjSubTra);
                            }
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder aaa ", false);
        // Every path that reaches here without building a frame ends with MaskBorder at zero
        // scale: no wall record, no usable size strings, or a failed parse. This hides it without
        // deleting it, and a later successful call sets its scale again.
        if (isClear)
        {
            ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder clear ", false);
            MaskBorderObj.transform.localPosition = Vector3.zero;
            MaskBorderObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            MaskBorderObj.transform.localScale = Vector3.zero;
        }

        ShareMethods.shareMethods.AddLogStrMessage("createWallHoleBorder end ", false);

    }

    /// <summary>
    /// Makes the wall on the other side of a double-faced attachment use the same stencil as the
    /// host wall, which is SetFurnture's parent. _Stencil and renderQueue are read from the host's
    /// WallMesh_A and written to the opposite wall's WallMesh_A and its line objects. Nothing
    /// changes unless both of these materials have a _Stencil property.
    /// </summary>
    public void setDoubleFaceAttachmentMakeWallHoleMeshShader(GameObject SetFurnture, GaiaDrawingEnginee.Attachment.DoubleFaceAttachment attachment)
    {
        if (SetFurnture == null || attachment == null)
        {
            return;
        }
        // Only objects with a GetMeshPar descendant at any depth are processed.
        if (ShareMethods.GetSubGameObjectOnAllChildrenBySubName(SetFurnture, "GetMeshPar") != null)
        {
            GameObject WallMesh_A = null;
            GameObject WallMesh_B = null;
            RoomWallDto _RoomWallDto = null;
            int _Stencil = 1;
            int renderQueue = 1;
            if (SetFurnture.transform.parent != null && SetFurnture.transform.parent.Find("WallMesh_A") != null)
            {
                WallMesh_A = SetFurnture.transform.parent.Find("WallMesh_A").gameObject;
            }

            // If the parent name contains the back GUID, the face wall is the opposite one;
            // otherwise, if it contains the face GUID, the back wall is. The back test comes
            // first, so a name containing both GUIDs picks the face wall. Each test also requires
            // both GUIDs to be non-empty.
            if (SetFurnture.transform.parent != null && !string.IsNullOrEmpty(attachment.AttachedWallBackGUID) && SetFurnture.transform.parent.name.Contains(attachment.AttachedWallBackGUID) && !string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
            {
                GameObject _FaceWallObj = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallFaceGUID);
                if (_FaceWallObj != null)
                {
                    // The opposite wall's own mesh is also named WallMesh_A, and it is held here
                    // as WallMesh_B.
                    WallMesh_B = _FaceWallObj.transform.Find("WallMesh_A").gameObject;
                    _RoomWallDto = ShareMethods.GetWallDataByGUID(attachment.AttachedWallFaceGUID);
                }
            }
            else
            {
                if (SetFurnture.transform.parent != null && !string.IsNullOrEmpty(attachment.AttachedWallFaceGUID) && SetFurnture.transform.parent.name.Contains(attachment.AttachedWallFaceGUID) && !string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                {
                    GameObject _BackWallObj = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallBackGUID);
                    if (_BackWallObj != null)
                    {
                        WallMesh_B = _BackWallObj.transform.Find("WallMesh_A").gameObject;
                        _RoomWallDto = ShareMethods.GetWallDataByGUID(attachment.AttachedWallBackGUID);
                    }
                }
            }


            // The values read here, not the starting 1 and 1, are the ones written to every object
            // below.
            if (WallMesh_A != null && WallMesh_A.GetComponent<Renderer>() != null && WallMesh_A.GetComponent<Renderer>().material != null && WallMesh_A.GetComponent<Renderer>().material.HasProperty("_Stencil"))
            {
                _Stencil = WallMesh_A.GetComponent<Renderer>().material.GetInt("_Stencil");
                renderQueue = WallMesh_A.GetComponent<Renderer>().material.renderQueue;

                if (WallMesh_B != null && WallMesh_B.GetComponent<Renderer>() != null && WallMesh_B.GetComponent<Renderer>().material != null && WallMesh_B.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                {
                    WallMesh_B.GetComponent<Renderer>().material.SetInt("_Stencil", _Stencil);
                    WallMesh_B.GetComponent<Renderer>().material.renderQueue = renderQueue;
                    if (_RoomWallDto != null)
                    {
                        GameObject ceilJiaoObj = null;
                        GameObject ceilDingObj = null;
                        GameObject floorJiaoObj = null;
                        GameObject floorDingObj = null;
                        GameObject wallJiaoDuanAObj = null;
                        GameObject wallDingDuanAObj = null;
                        // Six line objects of the opposite wall are fetched with the "a" argument.
                        // Each gets the same stencil and queue only if its material has _Stencil.
                        ShareMethods.GetWallTiJiaoXianAndDingXian(_RoomWallDto.gUID, "a", out ceilJiaoObj, out ceilDingObj, out floorJiaoObj, out floorDingObj, out wallJiaoDuanAObj, out wallDingDuanAObj);

                        if (ceilJiaoObj != null && ceilJiaoObj.GetComponent<Renderer>() != null && ceilJiaoObj.GetComponent<Renderer>().material != null && ceilJiaoObj.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                        {
                            ceilJiaoObj.GetComponent<Renderer>().material.SetInt("_Stencil", _Stencil);
                            ceilJiaoObj.GetComponent<Renderer>().material.renderQueue = renderQueue;
                        }
                        if (ceilDingObj != null && ceilDingObj.GetComponent<Renderer>() != null && ceilDingObj.GetComponent<Renderer>().material != null && ceilDingObj.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                        {
                            ceilDingObj.GetComponent<Renderer>().material.SetInt("_Stencil", _Stencil);
                            ceilDingObj.GetComponent<Renderer>().material.renderQueue = renderQueue;
                        }
                        if (floorJiaoObj != null && floorJiaoObj.GetComponent<Renderer>() != null && floorJiaoObj.GetComponent<Renderer>().material != null && floorJiaoObj.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                        {
                            floorJiaoObj.GetComponent<Renderer>().material.SetInt("_Stencil", _Stencil);
                            floorJiaoObj.GetComponent<Renderer>().material.renderQueue = renderQueue;
                        }
                        if (floorDingObj != null && floorDingObj.GetComponent<Renderer>() != null && floorDingObj.GetComponent<Renderer>().material != null && floorDingObj.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                        {
                            floorDingObj.GetComponent<Renderer>().material.SetInt("_Stencil", _Stencil);
                            floorDingObj.GetComponent<Renderer>().material.renderQueue = renderQueue;
                        }
                        if (wallJiaoDuanAObj != null && wallJiaoDuanAObj.GetComponent<Renderer>() != null && wallJiaoDuanAObj.GetComponent<Renderer>().material != null && wallJiaoDuanAObj.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                        {
                            wallJiaoDuanAObj.GetComponent<Renderer>().material.SetInt("_Stencil", _Stencil);
                            wallJiaoDuanAObj.GetComponent<Renderer>().material.renderQueue = renderQueue;
                        }
                        if (wallDingDuanAObj != null && wallDingDuanAObj.GetComponent<Renderer>() != null && wallDingDuanAObj.GetComponent<Renderer>().material != null && wallDingDuanAObj.GetComponent<Renderer>().material.HasProperty("_Stencil"))
                        {
                            wallDingDuanAObj.GetComponent<Renderer>().material.SetInt("_Stencil", _Stencil);
                            wallDingDuanAObj.GetComponent<Renderer>().material.renderQueue = renderQueue;
                        }

                        // Objects under yaoXianParent named by each YaoXianList entry's GUID, and
                        // by its WallTex GUID, also get the values. Unlike the lines above, these
                        // are not checked for a _Stencil property.
                        if (_RoomWallDto != null)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("MakeWallHoleMeshCreateGObj 66 aa 22", false);

                            foreach (var itemb in _RoomWallDto.YaoXianList)
                            {
                                GameObject yaoxianObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, itemb.GUID);
                                if (yaoxianObj != null && yaoxianObj.GetComponent<Renderer>() != null)
                                {
                                    yaoxianObj.GetComponent<Renderer>().material.SetInt("_Stencil", _Stencil);
                                    yaoxianObj.GetComponent<Renderer>().material.renderQueue = renderQueue;
                                }
                                GameObject lineBanObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, itemb.WallTex.GUID);
                                if (lineBanObj != null && lineBanObj.GetComponent<Renderer>() != null)
                                {
                                    lineBanObj.GetComponent<Renderer>().material.SetInt("_Stencil", _Stencil);
                                    lineBanObj.GetComponent<Renderer>().material.renderQueue = renderQueue;
                                }
                            }
                        }
                    }
                }
            }

        }

    }


    /// <summary>
    /// Waits for the end of the frame, then runs setDoubleFaceAttachmentMakeWallHoleMeshShader once
    /// per live, non-default door and opening across all walls that have a matching attachment and
    /// 3D object.
    /// </summary>
    public System.Collections.IEnumerator accurateDrawGo3DEndSetAllDoubleFaceAttachmentMakeWallHoleMeshShader()
    {
        yield return new WaitForEndOfFrame();
        // Holds the GUIDs already handled. Doors and holes share this list, so a GUID listed under
        // more than one wall is processed only at its first listing.
        List<string> isChuangList = new List<string>();
        foreach (var itema in ShareMethods.currentProgramData.WallList)
        {
            // Walls with DeleteStatus 1 are skipped, and the same test is applied to each door and
            // hole.
            if (itema != null && itema.DeleteStatus != 1)
            {
                if (itema.WallDoorList != null && itema.WallDoorList.Count > 0)
                {
                    foreach (var itemb in itema.WallDoorList)
                    {
                        if (itemb != null && itemb.DeleteStatus != 1)
                        {
                            // The GUID is recorded before the isGaiaDefault test, so a default
                            // entry also stops later entries with the same GUID from being
                            // processed.
                            if (!isChuangList.Contains(itemb.gUID))
                            {
                                isChuangList.Add(itemb.gUID);
                                if (!itemb.isGaiaDefault)
                                {
                                    var attachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(itemb.gUID);
                                    if (attachment != null)
                                    {
                                        // The 3D object is found by name, the attachment GUID plus
                                        // "_3D". GameObject.Find returns only active objects, so
                                        // inactive ones are skipped.
                                        var ObjGuess_Aottacchment = GameObject.Find(attachment.GUID + "_3D");
                                        if (ObjGuess_Aottacchment != null)
                                        {
                                            downloadAndCreateAssect.setDoubleFaceAttachmentMakeWallHoleMeshShader(ObjGuess_Aottacchment, attachment);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Holes go through the same steps as doors and use the same GUID list.
                if (itema.WallHoleList != null && itema.WallHoleList.Count > 0)
                {
                    foreach (var itemb in itema.WallHoleList)
                    {
                        if (itemb != null && itemb.DeleteStatus != 1)
                        {
                            if (!isChuangList.Contains(itemb.gUID))
                            {
                                isChuangList.Add(itemb.gUID);
                                if (!itemb.isGaiaDefault)
                                {
                                    var attachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(itemb.gUID);
                                    if (attachment != null)
                                    {
                                        var ObjGuess_Aottacchment = GameObject.Find(attachment.GUID + "_3D");
                                        if (ObjGuess_Aottacchment != null)
                                        {
                                            downloadAndCreateAssect.setDoubleFaceAttachmentMakeWallHoleMeshShader(ObjGuess_Aottacchment, attachment);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
