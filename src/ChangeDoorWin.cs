using UnityEngine;

/// <summary>
/// Door and window helpers on the "Initial" scene object: turning a flip status ("00" normal,
/// "01" mirrored along X, "10" along Z, "11" both) into scale signs.
/// </summary>
public class ChangeDoorWin : MonoBehaviour
{
    public static ChangeDoorWin changeDoorWin;

    void Awake()
    {
        changeDoorWin = this;
    }

    /// <summary>Scale signs of a flip status: xNum is -1 when mirrored along X, zNum when along Z.</summary>
    public void GetFlipStatus(string flipStatus, out int xNum, out int zNum)
    {
        xNum = 1;
        zNum = 1;
        if (string.IsNullOrEmpty(flipStatus) || flipStatus.Length < 2)
        {
            return;
        }
        if (flipStatus[1] == '1')
        {
            xNum = -1;
        }
        if (flipStatus[0] == '1')
        {
            zNum = -1;
        }
    }
}
