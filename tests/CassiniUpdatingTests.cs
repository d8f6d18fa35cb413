/*
 * Runs the installers and the updater as separate Mono processes against a service setup built in
 * a fresh temp folder for each test, then checks the event log, the service state file and the
 * executables on disk. Each test first calls MakeService, or only creates the folder, and then
 * Run. Run points the child's registry, service state and event log at subfolders of that folder
 * through environment variables, so tests never see each other's state. Dispose removes the
 * folder. AssertUpdated holds what a full update must leave: three log messages in order, a
 * Running service, and each executable replaced with its old content kept in a timestamped backup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace WebReports2.Tests
{
  // Jobs 27-29: the installers under Mono's installutil and the Cassini updater, against the
  // "installed Cassini service" made by stubs/cassini-service.sh in a fresh temp folder.
  public class CassiniUpdatingTests : IDisposable
  {
    /// <summary>
    /// FailedCopyIsNotReportedAsUpdated leaves the second entry out of its setup folder, so the
    /// order of these two names matters.
    /// </summary>
    static readonly string[] Exes = { "UltiDevCassinWebServer2.exe", "UltiDevCassinWebServer2a.exe" };
    const string InstallUtil = "/usr/lib/mono/4.5/installutil.exe";
    /// <summary>
    /// A new GUID per instance gives each test its own folder, so registry, state and log files are
    /// never shared between tests.
    /// </summary>
    readonly string tmp = Path.Combine(Path.GetTempPath(), "cassini-" + Guid.NewGuid().ToString("N"));
    string Cassini { get { return Path.Combine(tmp, "Cassini Web"); } }

    public void Dispose() { if (Directory.Exists(tmp)) Directory.Delete(tmp, true); }

    static string Root()
    {
      var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
      while (!Directory.Exists(Path.Combine(d.FullName, ".ci")) && !Directory.Exists(Path.Combine(d.FullName, "WebReports2")))
        d = d.Parent;
      return d.FullName;
    }

    // Runs a program with the registry, service state and event log of this test's folder.
    string Run(string dir, string file, string args)
    {
      // dir is joined to the repository root, but Path.Combine keeps a rooted second argument as
      // given, so an absolute folder such as the setup copy also works.
      var psi = new ProcessStartInfo(file, args)
      {
        WorkingDirectory = Path.Combine(Root(), dir), UseShellExecute = false, RedirectStandardOutput = true
      };
      // The variables below send the child's registry, service state and event log into this
      // test's folder.
      psi.EnvironmentVariables["MONO_IOMAP"] = "all";
      psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(tmp, "reg");
      psi.EnvironmentVariables["SERVICE_STATE_DIR"] = Path.Combine(tmp, "state");
      psi.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(tmp, "evlog");
      using (var p = Process.Start(psi))
      {
        // The output is read to the end before waiting for exit, so a child that fills the pipe
        // cannot block while the test waits.
        string output = p.StandardOutput.ReadToEnd();
        Assert.True(p.WaitForExit(60000), file + " " + args + " did not end");
        Assert.Equal(0, p.ExitCode);
        return output;
      }
    }

    void MakeService(bool registryKey)
    {
      Directory.CreateDirectory(tmp);
      // The folder is quoted because its name contains a space, and the script path is relative to
      // the root used as the working directory.
      Run(".", "bash", string.Format("stubs/cassini-service.sh \"{0}\"", Cassini));
      // Removing the registry folder the script created leaves an installed service without its
      // registry key.
      if (!registryKey) Directory.Delete(Path.Combine(tmp, "reg"), true);
    }

    // Messages of Mono's local event log: Application/<n>.log, the message is the last line.
    string[] EventLog()
    {
      // Files are sorted by their number, so 10.log comes after 9.log, which a string sort would
      // not give; trailing NULs and spaces are cut from each message.
      return Directory.GetFiles(Path.Combine(tmp, "evlog", "Application"), "*.log")
        .OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f)))
        .Select(f => File.ReadAllLines(f).Last().TrimEnd('\0', ' ')).ToArray();
    }

    string ServiceStatus()
    {
      // Reads the raw file, so a pending status is returned as written, without the switch to
      // Stopped or Running that reading ServiceController.Status makes after half a second.
      return File.ReadAllText(Path.Combine(tmp, "state", "UltiDev Cassini Web Server for ASP.NET 2.0")).Trim();
    }

    void AssertUpdated()
    {
      Assert.Equal(new[] { "Cassini Web Server service is stopped", "Cassini Web Server service is updated",
        "Cassini Web Server service is started" }, EventLog());
      Assert.Equal("Running", ServiceStatus());
      foreach (var exe in Exes)
      {
        Assert.Contains("the new", File.ReadAllText(Path.Combine(Cassini, exe)));
        // Single fails when there is no backup or more than one.
        var backup = Directory.GetFiles(Cassini, "backup-*-" + exe).Single();
        // The backup name carries the time as year-month-day hours-minutes-seconds between
        // "backup-" and the executable name.
        Assert.Matches(@"backup-\d{4}-\d\d-\d\d \d\d-\d\d-\d\d-", Path.GetFileName(backup));
        Assert.Contains("the old", File.ReadAllText(backup));
      }
    }

    [Theory]
    [InlineData("Running")]
    [InlineData("Stopped")]
    public void InstallutilCommitUpdatesCassini(string statusBefore)
    {
      MakeService(true);
      // Overwrites the status the script set, so the update is tried from both a running and a
      // stopped service.
      File.WriteAllText(Path.Combine(tmp, "state", "UltiDev Cassini Web Server for ASP.NET 2.0"), statusBefore);
      Assert.Contains("OnCommitted", Run("CassiniUpdatingTo32/src/bin", "mono", InstallUtil + " CassiniUpdatingTo32.dll"));
      AssertUpdated();
    }

    [Fact]
    public void MissingRegistryKeyLogsErrorAndTouchesNothing()
    {
      MakeService(false);
      Run("CassiniUpdatingTo32/src/bin", "mono", InstallUtil + " CassiniUpdatingTo32.dll");
      var log = EventLog();
      // Only the stop message and the exception text are logged; the update halts after the stop.
      Assert.Equal(2, log.Length);
      Assert.Equal("Cassini Web Server service is stopped", log[0]);
      Assert.Contains("Object reference", log[1]);
      // The folder must still hold just the two old executables, compared in ordinal order with no
      // backups added.
      Assert.Equal(Exes, Directory.GetFiles(Cassini).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
      Assert.All(Exes, exe => Assert.Contains("the old", File.ReadAllText(Path.Combine(Cassini, exe))));
    }

    // A copy of the built installer without the new UltiDevCassinWebServer2a.exe: its copy fails after the old
    // one was moved to its backup name, so the update stops there and the service is not started.
    [Fact]
    public void FailedCopyIsNotReportedAsUpdated()
    {
      MakeService(true);
      string setup = Path.Combine(tmp, "setup");
      Directory.CreateDirectory(setup);
      // Copies every built file except the second executable, so the installer has nothing to copy
      // for it.
      foreach (var f in Directory.GetFiles(Path.Combine(Root(), "CassiniUpdatingTo32/src/bin")).Where(f => !f.EndsWith(Exes[1])))
        File.Copy(f, Path.Combine(setup, Path.GetFileName(f)));
      Run(setup, "mono", InstallUtil + " CassiniUpdatingTo32.dll");
      var log = EventLog();
      Assert.Equal(2, log.Length);
      Assert.Equal("Cassini Web Server service is stopped", log[0]);
      Assert.Contains(Exes[1], log[1]);
      // The service stays Stopped because the update ends before its start step.
      Assert.Equal("Stopped", ServiceStatus());
    }

    [Fact]
    public void TestCassiniUpdatingExeUpdatesCassini()
    {
      MakeService(true);
      Run("WebReports2/src/TestCassiniUpdating/bin", "mono", "TestCassiniUpdating.exe");
      AssertUpdated();
    }

    [Fact]
    public void WebReportsInstallerInstallsAndCommits()
    {
      // Only the folder is needed; this installer is checked by the names it prints, not through a
      // service.
      Directory.CreateDirectory(tmp);
      string output = Run("WebReports2/src/bin", "mono", InstallUtil + " WebReports2.dll");
      Assert.Contains("OnAfterInstall", output);
      Assert.Contains("OnCommitted", output);
    }
  }
}
