using Xunit;
using StandIn;
using UnityEngine;
public class FurnishScratchTests
{
    static void L(string s) { System.IO.File.AppendAllText("/tmp/t4-log.txt", s + "\n"); }
    [Fact]
    public void Scratch()
    {
        System.IO.File.WriteAllText("/tmp/t4-log.txt", "");
        using (var program = new ProgramHarness())
        {
            Application.logMessageReceived += (c, st, t) => { if (c.StartsWith("HandleLog")) return; if (t==LogType.Exception||t==LogType.Error) L(t + ": " + c + "\n" + st); };
            Engine.FrameStarted += () => { var pce = ProgramHarness.Find<PCExampleClass>(); if (pce != null) typeof(PCExampleClass).GetField("Uploading", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).SetValue(pce, true); };
            program.Server.ConsoleLine += l => L("SRV " + l);
            program.Boot();
            var plan = FurnishSteps.Plan(FurnishSteps.Product("pro-1", 10001, 111, "2100_1850_1000"));
            L("path before " + ZFTools.GetTemporaryTxtPath());
            try { FurnishSteps.OpenRoom(program, false, plan); } finally { L("path after " + PCController.pcController.pcTemporaryPath + " exists " + System.IO.File.Exists(PCController.pcController.pcTemporaryPath) + " alert " + GlobalAlterPanel.Instance.contentText.text + " active " + GlobalAlterPanel.Instance.gameObject.activeInHierarchy); }
            L("=== loaded " + ShareMethods.currentProgramData.RoomProductDtoList.Count + " cust " + ZFTools.GetCustomerID());
            L("obj " + (ShareMethods.GetProductGObj("pro-1") != null));
            CUserInterface.userInterface.fnSelectDoubleClickFurGUIDToU3D("pro-1");
            program.Frames(3);
            L("panel " + ProgramHarness.Shown<HouseClickMessagePanel>() + " chosen " + DrawRoomScript.drawRoomScript.currentChooseProduct);
            var panel = UIBaseManger.GetWindow<HouseClickMessagePanel>();
            StandIn.UIPointer.Click(panel.delBtn);
            program.Frames(3);
            L("deleted " + FurnishSteps.Record("pro-1").DeleteStatus + " active " + ShareMethods.GetProductGObj("pro-1")?.activeSelf);
        }
    }
}
