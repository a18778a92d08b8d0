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
            program.Boot();
            L("booted");
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SignInPanel>(), 2000));
            L("signin");
        }
    }
}
