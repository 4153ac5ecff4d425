/*
 * Runs ProcessEnd.exe under mono against throwaway processes and xmessage windows, then checks
 * which of them ended. Each helper goes through Start, which records the process in started so
 * Dispose can kill any survivor. xdotool blocks until a window appears and presses Return in
 * message boxes the program shows. pendmsg.txt sits beside the exe and switches on extra message
 * boxes.
 */
using System.Diagnostics;
using Xunit;

// Runs the built ProcessEnd.exe under mono as a user would; one class, so the tests share the
// exe's folder and the X display one at a time.
public class ProcessEndTests : IDisposable
{
    static readonly string ExeDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src/bin/Debug/net48"));
    static readonly string PendMsg = Path.Combine(ExeDir, "pendmsg.txt");
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own folder and its own
    /// Dispose.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory().FullName;
    readonly List<Process> started = new();

    Process Start(string file, params string[] args)
    {
        var info = new ProcessStartInfo(file, args);
        // Children such as mono inherit this variable from the started process.
        info.Environment["MONO_IOMAP"] = "all";
        var p = Process.Start(info)!;
        started.Add(p);
        return p;
    }

    // A process "named" name: a copy of /bin/sleep saved under that name.
    Process Named(string name)
    {
        string path = Path.Combine(dir, name);
        // The process name comes from the file name, so a sleep copied as PeJob runs as PeJob.
        File.Copy("/bin/sleep", path, true);
        return Start(path, "60");
    }

    Process Window(string title)
    {
        var p = Start("xmessage", "-title", title, "text");
        // With --sync the search waits until the window exists, and the ^…$ anchors keep PeReport
        // from matching a longer title.
        Xdo("search", "--sync", "--name", $"^{title}$");
        return p;
    }

    /// <summary>
    /// The 10-second wait is the only bound on a --sync search that never finds its window.
    /// </summary>
    void Xdo(params string[] args) => Assert.True(Start("xdotool", args).WaitForExit(10000));

    // Presses Return once a message box with that title is shown.
    void Answer(string title)
    {
        Xdo("search", "--sync", "--onlyvisible", "--name", title);
        Xdo("key", "Return");
    }

    Process Run(params string[] args) => Start("mono", [Path.Combine(ExeDir, "ProcessEnd.exe"), .. args]);

    static bool Ended(Process p) => p.WaitForExit(10000);

    public void Dispose()
    {
        // Deleting pendmsg.txt first keeps a Diagnostics run from affecting the next test.
        File.Delete(PendMsg);
        foreach (var p in started)
            if (!p.HasExited) p.Kill();
        Directory.Delete(dir, true);
    }

    [Fact]
    public void TwoArguments_CloseTheTitledWindowAndEndBothNames()
    {
        Process debug = Named("PeJob.vshost"), plain = Named("PeJob"), other = Named("PeOther");
        Process titled = Window("PeReport"), untitled = Window("PeKeep");
        var clock = Stopwatch.StartNew();
        Assert.True(Ended(Run("PeReport", "PeJob.vshost")));
        // Ending a window and two processes takes the program at least three seconds.
        Assert.True(clock.ElapsedMilliseconds >= 3000);
        Assert.True(Ended(titled) && Ended(debug) && Ended(plain));
        Assert.False(other.HasExited || untitled.HasExited);
    }

    [Fact]
    public void TwoArguments_AnUnresponsiveWindowDoesNotStopTheKill()
    {
        Process job = Named("PeJob"), stuck = Window("PeStuck");
        // SIGSTOP freezes xmessage so it cannot answer the close request.
        Assert.True(Ended(Start("kill", "-STOP", stuck.Id.ToString())));
        Assert.True(Ended(Run("PeStuck", "PeJob")));
        Assert.True(Ended(job));
    }

    [Fact]
    public void TestWord_EndsTheFixedNames()
    {
        Process debug = Named("LawXml.vshost"), plain = Named("LawXml");
        Assert.True(Ended(Run("test1360")));
        Assert.True(Ended(debug) && Ended(plain));
    }

    [Theory]
    [InlineData()]
    [InlineData("PeLone")]
    public void Refusal_ShowsTheMessageAndEndsNothing(params string[] args)
    {
        Process lone = Named("PeLone"), run = Run(args);
        Answer("^OK$");
        Assert.True(Ended(run));
        Assert.False(lone.HasExited);
    }

    [Fact]
    public void Diagnostics_OnlyForExactlyOne()
    {
        File.WriteAllText(PendMsg, "1");
        var run = Run("PeNoWindow", "PeNoProcess");
        Answer("^0$");
        Answer("^FindWindow$");
        Assert.True(Ended(run));
        // With a trailing newline no box appears, so the run must end without any Answer.
        File.WriteAllText(PendMsg, "1\n");
        Assert.True(Ended(Run("PeNoWindow", "PeNoProcess")));
    }
}
