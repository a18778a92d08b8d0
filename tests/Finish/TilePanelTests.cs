using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Jobs E2 (the tile panel) and E3 (a hand-drawn border line) in the opened room, in 3D.</summary>
public class TilePanelTests
{
    const int TileID = 30101;

    // E2: a floor tiled, then double-clicked in 3D, opens the tile panel with its tile size; a new
    // size and an offset step change the room's floor texture data, and the size is kept
    // in the design saved on leaving and opened again from the designs page
    [Fact]
    public void E2_TileSizeChangedInThePanelIsKeptInTheSavedDesign()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            var panel = H32Steps.OpenTilePanel(program, TileID);
            Assert.Equal("600", panel.lengthInput.text);
            Assert.Equal(TileID.ToString(), panel.text.text);
            UIPointer.Click(panel.upBtn);
            DesignSteps.Retype(panel.lengthInput, "800");
            DesignSteps.Retype(panel.widthInput, "400");
            UIPointer.Click(panel.sureBtn);
            var room = ShareMethods.GetRoomDtoDataByGUID(FurnishSteps.RoomGUID);
            Assert.Equal("800_400", room.FloorTex.TexSize);
            Assert.Equal("0.5_0", room.FloorTex.TexOffset);
            Assert.False(ProgramHarness.Shown<CiZhuanViewMessagePanel>());

            var reopened = H32Steps.LeaveSavingAndOpenAgain(program);
            Assert.Equal("800_400", reopened.FloorTex.TexSize);
            Assert.Equal(TileID.ToString(), reopened.FloorTex.ProductID);
        }
    }
}
