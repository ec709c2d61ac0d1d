using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class UninstallerTests
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\AldeRen";
        private static readonly string Shortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "AldeRen.lnk");

        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "AldeRenUninstall");

        private static void Install()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Shortcut));
            File.WriteAllText(Shortcut, "");
            Registry.CurrentUser.CreateSubKey(RunKey).SetValue("AldeRen", Folder);
            Registry.CurrentUser.CreateSubKey(UninstallKey).SetValue("DisplayName", "AldeRen");
        }

        private static void NoteInstalled()
        {
            Driver.Note(string.Join(" ", File.Exists(Shortcut), Registry.CurrentUser.OpenSubKey(RunKey)?.GetValue("AldeRen") != null,
                Registry.CurrentUser.OpenSubKey(UninstallKey) != null, Directory.Exists(Folder)));
        }

        private static bool _waited;

        /// <summary>
        /// Answers the uninstaller's boxes as a slow user: Yes to the question, then more than
        /// cmd's two seconds on the success box (the shortcut is gone by then), noting whether the
        /// folder is still there, before OK.
        /// </summary>
        private static void AnswerSlowly()
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            if (box == null) return;
            if (!File.Exists(Shortcut) && !_waited)
            {
                _waited = true;
                Thread.Sleep(3000);
                Driver.Note(box.Text + " " + Directory.Exists(Folder));
            }
            box.DialogResult = File.Exists(Shortcut) ? DialogResult.Yes : DialogResult.OK;
        }

        [Fact]
        public void NoLeavesEverythingAndYesRemovesItAllWithItsOwnFolder()
        {
            Driver.Run(null, null, DialogResult.None, Install);
            Assert.Equal(new[] { "AldeRen Uninstall" }, Driver.Run(Folder, "AldaVex.exe", DialogResult.No));
            Assert.Equal(new[] { "True True True True" }, Driver.Run(null, null, DialogResult.None, NoteInstalled));

            // The uninstaller hands the removal of its folder to cmd.exe, which waits for it to exit.
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            // A user slow to dismiss the success box finds the folder still there.
            string[] notes = Driver.Run(Folder, "AldaVex.exe", DialogResult.None,
                () => new System.Windows.Forms.Timer { Interval = 50, Enabled = true }.Tick += (s, e) => AnswerSlowly());
            Assert.Equal(new[] { "AldeRen Uninstall", "AldeRen Uninstall True" }, notes.Distinct().OrderBy(note => note, StringComparer.Ordinal));
            for (int i = 0; i < 50 && Directory.Exists(Folder); i++) Thread.Sleep(200);
            Assert.Equal(new[] { "False False False False" }, Driver.Run(null, null, DialogResult.None, NoteInstalled));
        }
    }
}
