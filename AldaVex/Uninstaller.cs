/*
 * Removes the AldeRen installation for the current user after a Yes/No confirmation. It ends
 * running AldeRen processes, deletes the desktop shortcut, the Start Menu folder and the Run and
 * Uninstall registry entries, then starts a hidden cmd that deletes this program's own folder. Any
 * exception outside the per-process kill loop skips the remaining steps and reports the error.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AldaVex
{
    internal static class Uninstaller
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            DialogResult res = MessageBox.Show("Are you sure you want to completely remove AldeRen and all of its components from your computer?",
                "AldeRen Uninstall", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Any answer other than Yes exits before anything is touched.
            if (res != DialogResult.Yes)
                return;

            try
            {
                foreach (Process p in Process.GetProcessesByName("AldeRen"))
                {
                    // Each kill has its own try, so a process that has already exited or can't be
                    // ended doesn't stop the uninstall.
                    try
                    {
                        p.Kill();
                        // Waiting up to two seconds lets the killed process release its files
                        // before the folders are deleted.
                        p.WaitForExit(2000);
                    }
                    catch { }
                }

                // Remove Shortcuts
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                string desktopShortcut = Path.Combine(desktop, "AldeRen.lnk");
                if (File.Exists(desktopShortcut))
                    File.Delete(desktopShortcut);

                string programs = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                string startMenuFolder = Path.Combine(programs, "AldeRen");
                // The recursive delete removes the folder along with every shortcut inside it.
                if (Directory.Exists(startMenuFolder))
                    Directory.Delete(startMenuFolder, true);

                // Remove from Windows Startup
                using (RegistryKey runKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true))
                {
                    if (runKey != null && runKey.GetValue("AldeRen") != null)
                        runKey.DeleteValue("AldeRen", false);
                }

                // Remove Uninstall entry
                using (RegistryKey uninstKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", true))
                {
                    // Passing false lets this succeed quietly when the AldeRen subkey is already
                    // gone.
                    if (uninstKey != null)
                        uninstKey.DeleteSubKeyTree("AldeRen", false);
                }

                // Self-delete app folder
                string appDir = AppDomain.CurrentDomain.BaseDirectory;
                // The two-second timeout gives this process time to exit, so its executable no
                // longer locks the folder that rmdir removes.
                string cmdArgs = string.Format("/c timeout /t 2 & rmdir /s /q \"{0}\"", appDir);
                ProcessStartInfo info = new ProcessStartInfo("cmd.exe", cmdArgs);
                info.WindowStyle = ProcessWindowStyle.Hidden;
                info.CreateNoWindow = true;

                // The success message is shown before cmd starts waiting, so the folder is removed
                // only after the user dismisses it and this process exits.
                MessageBox.Show("AldeRen has been successfully uninstalled from your computer.",
                    "AldeRen Uninstall", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Process.Start(info);
            }
            catch (Exception ex)
            {
                // Steps completed before the failure are not undone, and the app folder is left in
                // place.
                MessageBox.Show("Error during uninstall: " + ex.Message, "Uninstall Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
    }
}
