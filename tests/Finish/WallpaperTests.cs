using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A wallpaper dropped on a wall face of the 3D house; a reopened design's finishes in 3D.</summary>
public class WallpaperTests
{
    const int WallpaperID = 30201;

    // in 3D a wallpaper dropped on a wall face covers that side of the wall: the side's texture
    // data names the product and its face gets the (placeholder) texture
    [Fact]
    public void WallpaperDroppedOnAWallCoversThatSide()
    {
        using (var program = FurnishSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Go3D(program);
            House3DSteps.CameraIntoRoom(program);
            FinishSteps.Tile(program, "Walls", WallpaperID);
            var face = ShareMethods.GetWall3DGObjByWallGUID("wall-2").transform.Find("WallMesh_A").gameObject;
            FinishSteps.Drop3D(program, WallpaperID, face.GetComponent<Renderer>().bounds.center);
            var wall = ShareMethods.GetWallDataByGUID("wall-2");
            Assert.True(program.RunUntil(() => wall.WallmeshATextureID == WallpaperID.ToString(), 300));
            Assert.Equal(WallpaperID.ToString(), wall.WallMeshATex.ProductID);
            Assert.NotEqual(WallpaperID.ToString(), ShareMethods.GetWallDataByGUID("wall-0").WallmeshATextureID);
            Assert.NotNull(face.GetComponent<Renderer>().material.mainTexture);
        }
    }

    // a floor finish dropped in 2D shows in 3D; with a wallpaper dropped in 3D it is
    // kept in the design saved on leaving, and the design opened again from the designs page shows
    // the floor finish in its plan and both when its 3D house is built
    [Fact]
    public void FinishesOfAReopenedDesignShowIn3D()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FinishSteps.Tile(program, "Floors", 30001);
            FinishSteps.Drop2D(program, 30001, new Vector2(1500, 1500));
            Assert.True(program.RunUntil(() => ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID).floorTextureID == "30001", 300));
            FinishSteps.Go3D(program);
            string floorURL = CSencesController.Instance.fnGetProducts("30001").FloorTexturedownloadURL;
            Assert.True(program.RunUntil(() => Shows(Floor(), floorURL), 300), "the floor finish dropped in 2D is not shown in 3D");
            House3DSteps.CameraIntoRoom(program);
            FinishSteps.Tile(program, "Walls", WallpaperID);
            FinishSteps.Drop3D(program, WallpaperID, House3DSteps.Face("wall-2", "WallMesh_A").GetComponent<Renderer>().bounds.center);
            Assert.True(program.RunUntil(() => ShareMethods.GetWallDataByGUID("wall-2").WallmeshATextureID == WallpaperID.ToString(), 300));
            string wallURL = CSencesController.Instance.fnGetProducts(WallpaperID.ToString()).FloorTexturedownloadURL;

            TilePanelSteps.LeaveSavingAndOpenAgain(program);
            Assert.True(program.RunUntil(() => Shows(ShareMethods.GetFloorGObj(FurnishSteps.RoomGUID), floorURL), 300), "the reopened design's floor finish is not shown in 2D");
            FinishSteps.Go3D(program);
            Assert.True(program.RunUntil(() => Shows(Floor(), floorURL) && Shows(House3DSteps.Face("wall-2", "WallMesh_A"), wallURL), 300), "the reopened design's finishes are not shown in 3D");
            Assert.False(Shows(House3DSteps.Face("wall-0", "WallMesh_A"), wallURL));
        }
    }

    static GameObject Floor()
    {
        GameObject floor;
        ShareMethods.GetRoom3DFloorByRoomGUID(FurnishSteps.RoomGUID, out floor);
        return floor;
    }

    /// <summary>Whether the 3D object's material shows the texture downloaded from the URL.</summary>
    static bool Shows(GameObject surface, string url)
    {
        var texture = surface.GetComponent<Renderer>().material.mainTexture;
        return texture != null && texture.name == url;
    }
}
