/*
 * Swaps a pending launcher update into place in the working directory, then starts the launcher,
 * or shows an error message if no launcher file exists.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace Updater
{
    class Program
    {
        static void Main(string[] args)
        {
            Thread.Sleep(1000);
            // The old executable is deleted only when an update exists, because File.Move throws
            // if the destination file is already there.
            if (File.Exists("CyleBex.exe") && File.Exists("Launcher_Update.exe"))
            {
                File.Delete("CyleBex.exe");
            }
            if (File.Exists("Launcher_Update.exe"))
            {
                File.Move("Launcher_Update.exe", "CyleBex.exe");
            }
            Console.WriteLine("Starting launcher");
            Thread.Sleep(10);
            if (File.Exists("CyleBex.exe"))
            {
                Process.Start("CyleBex.exe");
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Can not find the file specified.");
                System.Windows.Forms.Application.Exit();
            }
        }
    }
}
