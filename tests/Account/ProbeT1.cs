using System;
using UnityEngine;
using UnityEngine.UI;
using StandIn;
using Xunit;
using Xunit.Abstractions;

public class ProbeT1
{
    readonly ITestOutputHelper o;
    public ProbeT1(ITestOutputHelper o) { this.o = o; }

    static string Dump(Transform t, string ind = "")
    {
        var s = ind + t.name + (t.gameObject.activeSelf ? "" : " (off)") + " [";
        foreach (var c in t.GetComponents<Component>()) s += c.GetType().Name + ",";
        s += "]\n";
        foreach (Transform ch in t) s += Dump(ch, ind + "  ");
        return s;
    }

    [Fact]
    public void Probe()
    {
        using (var program = new ProgramHarness())
        {
            Application.logMessageReceived += (m, st, ty) => { if (ty == LogType.Exception && !m.Contains("FindWindow")) o.WriteLine(ty + ": " + m + "\n" + st); };
            program.Boot();
            string code = null;
            program.Server.ConsoleLine += l => { o.WriteLine("SRV " + l); };
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SignInPanel>(), 2000));
            var sign = ProgramHarness.Find<SignInPanel>();
            UIPointer.Type(sign.PhoneNumberField, "13800001111");
            o.WriteLine("testbtn " + sign.TestBtn.interactable);
            UIPointer.Click(sign.TestBtn);
            program.Frames(5);
            var perm = ProgramHarness.Find<GetPermissionPanel>();
            o.WriteLine(Dump(perm.transform));
            o.WriteLine(Dump(ProgramHarness.Find<CustomerIdentityPanel>().transform));
        }
    }
}
