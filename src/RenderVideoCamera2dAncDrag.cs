/*
 * Handles drags and clicks for one camera marker on the 2D path image, plus the 3D data derived
 * from it. Moving the marker converts its anchored UI position into house-local floor coordinates,
 * stores them in Vec and asks the panel to redraw the path. RefreshData and RefreshAngle set the
 * camera values, and RefreshVec turns them into the look-at point TargetVec. Clicking a marker
 * hides every locus's green border and opens the right panel for this camera.
 */
using cakeslice;
using DUIBase;
using Newtonsoft.Json;
using Polybrush;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// unity渲染动画摄像机组件
/// </summary>
public partial class RenderVideoCamera2dAncDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    public RectTransform rect;
    public RenderVideoCamera2DCtl CameraCtrl;//渲染相机
    public RenderVideoAngleScalerController angleController;
    [HideInInspector]//隐藏此字段，但变量可用
    public RenderLocusNode locusNode;
    public GameObject AngleObj;
    public GameObject AngleBtn;
    public GameObject AngleObj_dot;
    public RectTransform TargetLine;//自定义线
    public GameObject BeginImg;
    public Text IndexText;//动画左右的属性按钮
    public GameObject EndImg;

    /// <summary>
    /// Height is in y and the floor coordinates are in x and z, the layout that DrawBezierCurve
    /// swaps back.
    /// </summary>
    public Vector3 Vec;//摄像机朝向本体位置坐标
    public Vector3 TargetVec;//摄像机朝向目标坐标
    public int VerAngle;//垂直角度
    public int angle;//整个摄像机朝向角度
    public int Height;//高度
    public int fov;//摄影机位置角度
    public double clip;//视野范围
    public int type;//动画关键帧  0开始 1结束 2中间
    public int seconds;//秒数

    //点击图标选择并且更改UI位置
    public void OnPointerDown(PointerEventData eventData)
    {
        ontapMyCamera();
    }
    //图片上鼠标点击执行
    public void ontapMyCamera()
    {
        //更改时关闭右边面板
        CameraCtrl.renderVideoImage.renderVideoRightPanel.CloseRightPanel();
        //2D渲染动画将所有物体上的绿色隐藏（没有禁用）
        foreach (var item in UIBaseManger.GetWindow<RenderVideoPanel>().RenderLocusNodes)
        {
            // Every locus's border is hidden, this camera's own included, before the panel opens
            // for this camera.
            item.openOrCloseGreenBorder(false);
        }
        RefreshCam();
        CameraCtrl.renderVideoImage.renderVideoRightPanel.SetRightPanel(this);
        AngleObj.SetActive(true);
        AngleObj_dot.SetActive(true);
        // The angle button is hidden in focus mode, where TargetVec follows the focus point.
        AngleBtn.SetActive(locusNode.isOpenFocus ? false : true);
        angleController.setUIAngleAndFovByData();
    }

    //不用执行代码
    public void OnBeginDrag(PointerEventData eventData)
    {

    }
    //2D渲染动画图片上移动图标后修改位置，并进行刷新
    public void OnDrag(PointerEventData eventData)
    {
        // Moves only while the controller's isEnter flag is set, and the marker snaps to the
        // pointer's screen position.
        if (CameraCtrl.isEnter)
        {
            rect.position = Input.mousePosition;
            RefreshCam();
        }
    }
    //拖拽结束后的执行，判断拖拽是在2D渲染动画范围中
    public void OnEndDrag(PointerEventData eventData)
    {
        if (CameraCtrl.isEnter)
        {
            rect.position = Input.mousePosition;
            RefreshCam();
            //如果追焦模式Pos发生改变
            locusNode.changeFocusPointRefreshTargetData();
            //UI中的旋转角度的更改
            angleController.setUIAngleAndFovByData();   
        }
    }
    //箭头的摄像机刷新方法
    public void RefreshCam()
    {
        //修改位置
        CalV2ToV3();
        //修改箭头位置
        CameraCtrl.renderVideoImage.renderVideoRightPanel.displayCameraArrow(this);
    }
    //方法目的：将GameObject在2Dcanvas中的x和y坐标转换到3D坐标系中的x和z坐标的。,最终都要在3D的世界中进行展示
    public void CalV2ToV3()
    {
        // Converts the anchored position to texture pixels: shift by half the image size, divide
        // by the image width, then multiply by the texture width. For example, the centre of an
        // 800 by 600 image with a 1600-wide texture gives (800,600).
        Vector2 screenPoint = (rect.anchoredPosition + CameraCtrl.imageTrans.sizeDelta / 2) / (CameraCtrl.imageTrans.sizeDelta.x) * UIBaseManger.GetWindow<RenderVideoPanel>().Show2DCamera.targetTexture.width;
        Vector3 vector3 = UIBaseManger.GetWindow<RenderVideoPanel>().Show2DCamera.ScreenToWorldPoint(screenPoint);
        Vector3 TargetOri = GlobalObject.houseAnchor.transform.InverseTransformPoint(vector3) / ShareMethods.exceptNum;
        //TargetOri变相的代表为2DCanvas上变换的数值
        TBOrbit tbOrbit = GlobalObject.camera3D.transform.GetComponent<TBOrbit>();
        Transform target = tbOrbit.target;
        // Moves the 3D orbit camera's target to this floor point while keeping its height.
        target.position = new Vector3(TargetOri.x, target.position.y, TargetOri.y);
        // Redraws on every call, so each drag event rebuilds the whole path.
        UIBaseManger.GetWindow<RenderVideoPanel>().DrawBezierCurve();//拖拽后重新赋值线的位置
        // Here Vec.y is the orbit target's height, not Height/1000.
        Vec = target.position;
    }
    //使用方法与上面的方法相同，只是不会伴随着代码执行之后的绘制贝塞尔曲线的方法
    //使用目的：刷新相机位置
    public void CalVecData()
    {
        Vector2 screenPoint = (rect.anchoredPosition + CameraCtrl.imageTrans.sizeDelta / 2) / (CameraCtrl.imageTrans.sizeDelta.x) * UIBaseManger.GetWindow<RenderVideoPanel>().Show2DCamera.targetTexture.width;
        Vector3 vector3 = UIBaseManger.GetWindow<RenderVideoPanel>().Show2DCamera.ScreenToWorldPoint(screenPoint);
        Vector3 TargetOri = GlobalObject.houseAnchor.transform.InverseTransformPoint(vector3) / ShareMethods.exceptNum;

        TBOrbit tbOrbit = GlobalObject.camera3D.transform.GetComponent<TBOrbit>();
        Transform target = tbOrbit.target;
        // Same conversion without moving the orbit target or redrawing, so a caller moving many
        // cameras can redraw once.
        Vec = new Vector3(TargetOri.x, target.position.y, TargetOri.y);
    }
    //刷新数据，将部分数据给予进相机模型中
    public void RefreshData(Vector2 v2, int fov, int height, int verangle, double clip, int type)
    {
        Height = height;
        VerAngle = verangle;
        this.fov = fov;
        this.clip = clip;
        this.type = type;
        //动画开启前箭头提醒
        if (type == 0)
        {
            BeginImg.SetActive(true);
            // Start markers show the locus index plus one, so index 0 reads 1. locusNode must
            // already be set.
            IndexText.text = (locusNode.index + 1).ToString();
        }
        else if (type == 1)
        {
            EndImg.SetActive(true);
        }
        //只有中间的机位是实时变化的
        angleController.DragCam = this;
        angleController.fov = fov;

        // For example, a height of 1500 gives a Vec.y of 1.5. The floor coordinates are divided by
        // ShareMethods.exceptNum.
        Vec = new Vector3(v2.x / ShareMethods.exceptNum, Height / 1000.0f, v2.y / ShareMethods.exceptNum);
        RefreshVec();
        angleController.setUIAngleAndFovByData();
    }
    //目的：算出摄像机每一刻的朝向
    public void RefreshVec()
    {
        Vector3 vector3 = new Vector3(VerAngle, 270 - angle, 0);
        Vector3 p1 = new Vector3(Vec.x, Vec.y, Vec.z);
        // Rotating forward by pitch VerAngle and yaw 270 minus angle gives the view direction.
        // Angle 270 with VerAngle 0 yields (0,0,1), so TargetVec is Vec plus (0,0,10).
        Vector3 p2 = Quaternion.Euler(vector3) * Vector3.forward;
        TargetVec = p1 + p2 * 10;
    }
    //刷新朝向
    public void RefreshAngle(int angle)
    {
        // Stores the angle and updates the UI only. TargetVec is not recomputed until RefreshVec
        // runs.
        this.angle = angle;
        angleController.myAngle = angle;
        angleController.setUIAngleAndFovByData();
    }
}
