/*
 * Hands the launcher over to an embedded updater when Launcher_Update.exe exists in the working
 * directory: it writes the Updater resource to Updater.exe, starts it and shuts down.
 */
using System.IO;
using System.Diagnostics;
using System.Windows;
using MilaVik.Properties;

namespace MilaVik
{
    class Patch
    {
        public Patch()
        {

        }

        public static void LauncherUpdate() //self update
        {
            if (File.Exists("Launcher_Update.exe"))
            {
                File.WriteAllBytes("Updater.exe", Resources.Updater);
                System.Threading.Thread.Sleep(100);
                Process.Start("Updater.exe");
                App.Current.Shutdown();
            }
        }
    }
}
