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

    [Fact]
    public void Probe()
    {
        using (var program = new ProgramHarness())
        {
            Application.logMessageReceived += (m, st, ty) => { if (ty != LogType.Log && !m.Contains("FindWindow")) System.IO.File.AppendAllText("/tmp/t1-log.txt", ty + ": " + m + "\n" + st + "\n"); };
            program.Boot();
            program.Server.ConsoleLine += l => { o.WriteLine("SRV " + l); };
            int id = AccountSteps.SignIn(program);
            o.WriteLine("id " + id);
        }
    }
}
