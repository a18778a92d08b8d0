using UnityEngine;

/// <summary>
/// Floor material of a room's 2D and 3D floor objects, and the floor's size.
/// </summary>
public static class ChangeFloorMaterial
{
    /// <summary>Width (x) and height (y) of the room's floor outline in plan units (0 when it has none).</summary>
    public static void getFloorWidthAndHeight(RoomDto room, out float width, out float height)
    {
        width = 0f;
        height = 0f;
        if (room == null || DrawHouseImage.current == null)
        {
            return;
        }
        var points = DrawHouseImage.current.getRoomFloorPointV2s(room);
        if (points.Count == 0)
        {
            return;
        }
        float minX = points[0].x, maxX = points[0].x, minY = points[0].y, maxY = points[0].y;
        foreach (Vector2 p in points)
        {
            minX = Mathf.Min(minX, p.x);
            maxX = Mathf.Max(maxX, p.x);
            minY = Mathf.Min(minY, p.y);
            maxY = Mathf.Max(maxY, p.y);
        }
        width = maxX - minX;
        height = maxY - minY;
    }

    /// <summary>
    /// Puts the room's floor material on a floor object: its colour (floorTextureColor, "#rrggbb")
    /// when set. Without a room the material is set back to white and its texture placement to
    /// none, so a texture the caller puts on next shows its own colours, placed by the floor's
    /// saved offset, size and angle that the caller applies next (SetNewFloorUVMeshChange).
    /// Loading the floor texture itself is done by code that is not in the sources.
    /// </summary>
    public static void changeFloorMaterial(GameObject floor, RoomDto room = null)
    {
        if (floor == null)
        {
            return;
        }
        Renderer renderer = floor.GetComponent<Renderer>();
        if (room == null)
        {
            if (renderer != null && renderer.material != null)
            {
                renderer.material.color = Color.white;
                renderer.material.mainTextureOffset = Vector2.zero;
                renderer.material.mainTextureScale = Vector2.one;
            }
            return;
        }
        Color color;
        if (renderer != null && renderer.material != null && !string.IsNullOrEmpty(room.floorTextureColor)
            && ColorUtility.TryParseHtmlString(room.floorTextureColor.StartsWith("#") ? room.floorTextureColor : "#" + room.floorTextureColor, out color))
        {
            renderer.material.color = color;
        }
    }

    /// <summary>
    /// Readies a floor object (the 2D one when is2D) for the texture the caller puts on next: its
    /// material goes back to white. The caller then sets the texture and the shader.
    /// </summary>
    public static void changeFloorMaterial(GameObject floor, bool is2D)
    {
        changeFloorMaterial(floor, (RoomDto)null);
    }

    /// <summary>
    /// ID of the default floor texture of a room that has none chosen. The default's ID is not in
    /// the sources, so this is 0 (no texture), as for an unset texture.
    /// </summary>
    public static long getDefaultFloorTextureID(RoomDto room)
    {
        return 0;
    }

    /// <summary>
    /// The floor inside a border line (BoDaXianDto) with no texture of its own: the floor of the
    /// room it lies in (its tile's texture, or the room's default).
    /// </summary>
    public static long getDefaultFloorTextureID(BoDaXianDto boDaXian)
    {
        RoomDto room = boDaXian == null ? null : ShareMethods.GetRoomDtoDataByGUID(boDaXian.RoomGUID);
        if (room == null)
        {
            return 0;
        }
        long floorProductID;
        if (long.TryParse(room.floorTextureID, out floorProductID) && floorProductID > 0)
        {
            return CSencesController.Instance.fnGetTextureIDByProductID(room.floorTextureID);
        }
        return getDefaultFloorTextureID(room);
    }
}
