using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Steps of the render, picture and quotation tests (tests/Pictures): a member with render coins in
/// a furnished room (four walls, four products: a bed, a sofa, a rug and a pendant light) restored
/// from the home screen, the 3D view, and the server's record of what the program sent.
/// </summary>
public static class FurnishedRoomSteps
{
    /// <summary>The furnished room's products (seed products of the service stand-in).</summary>
    public static HouseLayoutSolutionDto FurnishedPlan()
    {
        var plan = FurnishSteps.Plan(
            FurnishSteps.Product("bed-1", 10001, 111, "2100_1850_1000", "1200_1000"),
            FurnishSteps.Product("sofa-1", 10101, 121, "2400_950_850", "2800_2200"),
            FurnishSteps.Product("rug-1", 10104, 122, "2000_1400_10", "2000_1500"),
            FurnishSteps.Product("light-1", 10201, 131, "400_400_500", "2000_1500"));
        // a render light the person set in the room (kept with the design)
        plan.RoomList[0].addLightList.Add(new LightDto { GUID = "lamp-1", lightType = "201", coordinate = "2000_1500", marginFloor = 2600, size = "400_400", brightness = 80, color = "#FFE0C0", temperature = 4000 });
        return plan;
    }

    /// <summary>Signs in as a paid member with coins render coins, restores the furnished room; returns the customer ID.</summary>
    public static int MemberInRoom(ProgramHarness program, double coins = 20)
    {
        int customer = 0;
        FurnishSteps.OpenRoom(program, true, FurnishedPlan(), CustomerIdentity.Home, c => customer = c);
        if (coins > 0) RenderState.AddRenderCoins(customer, coins);
        return customer;
    }

    /// <summary>The text of the QR code in a picture, read as a phone's reader does (ZXing), or null.</summary>
    public static string ReadQr(Texture2D picture)
    {
        var px = picture.GetPixels32();
        var rgb = new byte[px.Length * 3];
        for (int i = 0; i < px.Length; i++) { rgb[i * 3] = px[i].r; rgb[i * 3 + 1] = px[i].g; rgb[i * 3 + 2] = px[i].b; }
        var source = new ZXing.RGBLuminanceSource(rgb, picture.width, picture.height, ZXing.RGBLuminanceSource.BitmapFormat.RGB24);
        var result = new ZXing.MultiFormatReader().decode(new ZXing.BinaryBitmap(new ZXing.Common.HybridBinarizer(source)));
        return result == null ? null : result.Text;
    }


    /// <summary>The top bar's 2D/3D button: into the 3D view.</summary>
    public static void To3D(ProgramHarness program)
    {
        if (!ShareMethods.is3D) UIPointer.Click(SaveRenderSteps.Top.planAndWorldBtn);
        Assert.True(program.RunUntil(() => ShareMethods.is3D, 120), "not in 3D; " + SaveRenderSteps.LastErrors());
        program.Frames(10);
    }
}

/// <summary>Steps of the quotation tests: the quotation opened from the design's menu.</summary>
public static class QuotationSteps
{
    /// <summary>The 2D menu's quotation button, until the panel has the server's sale prices; returns the panel.</summary>
    public static QuotationOrderPanel Open(ProgramHarness program, List<string> requests)
    {
        Assert.True(UIPointer.Click(SaveRenderSteps.OpenBottomMenu(program).quotationBtn), "quotation button not clickable");
        var panel = QuotationOrderPanel.Instance;
        Assert.True(program.RunUntil(() => panel.gameObject.activeInHierarchy && SaveRenderSteps.Posted(requests, "GetProductSalePriceDetails"), 300),
            "no quotation; tip: " + SaveRenderSteps.Tip() + "; " + SaveRenderSteps.LastErrors());
        // the product lines' pictures come in from the server (the PPT's product sheets take them)
        Assert.True(program.RunUntil(() => panel.GetComponentsInChildren<QuotationButtonNode>().All(n => n.image == null || n.image.sprite != null), 600), "the product pictures did not load");
        program.Frames(20);
        return panel;
    }

    /// <summary>The quotation's product lines (the panel's data).</summary>
    public static List<PrintDataproductlist> Lines(QuotationOrderPanel panel)
    {
        var data = (returnPrintData)typeof(QuotationOrderPanel).GetField("returnData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(panel);
        return data.ProductList.Where(p => !p.isShoppingCart).ToList();
    }
}
