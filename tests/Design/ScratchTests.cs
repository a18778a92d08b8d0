using Xunit;
using StandIn;
using UnityEngine;
public class DesignScratchTests
{
    static void L(string s) { System.IO.File.AppendAllText("/tmp/t3-log.txt", s + "\n"); }
    [Fact]
    public void Scratch()
    {
        L("start");
        using (var program = new ProgramHarness().Boot())
        {
            L("booted");
            program.Frames(2); if (PCExampleClass.current != null) Object.DestroyImmediate(PCExampleClass.current.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SignInPanel>(), 2000));
            ZFTools.PersonIdentity = CustomerIdentity.YeZhu;
            Application.logMessageReceived += (c, st, t) => { if (c.StartsWith("HandleLog")) return; L(t + ": " + c + "\n" + st); };
            PCController.pcController.BeginNewDesign();
            L("begun");
            int n = 0;
            bool ok = program.RunUntil(() => { L("frame " + (n++) + " " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); return ProgramHarness.Shown<DrawWayPanel>(); }, 3000);
            L("drawway " + ok);
            Assert.True(ok);
            var way = ProgramHarness.Find<DrawWayPanel>();
            DesignSteps.FreeDraw(program, way);
            L("data " + (ShareMethods.currentProgramData != null));
        }
    }
}
