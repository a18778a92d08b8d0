/*
 * Drives an orbit camera around a single product model. Start lowers visual quality on weak
 * hardware and may show a one-time warning, then subscribes a LateUpdate handler that applies
 * mouse-drag orbiting and scroll-wheel dolly. That handler only acts while isCanControlCam is true
 * and rotTarget is set. CamMove frames a model from its box size, sets minDist and maxDist, and
 * turns control on once its tween has had time to finish. CamMoveInitPos turns control off and
 * tweens the camera back to the origin.
 */
using DG.Tweening;
using System.Collections;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class SingleProductCamCtl : MonoBehaviour
{
    private static SingleProductCamCtl _instance;

    [Header("相机点击UI前进和返回的速度")]
    public float cameraMoveSpeed = 400;

    public Transform cam_TF;

    [Header("旋转速度和缩放速度：")]
    public float rotateSpeed = 5f;
    public float wheelSpeed = 5f;
    [Header("摄像机的最远距离和最近距离：")]
    public float minDist = 1f;
    public float maxDist = 3f;
    [Header("最大俯仰角：")]
    public float maxAngle = 90f;
    [Header("最小俯仰角：")]
    public float minAngle = -90f;
    private float mobileRotateSpeed = 1.5f;
    private float moblieWheelSpeed = 2.5f;
    /// <summary>
    /// 相机是否可以旋转拉近拉远
    /// </summary>
    public bool isCanControlCam;

    [Header("旋转的目标点：")]
    public Transform rotTarget;

    /// <summary>
    /// Smoothed mouse delta. While the button is up it decays toward zero, so the orbit eases out
    /// instead of stopping dead.
    /// </summary>
    private Vector2 mouseLerpPos = Vector2.zero;

    /// <summary>
    /// Running pitch total, the sum of each frame's mouseLerpPos.y * rotateSpeed, kept inside
    /// [minAngle, maxAngle]. The camera is actually turned by only half of each step, so this is a
    /// limit counter, not the transform's euler angle.
    /// </summary>
    public float nowCamEulerX;

    private void Start()
    {
        QualitySettings.shadows = ShadowQuality.All;
        isCanControlCam = false;
        cam_TF.LookAt(rotTarget);
        nowCamEulerX = 0;
        string graphicsDeviceName = SystemInfo.graphicsDeviceName;
        // Post-processing is turned off only when all three conditions hold: under 4 GB of RAM, a
        // CPU under 2500 MHz, and a GPU name that matches one of three listed chips, compared in
        // lower case.
        if (SystemInfo.systemMemorySize < 4 * 1024 && SystemInfo.processorFrequency < 2500)
        {
            if (graphicsDeviceName.ToLower().Contains("intel(r) g41 express chipset") ||
                graphicsDeviceName.ToLower().Contains("intel(r) hd graphics 2000") ||
                graphicsDeviceName.ToLower().Contains("intel(r) hd graphics 3000"))
            {
                cam_TF.GetComponentInChildren<PostProcessVolume>().enabled = false;
                // The warning appears unless the stored flag is 1. A true result from the dialog
                // stores 1, so the warning is not shown again.
                if (ZFTools.getPCIgnoreProfileStatus() != 1)
                {
                    GlobalAlterPanel.Instance.Open(
                        MultilingualController.GetLocalizationStringByKey("您的电脑配置低于最低标准，使用中可能存在卡顿或崩溃现象"),
                        null,
                        MultilingualController.GetLocalizationStringByKey("确定"), "",
                        (n) =>
                        {
                            if (n)
                            {
                                ZFTools.setPCIgnoreProfileStatus(1);
                            }
                        }, false);
                }
            }
        }
        // Input runs in LateUpdate, so the camera moves after this frame's Update work. The
        // subscription is tied to this component's lifetime.
        this.LateUpdateAsObservable()
            .Subscribe(_ =>
            {
                if (!isCanControlCam || rotTarget == null) return;
                CameraRotate();
                CameraFOV();
            });
    }

    public IEnumerator CamMoveInitPos()
    {
        isCanControlCam = false;
        mouseLerpPos = Vector2.zero;
        nowCamEulerX = 0;
        cam_TF.DORotate(new Vector3(0, 0, 0), 1f);
        cam_TF.DOMove(new Vector3(0, 0, 0), 1f);
        // The wait is longer than the 1 s tweens, so both have finished before the coroutine ends.
        // Control stays off afterwards.
        yield return new WaitForSeconds(1.5f);
    }

    public IEnumerator CamMove(Vector3 size)
    {
        Debug.Log("CamMove time =  " + ShareMethods.GetCurTime("HH:mm:ss:fff"));
        isCanControlCam = false;
        var temp = 0f;

        // temp is the largest box dimension. Example: size (0.8, 1.2, 0.5) gives temp 1.2, minDist
        // 1.2, maxDist 2.4, and a camera target of (0, 0.25, -2.4).
        temp = size.x >= size.y ? size.x : size.y;
        temp = temp >= size.z ? temp : size.z;

        minDist = temp;
        maxDist = temp * 2f;
        cam_TF.DOMove(new Vector3(0, size.z / 2, -temp * 2f), 1f);
        yield return new WaitForSeconds(1.5f);
        isCanControlCam = true;
    }

    private void CameraRotate()
    {
        var tempRotSpeed = rotateSpeed;

        mousePos.x = Input.GetAxis("Mouse X");
        mousePos.y = Input.GetAxis("Mouse Y");

        if (Input.GetMouseButton(0))
        {
            // The lerp factor is 5 * deltaTime, about 0.083 at 60 fps, so the smoothed value
            // covers roughly 8% of the gap each frame.
            mouseLerpPos.x = Mathf.Lerp(mouseLerpPos.x, mousePos.x, 5 * Time.deltaTime);
            mouseLerpPos.y = Mathf.Lerp(mouseLerpPos.y, mousePos.y, 5 * Time.deltaTime);
        }
        else
        {
            mouseLerpPos.x = Mathf.Lerp(mouseLerpPos.x, 0, 5 * Time.deltaTime);
            mouseLerpPos.y = Mathf.Lerp(mouseLerpPos.y, 0, 5 * Time.deltaTime);
        }

        cam_TF.RotateAround(rotTarget.position, Vector3.up, mouseLerpPos.x * tempRotSpeed);

        // Pitch is applied tentatively. If it leaves the allowed range it is reverted, and the
        // smoothed y is zeroed so the push against the limit stops at once.
        nowCamEulerX -= mouseLerpPos.y * tempRotSpeed;
        if (nowCamEulerX > maxAngle || nowCamEulerX < minAngle)
        {
            nowCamEulerX += mouseLerpPos.y * tempRotSpeed;
            mouseLerpPos.y = 0;
            return;
        }
        // Pitch steps under 0.02 degrees are not applied to the transform, even though they were
        // already added to nowCamEulerX.
        if (Mathf.Abs(-mouseLerpPos.y * tempRotSpeed) < 0.02f)
        {
            return;
        }
        // Pitch turns about the camera's own right axis at half the accumulated step, while yaw
        // above turns about world up.
        cam_TF.RotateAround(rotTarget.position, cam_TF.right, -mouseLerpPos.y * tempRotSpeed * .5f);
    } // CameraRotate

    private void CameraFOV()
    {
        var tempWheelSpeed = wheelSpeed;

        wheelValue = Input.GetAxis("Mouse ScrollWheel");

        var distance = Vector3.Distance(cam_TF.position, rotTarget.position);

        // At a distance limit, only wheel input in the offending direction is blocked. Input the
        // other way still works.
        if (distance < minDist && wheelValue > 0)
        {
            return;
        }
        if (distance > maxDist && wheelValue < 0)
        {
            return;
        }

        // Wheel input is reduced to its sign, as ±0.1, so motion is the same whatever the scroll
        // magnitude.
        if (wheelValue > 0)
        {
            wheelValue = 0.1f;
        }
        if (wheelValue < 0)
        {
            wheelValue = -0.1f;
        }

        // The carried value is snapped to zero when tiny and capped at ±0.01, so each frame's lerp
        // starts from a small value.
        if ((wheelTargetValue > 0 && wheelTargetValue < 0.0000001f) ||
            (wheelTargetValue < 0 && wheelTargetValue > -0.0000001f))
        {
            wheelTargetValue = 0;
        }

        if (wheelTargetValue > 0.01)
        {
            wheelTargetValue = 0.01f;
        }
        if (wheelTargetValue < -0.01)
        {
            wheelTargetValue = -0.01f;
        }

        // Example: scrolling forward at 60 fps from 0.01 gives 0.01 + 0.09 * 0.083 ≈ 0.0175, times
        // wheelSpeed 5, so about 0.0875 units along the view.
        wheelTargetValue = Mathf.Lerp(wheelTargetValue, wheelValue, 5 * Time.deltaTime);

        cam_TF.Translate(Vector3.forward * wheelTargetValue * tempWheelSpeed);
    }

    /// <summary>
    /// Compares the distance between two touch points in the previous and current frame. It returns
    /// true only when the new distance is strictly larger, and equal distances return false.
    /// </summary>
    private bool IsEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2)
        {
            //放大手势
            return true;
        }
        else
        {
            //缩小手势
            return false;
        }
    }

    private Vector2 mousePos;
    private float wheelValue;
    private float wheelTargetValue;
    private Vector2 oldPos1;
    private Vector2 oldPos2;
}
