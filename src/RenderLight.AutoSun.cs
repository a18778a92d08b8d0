using System.Collections.Generic;
using UnityEngine;

/// <summary>Members of RenderLight that other scripts use and that its pieces do not declare.</summary>
public partial class RenderLight : MonoBehaviour
{
    /// <summary>
    /// The light panel's automatic sun for a room: the wall and point maps are filled from the
    /// current house, the room's widest window is taken as its main light, and the sun is set
    /// from it (createSun_CV) for the render light package chosen in 3D.
    /// </summary>
    public static void UIAutoSetSun_PlywoodOrPaint(RoomDto roomDto)
    {
        if (roomDto == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        allWallDic.Clear();
        allPointDic.Clear();
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall != null && wall.DeleteStatus != 1 && !allWallDic.ContainsKey(wall.gUID))
            {
                allWallDic.Add(wall.gUID, wall);
            }
        }
        foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
        {
            if (point != null && point.DeleteStatus != 1 && !allPointDic.ContainsKey(point.gUID))
            {
                allPointDic.Add(point.gUID, point);
            }
        }

        RoomWallWindowDto mainLight = null;
        float mainWidth = 0;
        foreach (string wallGUID in roomDto.WallGUIDList)
        {
            RoomWallDto wall;
            if (wallGUID == null || !allWallDic.TryGetValue(wallGUID, out wall) || wall.WallWindowList == null)
            {
                continue;
            }
            foreach (RoomWallWindowDto window in wall.WallWindowList)
            {
                if (window == null || window.DeleteStatus == 1 || string.IsNullOrEmpty(window.realSize))
                {
                    continue;
                }
                float width;
                if (float.TryParse(window.realSize.Split('_')[0], out width) && width > mainWidth)
                {
                    mainWidth = width;
                    mainLight = window;
                }
            }
        }
        RenderLightPackage package = CHouse3D.cHouse3D != null ? CHouse3D.cHouse3D.curSelectRenderLightPackage : RenderLightPackage.Normal;
        createSun_CV(roomDto, mainLight, package);
    }
}
