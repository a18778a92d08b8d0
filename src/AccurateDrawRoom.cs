using System.Collections;
using UnityEngine;

/// <summary>
/// Editing of an accurate-draw plan's attachments in 3D (doors, floor marks, beams) and its
/// entrance door. Host switches (isHelp, isFreeDrawHelp) turn the drawing help lines on or off.
/// </summary>
public class AccurateDrawRoom : MonoBehaviour
{
    public static AccurateDrawRoom current;

    /// <summary>Whether the drawing help lines are shown (set by the host).</summary>
    [HideInInspector]
    public bool isHelp;

    /// <summary>Whether the free-draw help lines are shown (set by the host).</summary>
    [HideInInspector]
    public bool isFreeDrawHelp;

    /// <summary>The entrance door drawn on the wall, or null when the plan has none.</summary>
    [HideInInspector]
    public GameObject entranceDoor;

    void Awake()
    {
        current = this;
    }

    // The members below build and change the attachments. Their work is done by code that is not
    // in the sources; each logs the request.

    public void createEntranceDoor()
    {
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawRoom.createEntranceDoor", false);
    }

    public void changeEntranceDoorAngle(int angle)
    {
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawRoom.changeEntranceDoorAngle " + angle, false);
    }

    public void changeEntranceDoor(ChangeFloorMarkOrWallMarkData changeData)
    {
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawRoom.changeEntranceDoor", false);
    }

    public IEnumerator changeDoubleFaceAttachment(ChangeGaiaDefaultDoorData data, bool isSure)
    {
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawRoom.changeDoubleFaceAttachment " + isSure, false);
        yield break;
    }

    public void doubleTapFloorMark(RoomFloorMark roomFloorMark)
    {
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawRoom.doubleTapFloorMark", false);
    }

    public void doubleTapBeam(Beam beam)
    {
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawRoom.doubleTapBeam", false);
    }
}
