/*
 * Both tests run against the Updater.exe and CyleBex.exe that sit in the test output folder. The
 * theory builds a temporary folder of shell scripts named as launcher executables, runs
 * Updater.exe under mono with that folder as working directory, then checks which script was
 * started, what CyleBex.exe now holds and that Launcher_Update.exe is gone. The fact loads
 * CyleBex.exe by reflection and checks its Updater resource against the built Updater.exe byte for
 * byte.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

public class SelfUpdateTests
{
    static readonly string Built = System.AppDomain.CurrentDomain.BaseDirectory;

    // A stand-in launcher: a script that writes its name to a marker file when it is started.
    static byte[] Launcher(string dir, string file, string name)
    {
        string path = Path.Combine(dir, file);
        // The script writes its name into a file called started in the same folder, which is how
        // the test learns which launcher ran.
        File.WriteAllText(path, "#!/bin/sh\necho " + name + " > '" + Path.Combine(dir, "started") + "'\n");
        Process.Start("chmod", "+x '" + path + "'").WaitForExit();
        return File.ReadAllBytes(path);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void UpdaterReplacesAndRestartsTheLauncher(bool updateWaiting)
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        // expected ends up as the bytes CyleBex.exe must hold afterwards: the new script when an
        // update waits, otherwise the untouched old one.
        byte[] expected = Launcher(dir, "CyleBex.exe", "old");
        if (updateWaiting)
            expected = Launcher(dir, "Launcher_Update.exe", "new");

        var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Built, "Updater.exe") + "\"") { WorkingDirectory = dir, UseShellExecute = false };
        using (Process updater = Process.Start(start))
            Assert.True(updater.WaitForExit(30000));
        string marker = Path.Combine(dir, "started");
        // Polls up to 100 times at 100 ms, about ten seconds, so the check tolerates the marker
        // appearing after the updater has exited.
        for (int i = 0; i < 100 && !File.Exists(marker); i++)
            Thread.Sleep(100);

        // If the marker never appeared, ReadAllText throws and the test fails there.
        Assert.Equal(updateWaiting ? "new" : "old", File.ReadAllText(marker).Trim());
        Assert.Equal(expected, File.ReadAllBytes(Path.Combine(dir, "CyleBex.exe")));
        Assert.False(File.Exists(Path.Combine(dir, "Launcher_Update.exe")));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void LauncherCarriesTheUpdaterItWrites()
    {
        Assembly launcher = Assembly.LoadFrom(Path.Combine(Built, "CyleBex.exe"));
        // Passing true makes GetType throw if the resource class is missing, instead of returning
        // null.
        PropertyInfo updater = launcher.GetType("MilaVik.Properties.Resources", true)
            .GetProperty("Updater", BindingFlags.Static | BindingFlags.NonPublic);

        Assert.Equal(File.ReadAllBytes(Path.Combine(Built, "Updater.exe")), (byte[])updater.GetValue(null));
    }
}
