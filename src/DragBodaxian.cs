/*
 * Lets a pointer drag move one wall of the layout held in FurnitureInfo3D.boDaXianDto. A press
 * tints this object, raises the shared drag flags and records where the pointer hit. Each drag
 * step re-reads the pointer hit and moves both endpoints of the wall named after this object, then
 * rebuilds the layout. Release rebuilds the layout once more, clears the flags and restores the
 * colour. The press must come first, since drag steps compare against the hit it records. Every
 * handler returns at once while CSencesController reports the 2D/3D lock.
 */
using UnityEngine;

public class DragBodaxian : MonoBehaviour
{
    //The object we're going to be transforming
    public Transform target;

    // Local variables
    Plane referencePlane = new Plane();
    bool isPressed;

    /// <summary>
    /// Last pointer hit in the local space of GlobalObject.lines. It is set on press, then advanced
    /// on one axis per drag step.
    /// </summary>
    Vector3 currentWallVs = new Vector3();
    Vector3 mLastPos = Vector3.zero;
    public Vector3 scale = Vector3.one;

    void OnPress(bool pressed)
    {
        if(CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        isPressed = pressed;
        if (pressed)
        {
            mLastPos = UICamera.lastHit.point;
            Transform trans = UICamera.currentCamera.transform;
            referencePlane = new Plane(trans.rotation * Vector3.back, mLastPos);
            target = transform;
            DrawRoomScript.drawRoomScript.isMovePointOrWall = true;

            ShareMethods.isDragWallandPoint = true;

            GetComponent<Renderer>().material.color = new Color(1, 0.7647059f, 0.7647059f);

            RaycastHit hit;
            // Records the press point in the lines object's local space; if the ray hits nothing,
            // the value from the previous press remains.
            Ray vRay = ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera);
            if (Physics.Raycast(vRay, out hit))
            {
                currentWallVs = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
            }
        }
        else
        {
            var boDaXianDto = GetComponent<FurnitureInfo3D>().boDaXianDto;
            if (boDaXianDto != null)
            {
                // On release the layout is rebuilt with true, while drag steps pass false.
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(boDaXianDto, true);
            }

            DrawRoomScript.drawRoomScript.isMovePointOrWall = false;

            ShareMethods.isDragWallandPoint = false;

            GetComponent<Renderer>().material.color = new Color(1, 1, 1);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        Vector3 _LineWallVs = Vector3.zero;
        RaycastHit hit;
        Ray vRay = ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera);
        if (Physics.Raycast(vRay, out hit))
        {
            _LineWallVs = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
            DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = hit.point;
        }
        else
        {
            // Drag steps whose ray hits nothing return here, so the wall stays put and nothing is
            // rebuilt.
            return;
        }

        var boDaXianDto = GetComponent<FurnitureInfo3D>().boDaXianDto;
        if (boDaXianDto != null)
        {
            // The wall is looked up by this GameObject's name, and its two endpoints by GUID
            // within the same layout.
            var wallDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianWallDto(name, boDaXianDto);
            var beginPointDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(wallDto.BeginPointGUID, boDaXianDto);
            var endPointDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(wallDto.EndPointGUID, boDaXianDto);
            if (beginPointDto != null)
            {
                Vector2 startPoint = new Vector2((float)beginPointDto.X, (float)beginPointDto.Y);
                Vector2 endPoint = new Vector2((float)endPointDto.X, (float)endPointDto.Y);
                float _wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startPoint, endPoint);
                float _upOffsetX = 0;
                float _upOffsetY = 0;

                // Angles below 45, between 135 and 225, or above 315 take this branch. At 170 both
                // endpoints get the hit's Y, so the wall slides along Y; at 90 both get the hit's
                // X instead.
                if (_wallAngle < 45 || (_wallAngle < 135 + 90 && _wallAngle > 135) || _wallAngle > 315)
                {
                    _upOffsetY = _LineWallVs.y - currentWallVs.y;
                    // Adding the offset just sets Y to the hit's Y: an old value of 2 and a hit at
                    // 5 give an offset of 3 and a new value of 5.
                    currentWallVs = new Vector3(currentWallVs.x, currentWallVs.y + _upOffsetY, currentWallVs.z);

                    beginPointDto.Y = _LineWallVs.y;
                    endPointDto.Y = _LineWallVs.y;
                }
                else
                {
                    _upOffsetX = _LineWallVs.x - currentWallVs.x;
                    currentWallVs = new Vector3(currentWallVs.x + _upOffsetX, currentWallVs.y, currentWallVs.z);

                    beginPointDto.X = _LineWallVs.x;
                    endPointDto.X = _LineWallVs.x;
                }
                // Each step rebuilds with false after both endpoints are written.
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(boDaXianDto, false);
            }

        }
    }
}
