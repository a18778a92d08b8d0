using System;
using System.IO;
using StandIn;
using StandInServer;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the program as the start joins it: a fresh data folder, the web service stand-in on a
/// free port (the code's host name mapped to it), the start's scene builders, and frames stepped
/// until a condition holds.
/// </summary>
public sealed class ProgramHarness : IDisposable
{
    public readonly string Folder;
    public readonly StandInServer.Service Server;

    public ProgramHarness(bool withServer = true)
    {
        Folder = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("STANDIN_DATA", Path.Combine(Folder, "client"));
        Engine.Reset();
        ModuleState.Reset();
        if (withServer)
        {
            Server = StandInServer.Service.Start(0, Path.Combine(Folder, "server"));
            WebHosts.Map("api.service.example", "127.0.0.1:" + Server.Port);
        }
        else
        {
            WebHosts.Map("api.service.example", "127.0.0.1:" + FreePort());
        }
    }

    /// <summary>
    /// Registers the start's scenes and loads the first one. The program's crash reporter
    /// (PCExampleClass) uploads a diagnosis and kills its own process on the first logged error;
    /// a test host must not be killed, so it is switched off (its OnDisable unhooks it) as each
    /// scene loads: a fault then fails its own test. A test of the reporter itself keeps it.
    /// </summary>
    public ProgramHarness Boot(bool keepCrashReporter = false)
    {
        SaveRenderSteps.FreshStatics();       // as a fresh process starts, whatever an earlier test left
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= QuietCrashReporter;
        if (!keepCrashReporter) UnityEngine.SceneManagement.SceneManager.sceneLoaded += QuietCrashReporter;
        ProgramStart.StartScenes.Boot();
        return this;
    }

    static void QuietCrashReporter(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        var reporter = Find<PCExampleClass>();
        if (reporter != null) reporter.enabled = false;
    }

    /// <summary>Steps frames (letting web replies arrive) until done() holds; false when maxFrames run out.</summary>
    public bool RunUntil(Func<bool> done, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done()) return true;
            Engine.Step();
            if (WebHosts.InFlight > 0) WebHosts.WaitForResponses(2000);
        }
        return done();
    }

    public void Frames(int n) { RunUntil(() => false, n); }

    /// <summary>The first component of type T in the loaded scenes or kept across loads (active or not), or null.</summary>
    public static T Find<T>() where T : Component
    {
        var scenes = new System.Collections.Generic.List<UnityEngine.SceneManagement.Scene>();
        for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
            scenes.Add(UnityEngine.SceneManagement.SceneManager.GetSceneAt(i));
        if (PCController.pcController != null) scenes.Add(PCController.pcController.gameObject.scene);
        foreach (var scene in scenes)
            foreach (var root in scene.GetRootGameObjects())
            {
                var found = root.GetComponentInChildren<T>(true);
                if (found != null) return found;
            }
        return null;
    }

    /// <summary>Whether a component of type T is shown (its object active in the hierarchy).</summary>
    public static bool Shown<T>() where T : Component
    {
        var c = Find<T>();
        return c != null && c.gameObject.activeInHierarchy;
    }

    static int FreePort()
    {
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int p = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    public void Dispose()
    {
        if (Server != null) Server.Stop();
        Engine.Reset();
        ModuleState.Reset();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
