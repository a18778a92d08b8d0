// The design scene's (scene 1) input and view objects, as the scene holds them in the inspector: the
// FingerGestures recognizers and detectors whose messages the plan's and the 3D house's scripts
// handle, NGUI's UICamera on the 2D camera (the plan's objects are hit through it: UICamera.lastHit,
// UICamera.mainCamera), the cameras' placement where the code never sets it, and the objects the
// scene holds inactive until the code shows them.
using UnityEngine;

namespace ProgramStart
{
    public static class DesignInput
    {
        /// <summary>The 2D camera's distance in front of the plan (z = 0) and its half height in plan units.</summary>
        public const float PlanCameraZ = -50f, PlanCameraSize = 2500f;

        public static void Wire(GameObject houseAnchor, GameObject house3D, GameObject cam2D, GameObject cam3D, GameObject cam3DTarget, GlobalObject global)
        {
            // the plan (HouseAnchor): taps and double taps (DrawRoomScript.OnTap, OnDoubleTap; DrawRoomScript.Start
            // sets their delay between taps), drags (DrawRoomScript.OnDrag), a finger going down
            // (DrawRoomScript.OnFingerDown) and the pinch, the wheel with a mouse, that zooms the plan (its
            // message named in the inspector: DrawRoomScript.MyOnPinchMove)
            houseAnchor.AddComponent<TapRecognizer>();
            houseAnchor.AddComponent<TapRecognizer>().RequiredTaps = 2;
            houseAnchor.AddComponent<DragRecognizer>();
            // the prefab (a template under a hidden holder) of the hint pulsing on a chosen wall's length label
            // (createWallSelectAlertGObjs sizes and tints its sprite)
            var wallHint = new GameObject("wallSelectAlertAnimationPrefab", typeof(UISprite));
            wallHint.transform.SetParent(Hidden(houseAnchor, "WallHintPrefab").transform, false);
            houseAnchor.GetComponent<DrawRoomScript>().wallSelectAlertAnimationPrefab = wallHint;
            houseAnchor.AddComponent<FingerDownDetector>();
            houseAnchor.AddComponent<PinchRecognizer>().EventMessageName = "MyOnPinchMove";
            // the plan's walls, corners, floors and border lines (波打线, in plan units as DragBodaxian reads them in
            // _lines) lie in the anchor beside its products and openings, so that the plan's display scale
            // (DrawRoomScript.setCur2DDisplayScale scales the anchor) and its pan apply to all
            global._lines = Child(houseAnchor, "_lines");
            global._points = Child(houseAnchor, "_points");
            global._flools = Child(houseAnchor, "_flools");
            global._BoDaXianParent_2D = Child(houseAnchor, "_BoDaXianParent_2D");
            // the plan's scale ruler (比例尺) and its right drag point, which InputNumberPanel moves (BilichiDrag) where a typed length ends
            global._bilichiObj = Child(global.gameObject, "_bilichiObj");
            global._rightDragPointObj = Child(global._bilichiObj, "_rightDragPointObj");
            global._rightDragPointObj.AddComponent<BilichiDrag>();
            // the plan's backdrop (DrawRoomScript.BGanchor) behind the drawing: a tap on the empty plan hits it
            // (UICamera.lastHit), as the wall tool's first corner needs
            var backdrop = houseAnchor.GetComponent<DrawRoomScript>().BGanchor;
            if (backdrop == null)
            {
                backdrop = new GameObject("BGanchor");
                backdrop.transform.SetParent(houseAnchor.transform, false);
                houseAnchor.GetComponent<DrawRoomScript>().BGanchor = backdrop;
            }
            // (held by the 2D camera just behind the plan, which lies at the camera's depth; the 2D camera stays in 3D,
            // where the 3D view's taps (OnTap3DSelectGameObject) and mouse messages pass over what it holds)
            var backdropBox = new GameObject("BGCollider");
            backdropBox.transform.SetParent(cam2D.transform, false);
            backdropBox.transform.localPosition = new Vector3(0f, 0f, 10f);     // behind the walls and floors
            backdropBox.AddComponent<BoxCollider>().size = new Vector3(100000f, 100000f, 0f);
            // the plan's quick-copy tool, which DrawRoomScript.OnTap asks first whether it takes the taps
            if (houseAnchor.GetComponent<FastLoadShowRoom>() == null) houseAnchor.AddComponent<FastLoadShowRoom>();

            // the 3D house (CHouse3D): the recognizers ChangeProduct.SetCameraAndControl switches with the
            // orbit camera: tap (OnTap), double tap (OnDoubleTap), drag, long press (OnLongPress), finger down
            house3D.AddComponent<TapRecognizer>();
            house3D.AddComponent<TapRecognizer>().RequiredTaps = 2;
            house3D.AddComponent<DragRecognizer>();
            house3D.AddComponent<LongPressRecognizer>();
            house3D.AddComponent<FingerDownDetector>();

            // the 3D camera: its drag recognizer beside the pinch (SetCameraAndControl switches both); the
            // orbit looks at the scene's target object (DragCameraIn2D and the code move that object)
            cam3D.AddComponent<DragRecognizer>();
            cam3D.GetComponent<TBOrbit>().target = cam3DTarget.transform;
            house3D.GetComponent<CHouse3D>()._3DCamera = cam3D.GetComponent<Camera>();     // the house's 3D camera is this one (the code reads its TBOrbit)
            // the light range (named and tagged "LightRange"), a flat box just under the floor, beside the lights in their space:
            // a light dropped where the floor shows lands where its ray meets it (CreateLightByLightDto), a light's move is
            // kept over it (ChangeProduct's light nudge), and RenderLight moves it to the light setting room's middle. 1000
            // units a side (100 m of plan at exceptNum's 100 mm a unit): wider than any room it is moved to, as it is never sized
            var lightRange = Child(global.gameObject, "LightRange");
            lightRange.tag = "LightRange";
            lightRange.transform.localPosition = new Vector3(0f, -0.01f, 0f);
            lightRange.AddComponent<BoxCollider>().size = new Vector3(1000f, 0f, 1000f);    // no thickness: the plan camera's rays along +z run beside it, not through it
            global._lightRange = lightRange;

            // the 2D camera: NGUI's event camera, orthographic (the code turns screen points into plan points
            // with ScreenToWorldPoint), looking at the plan's origin along +z, showing a few metres of plan
            var camera2D = cam2D.GetComponent<Camera>();
            camera2D.orthographic = true;
            camera2D.orthographicSize = PlanCameraSize;
            camera2D.nearClipPlane = PlanCameraZ;       // the plan lies at the camera's depth (its z in the camera is 0), as in NGUI's cameras
            cam2D.transform.position = new Vector3(0f, 0f, PlanCameraZ);
            camera2D.rect = new Rect(0f, 0f, 1f, 1f - 80f / Screen.height);     // the plan shows below the 80 px top bar
            cam2D.AddComponent<UICamera>();

            // objects hidden until the code shows them: the panorama view and its camera, the cut-image camera (no
            // code shows it), the magnifier with its camera, shown while a point is dragged, the group's delete button
            // (a camera left shown would give `where` points through it)
            house3D.GetComponent<CHouse3D>().quanJingObj = Hidden(house3D, "quanJingObj");
            global._quanJingXiangJi = Hidden(global.gameObject, "_quanJingXiangJi");
            global._GroupDeleteBtn = Hidden(global.gameObject, "_GroupDeleteBtn");
            global._CutImageCamera = Hidden(global.gameObject, "_CutImageCamera").AddComponent<Camera>();
            // the prefab (a template under a hidden holder) of a floor pattern piece (拼花) in 3D: createPinHuaGobjIn3D clones it,
            // RefreshPinHuaMesh lays the piece's flat mesh in its MeshFilter and its texture goes on its renderer
            global._tijiaoxian = Child(Hidden(global.gameObject, "PinHuaPrefab"), "_tijiaoxian");
            global._tijiaoxian.AddComponent<MeshFilter>();
            global._tijiaoxian.AddComponent<MeshRenderer>();
            houseAnchor.GetComponent<DrawRoomScript>().magnifierObj = Hidden(houseAnchor, "magnifierObj");
            houseAnchor.GetComponent<DrawRoomScript>().magnifyCamera = Child(houseAnchor.GetComponent<DrawRoomScript>().magnifierObj, "magnifyCamera").AddComponent<Camera>();
            // and the single-model view with its UI, which the mobile host opens (DrawRoomScript.openSingleProductModel
            // shows the holder; the product ID comes in "MobileDisplaySingleModelID"): the desktop never shows it
            var drawRoom = houseAnchor.GetComponent<DrawRoomScript>();
            drawRoom.singleProductModelGObj = Hidden(houseAnchor, "singleProductModelGObj");
            drawRoom.myMobelSingleModelUIScript = Child(drawRoom.singleProductModelGObj, "myMobelSingleModelUIScript").AddComponent<MobelSingleModelUI>();
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static GameObject Hidden(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(false);
            return go;
        }
    }
}
