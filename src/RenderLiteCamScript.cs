/*
 * Lets the user drag a handle to resize a camera preview panel while the neighbouring right panels
 * and the 16:9 camera view follow. OnBeginDrag stores the panel size, the right panel size and the
 * pointer's local start point. OnDrag rebuilds every size from those stored values rather than
 * from the last frame, so only total pointer travel counts. OnEndDrag makes the matching
 * CUserInterface call and, depending on which render window is showing, resets the 2D camera image
 * and redraws the video panel's safe frames.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RenderLiteCamScript : MonoBehaviour,  IBeginDragHandler, IDragHandler, IEndDragHandler {
    public RectTransform panelRectTransform;
    public Vector2 minSize = new Vector2(242, 136);
    public Vector2 maxSize = new Vector2(640, 360);

    public RenderCamera2DCtl renderCamera2DCtl;
    public RectTransform CameraViewRec;

    public RectTransform RightPanelTrans;
    public RectTransform LightRightPanelTrans;
    Vector2 originalLocalPointerPosition;
    Vector2 originalSizeDelta;

    Vector2 originalRightSizeDelta;



    public void OnBeginDrag(PointerEventData eventData) {
        CUserInterface.userInterface.fnCancelDragEnabled_False();
        originalSizeDelta = panelRectTransform.sizeDelta;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, eventData.position, eventData.pressEventCamera, out originalLocalPointerPosition);
        
        originalRightSizeDelta = RightPanelTrans.sizeDelta;
    }

    public void OnDrag(PointerEventData data) {
        if (panelRectTransform == null||RightPanelTrans == null)
            return;

        Vector2 localPointerPosition;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out localPointerPosition)
            ;
        Vector3 offsetToOriginal = localPointerPosition - originalLocalPointerPosition;


        // Moving the pointer toward negative local x or y enlarges the panel: from 300×200, an
        // offset of (-40, 10) gives 340×190 before clamping.
        Vector2 buttonSize = originalSizeDelta + new Vector2(-offsetToOriginal.x, -offsetToOriginal.y);

        // Each axis is clamped to minSize..maxSize on its own, so the panel's aspect ratio is not
        // kept.
        if ((buttonSize.y) < minSize.y) {
            buttonSize.y = minSize.y;
        } else if (buttonSize.y > maxSize.y) {
            buttonSize.y = maxSize.y;
        }

        if (buttonSize.x < minSize.x) {
            buttonSize.x = minSize.x;
        } else if (buttonSize.x > maxSize.x) {
            buttonSize.x = maxSize.x;
        }



        panelRectTransform.sizeDelta = buttonSize;

        // The right panels lose exactly the height the panel gained, measured after clamping:
        // right height 500 with the panel going from 200 to 250 gives 450.
        float buttonY = originalRightSizeDelta.y - (panelRectTransform.sizeDelta.y - originalSizeDelta.y);
        RightPanelTrans.sizeDelta = new Vector2(originalRightSizeDelta.x, buttonY);
        LightRightPanelTrans.sizeDelta = new Vector2(originalRightSizeDelta.x, buttonY);

        Vector2 orientSize = default;

        // orientSize is the smallest 1920:1080 size that covers the panel: 300×200 gives about
        // 355.6×200, while 640×300 gives 640×360.
        if (1920 * buttonSize.y / 1080f > buttonSize.x) {
            orientSize = new Vector2(1920 * buttonSize.y / 1080f, buttonSize.y);
        } else {
            orientSize = new Vector2(buttonSize.x, 1080 * buttonSize.x / 1920);
        }

        // The 2D camera scale follows only while the image panel shows without SwitchCamera, or
        // while the video panel shows its RawImage2D; CameraViewRec is resized in every case.
        if (UIBaseManger.GetWindow<RenderImagePanel>().gameObject.activeSelf&&!UIBaseManger.GetWindow<RenderImagePanel>().SwitchCamera) {
            renderCamera2DCtl.StandScale= orientSize;
            renderCamera2DCtl.littleScale = orientSize;
        }else if (UIBaseManger.GetWindow<RenderVideoPanel>().gameObject.activeSelf&&UIBaseManger.GetWindow<RenderVideoPanel>().RawImage2D.activeSelf) {
            renderCamera2DCtl.StandScale =orientSize;
            renderCamera2DCtl.littleScale = orientSize;
        }
        CameraViewRec.sizeDelta = orientSize;

    }

    public void OnEndDrag(PointerEventData data) {
        CUserInterface.userInterface.fnCancelDragEnabled_True();
        if (UIBaseManger.GetWindow<RenderImagePanel>().gameObject.activeSelf && !UIBaseManger.GetWindow<RenderImagePanel>().SwitchCamera) {
            renderCamera2DCtl.ResetImage(false);
        }

        if (UIBaseManger.GetWindow<RenderVideoPanel>().gameObject.activeSelf) {
            if (UIBaseManger.GetWindow<RenderVideoPanel>().RawImage2D.activeSelf) {
                renderCamera2DCtl.ResetImage(false);
            }
            UIBaseManger.GetWindow<RenderVideoPanel>().setSafeFrames();
        }



    }



    }
