/*
 * Runs a patching launcher window. On initialization it checks for a pending self-update. A
 * background worker then compares the patch count stored in the registry with the number of lines
 * in the server's version list, and downloads, extracts and counts each missing patch in turn. The
 * registry number is also the index of the next line to fetch, so each applied patch must raise it
 * by one for the loop to end. When the local number is ahead of the list, the count is reset to
 * zero and the launcher restarts itself. Sign-in is a separate user action that trades credentials
 * for a token and starts Adonis.exe with it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Security.Cryptography;
using MilaVik.Properties;
using SharpCompress.Archives;
using SharpCompress.Common;
using SharpCompress.Readers;

namespace MilaVik
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Both addresses are built once from the Server setting; file names read from the version
        /// list are appended to the data folder address.
        /// </summary>
        private string versionAddress = "http://" + Settings.Default.Server + "/patches/version.txt";
        private string patchAddress = "http://" + Settings.Default.Server + "/patches/data/";

        /// <summary>
        /// Directory of the running executable with a trailing backslash, so file names can be
        /// appended directly.
        /// </summary>
        private string localPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";

        /// <summary>
        /// Runs the patch pass off the UI thread; its handlers are attached in Window_Initialized.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker();

        public MainWindow()
        {
            InitializeComponent();
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!(version() > checkUpdates()))
            {
                while (version() < checkUpdates())
                {
                    downloadUpdate(version());
                }
            }
            else
            {
                // The local count is above the list length; this runs on the UI thread because
                // remindBtn_Click shuts the application down.
                Dispatcher.Invoke(new Action(() => remindBtn_Click(sender, null)));
            }
        }

        /// <summary>
        /// Shows the percentage passed to ReportProgress; the status text is set again on every
        /// report.
        /// </summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            flowLbl.Dispatcher.BeginInvoke(new Action(delegate()
            {
                flowLbl.Content = e.ProgressPercentage + "%";
            }));
            statusLbl.Dispatcher.BeginInvoke(new Action(() => statusLbl.Content = "Downloading patch..."));
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error is set when downloadUpdate rethrows, so a failed patch shows the failure
            // text here.
            statusLbl.Dispatcher.BeginInvoke(new Action(() => statusLbl.Content = e.Error == null ? "Patch check completed" : "Patch check failed"));
            // Checked again because a patch just applied may have delivered Launcher_Update.exe,
            // in which case the launcher hands off and exits.
            Patch.LauncherUpdate();
            // Sign-in is enabled only once the patch pass has ended, whether it succeeded or
            // failed.
            signInBtn.IsEnabled = true;
            flowLbl.Dispatcher.BeginInvoke(new Action(() => flowLbl.Visibility = Visibility.Hidden));
        }

        private int checkUpdates()
        {
            // Each line of the remote list counts as one patch, so the line count is the latest
            // version number; an empty list gives 0.
            int lines = 0;
            using (StreamReader sr = new StreamReader(new WebClient().OpenRead(versionAddress)))
                while (sr.ReadLine() != null)
                    lines++;

            return lines;
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            App.Current.Shutdown();
        }

        public string ConvertMD5(string Information)
        {
            // Returns the 16-byte MD5 of the UTF-8 text as 32 lowercase hex characters; "x2" pads
            // single digits, so byte 0x0A becomes "0a".
            MD5 md5 = MD5.Create();
            Byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Information));
            StringBuilder hex = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                hex.Append(hash[i].ToString("x2"));
            }

            return hex.ToString();
        }

        public void downloadUpdate(int downloadPatch)
        {
            // The argument is the current local version, which is the zero-based line index of the
            // next patch.
            string patchName = GetPatch(downloadPatch);

            string Url = patchAddress + patchName;
            string updatePath = localPath + patchName;
            try
            {
                var uri = new Uri(Url);
                var webClient = new WebClient();

                // This request is used only to read ContentLength for the percentage; the body is
                // fetched again through webClient.
                var webResponse = WebRequest.Create(uri).GetResponse();
                webResponse.Close(); // close the connection
                long maxFileByte = webResponse.ContentLength; 
                long readByte = 0;
                using (var streamRead = webClient.OpenRead(uri))
                using (var streamWrite = new FileStream(updatePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    int bytesSize = 0;
                    // Copies in 1 KB chunks. Example: a 4096-byte patch reports 25, 50, 75 and 100
                    // percent.
                    var downByteArray = new byte[1024];

                    while ((bytesSize = streamRead.Read(downByteArray, 0, downByteArray.Length)) > 0)
                    {
                        streamWrite.Write(downByteArray, 0, bytesSize);
                        readByte = readByte + bytesSize;
                        int progressPercentage = (int)(((double)readByte / maxFileByte) * 100);
                        bw.ReportProgress(progressPercentage);
                    }
                }

                // UnRar
                UnRar(updatePath);
                // The archive is deleted only after all of its entries have been written.
                RemoveRar(updatePath);

                // Update version in regedit
                updateVersion(version());
            }
            catch (Exception ex)
            {
                // Any failure is shown and then rethrown, so the worker ends with e.Error set and
                // the loop stops before the registry version is raised.
                MessageBox.Show(ex.ToString());
                throw;
            }
        }

        private string GetPatch(int version)
        {
            string patch;
            using (StreamReader sr = new StreamReader(new WebClient().OpenRead(versionAddress)))
            {
                for (int i = 0; i < version; i++) sr.ReadLine();
                // Skips as many lines as the version number, reads the next one and drops its
                // first two characters to get the file name.
                patch = sr.ReadLine().Substring(2);
            }

            return patch;
        }

        private void Label_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void minBtn_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void passwordTxt_GotFocus_1(object sender, RoutedEventArgs e)
        {
            // The literal "PASSWORD" is the placeholder, so it is cleared on focus as if the box
            // were empty.
            if (passwordTxt.Password == "PASSWORD")
            {
                passwordTxt.Password = "";
            }
        }

        private void passwordTxt_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty box gets the placeholder back.
            if (!(passwordTxt.Password.Length > 0))
            {
                passwordTxt.Password = "PASSWORD";
            }
        }

        private void registerBtn_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://" + Settings.Default.Server + "/register/");
        }

        private void remindBtn_Click(object sender, RoutedEventArgs e)
        {
            // Zero makes the next run fetch every patch from the first line of the list; a new
            // instance is started before this one exits.
            Regedit.Write(0); //Reset Version
            Process.Start(App.ResourceAssembly.Location);
            App.Current.Shutdown();
        }

        private void RemoveRar(string patch)
        {
            if (File.Exists(patch))
            {
                File.Delete(patch);
            }
        }

        private void signInBtn_Click(object sender, RoutedEventArgs e)
        {
            string username = usernameTxt.Text.Trim();
            string password = passwordTxt.Password.Trim();

            WebClient wClient = new WebClient();
            // Credentials are URL-escaped into the query. The reply is split on '#': "success"
            // followed by a token, or otherwise a first part that is shown as a message.
            string result = wClient.DownloadString("http://" + Settings.Default.Server + "/patches/login.php?username=" + Uri.EscapeDataString(username) + "&password=" + Uri.EscapeDataString(password));
            string[] parts = result.Split('#');

            if (parts[0] != "success")
            {
                MessageBox.Show(parts[0]);
            }
            else
            {
                if (!File.Exists(localPath + "Adonis.exe"))
                {
                    MessageBox.Show("Cannot find the file specified.");
                    App.Current.Shutdown();
                }
                else
                {
                    // The token goes to Adonis.exe in the launcher's folder; {0} is the token and
                    // {1} the server address, which also forms the store URL.
                    ProcessStartInfo startInfo = new ProcessStartInfo(localPath + "Adonis.exe", String.Format("-osk_server {1} -osk_token {0} -osk_store http://{1}/store/", parts[1], Settings.Default.Server)) { UseShellExecute = false };
                    Process adonis = new Process() { StartInfo = startInfo };
                    adonis.Start();
                    App.Current.Shutdown();
                }
            }

        }

        private void UnRar(string patch)
        {
            // ArchiveFactory chooses the reader from the file's content. Entries are written under
            // the executable's directory with their archive paths kept and existing files
            // replaced.
            using (var archive = ArchiveFactory.Open(patch))
            {
                foreach (var entry in archive.Entries)
                {
                    // Directory
                    if (entry.IsDirectory)
                    {
                        continue;
                    }

                    // Show Files On Screen
                    statusLbl.Dispatcher.BeginInvoke(new Action(() => statusLbl.Content = "Applying: " + entry.Key));

                    // Write file to directory 
                    entry.WriteToDirectory(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
                }
            }
        }
        
        public void updateVersion(int update)
        {
            // Stores one more than the given version, so passing the current value marks the next
            // line of the list as pending.
            update++;
            Regedit.Write(update);
        }

        private void usernameTxt_GotFocus(object sender, RoutedEventArgs e)
        {
            if (usernameTxt.Text == "USERNAME")
            {
                usernameTxt.Text = "";
            }
        }

        private void usernameTxt_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!(usernameTxt.Text.Length > 0))
            {
                usernameTxt.Text = "USERNAME";
            }
        }

        /// <summary>
        /// Returns zero when the registry value has never been written.
        /// </summary>
        private int version()
        {
            return Regedit.Read();
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            // Removes the helper left by a previous self-update; this path and those in Patch are
            // relative to the working directory, not localPath.
            if (File.Exists("Updater.exe"))
            {
                File.Delete("Updater.exe");
            }
            // Self-update is checked before any patch work starts.
            Patch.LauncherUpdate();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            // Must be true before the worker calls ReportProgress, which otherwise throws
            // InvalidOperationException.
            bw.WorkerReportsProgress = true;
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }
    }
}
