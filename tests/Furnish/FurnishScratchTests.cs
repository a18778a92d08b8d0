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
        using (var program = new ProgramHarness().Boot())
        {
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SignInPanel>(), 2000));
            Application.logMessageReceived += (c, st, t) => { if (c.StartsWith("HandleLog")) return; L(t + ": " + c + "\n" + st); };
            ZFTools.PersonIdentity = CustomerIdentity.YeZhu;
            PCController.pcController.BeginNewDesign();
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<DrawWayPanel>(), 3000));
            L("=== design open");
            var plan = FurnishSteps.Plan(FurnishSteps.Product("pro-1", 10001, 111, "2100_1850_1000"));
            FurnishSteps.Load(program, plan);
            L("=== loaded " + ShareMethods.currentProgramData.RoomProductDtoList.Count);
            foreach (var go in Object.FindObjectsOfType<GameObject>()) if (go.name.StartsWith("pro-") || go.name.StartsWith("wall-") || go.name.StartsWith("room-")) L("obj " + go.name + " tag=" + go.tag);
        }
    }
}
