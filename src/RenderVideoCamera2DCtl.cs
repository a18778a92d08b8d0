/*
 * Lets the user zoom a 2D preview image with the mouse wheel while the pointer is over it, and
 * select a track line or a locus node by clicking it. Pointer enter and exit set isEnter, which
 * Update reads every frame to call BiggerImage or SmallerImage. Those resize imageTrans and
 * ContentTrans together, move every node's camera and focus markers by the same 10% step, and
 * redraw the drag arrows if they are shown. OnPointerDown clears the previous selection, hit-tests
 * the triangles of each "VideoLine" mesh, then falls back to each node's bounding polygon, and
 * passes the hit to the right panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GaiaDrawingEnginee;

public class RenderVideoCamera2DCtl : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler,IPointerDownHandler
{
    public RectTransform imageTrans;
    public RectTransform ContentTrans;
    public RenderVideoPanel renderVideoImage;

    [HideInInspector]
    public Vector2 StandScale = new Vector2(242, 136);

    [HideInInspector]
    public Vector2 littleScale = new Vector2(240, 136);
    /// <summary>
    /// Base size used when ResetImage is called with IsCenter true.
    /// </summary>
    private Vector2 CenterScale = new Vector2(1400, 787.5f);

    [HideInInspector]
    public Vector2 imageScale;
    [HideInInspector]
    public bool isEnter;

    /// <summary>
    /// 拖拽改变相机参数的箭头
    /// </summary>
    public GameObject arrowParentGObj,upArrowGObj,rightArrowGObj, rotateArrowGObj, rotationCircleGObj;

    public void Update()
    {
        if (isEnter)
        {
            // A negative wheel value zooms out, a positive one zooms in, and zero leaves the size
            // unchanged.
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                SmallerImage();
            }
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                BiggerImage();
            }
        }
    }

    /// <summary>
    /// 开启或关闭运镜图形箭头
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="boxColliderV2s"></param>
    /// <param name="isCamera"></param>
    public void openOrCloseArrow2DByVideoLine(bool isOpen, List<Vector2> boxColliderV2s = null, bool isCamera = false)
    {
        arrowParentGObj.SetActive(isOpen);
        if (isOpen)
        {
            // When opening, boxColliderV2s needs at least three points, with indices 0 and 2
            // treated as opposite corners. For example, corners (0,0) and (100,40) give centre
            // (50,20) and size (100,40), which puts the up arrow at (0,20) and the right arrow at
            // (50,0).
            var one = boxColliderV2s[0];
            var three = boxColliderV2s[2];
            var centerV2 = new Vector2(one.x + (three.x - one.x) / 2, one.y + (three.y - one.y) / 2);
            var boxSize = new Vector2(Mathf.Abs(three.x - one.x), Mathf.Abs(three.y - one.y));
            arrowParentGObj.transform.localPosition = centerV2;
            upArrowGObj.transform.localPosition = new Vector3(0, boxSize.y / 2, 0);
            rightArrowGObj.transform.localPosition = new Vector3(boxSize.x / 2, 0, 0);

            // The rotate arrow is hidden for a camera and shown for a track.
            if (isCamera)
            {
                rotateArrowGObj.SetActive(false);
            }
            else
            {
                rotateArrowGObj.SetActive(true);
            }

        }
        else
        {
            // Closing also hides the rotation circle, while opening leaves it as it was.
            rotationCircleGObj.SetActive(false);
        }
    }

    /// <summary>
    /// 当鼠标点击本工程
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Each click starts by closing the right panel and removing every green border, so only
        // the hit found below stays selected.
        renderVideoImage.renderVideoRightPanel.CloseRightPanel();

        foreach (var a in renderVideoImage.RenderLocusNodes)
        {
            a.openOrCloseGreenBorder(false);
        }


        // Records whether a line triangle was hit, which decides whether the node-box fallback
        // below runs.
        bool isCut = false;
        //恢复所有的颜色
        foreach (var item in renderVideoImage.RenderLocusNodes)
        {
            var content = item.content;
            if (content != null)
            {
                for (int i = 0; i < content.childCount; i++)
                {
                    if (content.GetChild(i).name.StartsWith("VideoLine"))
                    {
                        RenderPathLineGraphic line = content.GetChild(i).transform.GetComponent<RenderPathLineGraphic>();
                        // Resets every VideoLine child of every node to the default green before
                        // hit-testing.
                        line.lineColor = new Color(89f / 255, 163f / 255, 72f / 255);
                    }
                }
            }
        }

        foreach (var item in renderVideoImage.RenderLocusNodes)
        {
            var content = item.content;
            if (content != null)
            {
                //恢复所有的颜色
                for (int i = 0; i < content.childCount; i++)
                {
                    if (content.GetChild(i).name.StartsWith("VideoLine"))
                    {
                        RenderPathLineGraphic line = content.GetChild(i).transform.GetComponent<RenderPathLineGraphic>();
                        line.lineColor = new Color(89f / 255, 163f / 255, 72f / 255);
                    }
                }
                //当前鼠标在content的位置
                Vector2 pos = new Vector2();
                // Converts the click's screen position into the content's local space; a null
                // camera is what Unity expects for a Screen Space Overlay canvas.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(content.GetComponent<RectTransform>(), eventData.position, null, out pos);

                RenderLocusNode.Cut_LocusData renderLocusData = null;
                //遍历该内容下的所有轨迹
                for (int i = 0; i < content.childCount; i++)
                {
                    if (content.GetChild(i).name.StartsWith("VideoLine"))
                    {
                        RenderPathLineGraphic line = content.GetChild(i).transform.GetComponent<RenderPathLineGraphic>();
                        //遍历此轨迹的所有顶点
                        List<Vector2> lineV2List = new List<Vector2>();


                        // The triangles array holds vertex indices in groups of three, so a length
                        // of 12 gives four triangles, each tested as a polygon containing pos.
                        for (int n = 0; n < line.triangles.Length / 3; n++)
                        {
                            var startIndex = line.triangles[n * 3];
                            var centerIndex = line.triangles[n * 3 + 1];
                            var endIndex = line.triangles[n * 3 + 2];

                            // 取出对应的三角形顶点坐标
                            Vector3 startPos = line.meshV3[startIndex];
                            Vector3 centerPos = line.meshV3[centerIndex];
                            Vector3 endPos = line.meshV3[endIndex];

                            lineV2List.Clear();
                            lineV2List.Add(new Vector2(startPos.x, startPos.y));
                            lineV2List.Add(new Vector2(centerPos.x, centerPos.y));
                            lineV2List.Add(new Vector2(endPos.x, endPos.y));
                            if (pos.IsInPolygon(lineV2List))
                            {
                                //选中了此工程
                                //将此轨迹的颜色设置为绿色
                                line.lineColor = new Color(48f / 255, 255f / 255, 0f / 255);

                                // Copies the line's camera, centre, node and index into a
                                // Cut_LocusData for the right panel.
                                renderLocusData = new RenderLocusNode.Cut_LocusData();
                                renderLocusData.camera = line.camera;
                                renderLocusData.lineCenterV3 = line.centerV3;
                                renderLocusData.locusNode = line.locusNode;
                                renderLocusData.indexNum = line.indexNum;
                                renderVideoImage.renderVideoRightPanel.SetRightPanel(renderLocusData);

                                isCut = true;
                                break;
                            }
                        }
                        // This break and the ones on either side leave the triangle, child and
                        // node loops in turn, so only the first line hit is selected.
                        if (renderLocusData != null)
                        {
                            break;
                        }
                    }
                }
                if (isCut)
                {
                    break;
                }
            }
        }




        // If no line was hit, the first node whose boxColliderV2s polygon contains the click gets
        // a green border and the panel, and the return skips the remaining nodes.
        if (!isCut)
        {
            //遍历所有内容
            foreach (var item in renderVideoImage.RenderLocusNodes)
            {
                Vector2 pos = new Vector2();
                RectTransformUtility.ScreenPointToLocalPointInRectangle(item.content.GetComponent<RectTransform>(), eventData.position, null, out pos);

                if (pos.IsInPolygon(item.boxColliderV2s))
                {
                    item.openOrCloseGreenBorder(true);
                    renderVideoImage.renderVideoRightPanel.SetRightPanel(item);
                    return;
                }
            }
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isEnter = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isEnter = false;
    }

    public void BiggerImage()
    {
        // Grows only while the width is under 4 × StandScale.x, so one step can overshoot. With
        // StandScale.x 242 the limit is 968, and a width of 900 becomes 990.
        if (imageTrans.sizeDelta.x < StandScale.x * 4)
        {

            // Adds 10% of the current size, so the growth compounds from step to step.
            imageScale += imageScale * 0.1f;
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;



            foreach (var node in renderVideoImage.RenderLocusNodes)
            {
                // ScaleNum rises by a fixed 0.1 per step while the sizes grow by 10% of their
                // current value.
                node.ScaleNum += 0.1f;
                foreach (var cam in node.Cameras)
                {
                    // Scales each camera marker's offset from the content origin by 1.1, keeping
                    // it at the same relative spot on the enlarged image.
                    cam.rect.localPosition += cam.rect.localPosition * 0.1f;
                }

                if (node.isOpenFocus)
                {
                    // Moves the focus marker the same way, then has the node recompute its target
                    // data from the new position.
                    node.renderVideoCameraTargetListener.rect.localPosition += node.renderVideoCameraTargetListener.rect.localPosition * 0.1f;
                    node.changeFocusPointRefreshTargetData();
                }

            }

            // While arrows are shown, they are redrawn for the dragged camera if there is one,
            // otherwise for the selected locus after its box is recomputed.
            if (arrowParentGObj.activeSelf)
            {
                if (renderVideoImage.renderVideoRightPanel.curDragCam != null)
                {
                    renderVideoImage.renderVideoRightPanel.displayCameraArrow(renderVideoImage.renderVideoRightPanel.curDragCam);
                }
                else if (renderVideoImage.renderVideoRightPanel.curLocus != null)
                {
                    renderVideoImage.renderVideoRightPanel.curLocus.RefreshMyBoxCollider();
                    openOrCloseArrow2DByVideoLine(true, renderVideoImage.renderVideoRightPanel.curLocus.boxColliderV2s, false);
                }

            }

        }
    }

    public void SmallerImage()
    {
        // Shrinks only while the width is above StandScale.x. For example, 250 becomes 225, which
        // is below 242.
        if (imageTrans.sizeDelta.x > StandScale.x)
        {
            // Multiplies the size by 0.9, so a step in followed by a step out leaves 0.99 of the
            // starting size.
            imageScale -= imageScale * 0.1f;
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;


            foreach (var node in renderVideoImage.RenderLocusNodes)
            {
                node.ScaleNum -= 0.1f;
                foreach (var cam in node.Cameras)
                {
                    cam.rect.localPosition -= cam.rect.localPosition * 0.1f;
                }
                if (node.isOpenFocus)
                {
                    node.renderVideoCameraTargetListener.rect.localPosition -= node.renderVideoCameraTargetListener.rect.localPosition * 0.1f;
                    node.changeFocusPointRefreshTargetData();
                }
            }
            if (arrowParentGObj.activeSelf)
            {
                if (renderVideoImage.renderVideoRightPanel.curDragCam != null)
                {
                    renderVideoImage.renderVideoRightPanel.displayCameraArrow(renderVideoImage.renderVideoRightPanel.curDragCam);
                }
                else if (renderVideoImage.renderVideoRightPanel.curLocus != null)
                {
                    renderVideoImage.renderVideoRightPanel.curLocus.RefreshMyBoxCollider();
                    openOrCloseArrow2DByVideoLine(true, renderVideoImage.renderVideoRightPanel.curLocus.boxColliderV2s, false);
                }

            }
        }
    }

    /// <summary>
    /// Picks the base size, then sets the current size and both transforms to it. Node positions
    /// and ScaleNum are left unchanged.
    /// </summary>
    public void ResetImage(bool IsCenter)
    {
        if (IsCenter)
        {
            StandScale = CenterScale;
        }
        else
        {
            StandScale = littleScale;
        }

        imageScale = StandScale;
        imageTrans.sizeDelta = imageScale;
        ContentTrans.sizeDelta = imageTrans.sizeDelta;
    }

}
