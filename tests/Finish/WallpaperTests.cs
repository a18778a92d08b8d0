using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Job E1 in 3D: a wallpaper dropped on a wall face of the 3D house.</summary>
public class WallpaperTests
{
    const int WallpaperID = 30201;

    // E1: in 3D a wallpaper dropped on a wall face covers that side of the wall: the side's texture
    // data names the product and its face gets the (placeholder) texture
    [Fact]
    public void E1_WallpaperDroppedOnAWallCoversThatSide()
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
}
