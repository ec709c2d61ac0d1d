/*
 * Starts the tray-resident typing tool as a single instance and wires its parts together. Main
 * first takes a named system-wide mutex, then builds the floating HUD and the quick-type pad. Next
 * it creates the keyboard hook, hotkey manager and tray icon, connects hotkey and HUD events to
 * conversion, configuration and window actions, and runs a message loop with no main form.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using HindiDevTyper.UI;
using HindiDevTyper.Core;

namespace HindiDevTyper
{
    static class Program
    {
        private const string MUTEX_ID = "Global\\AldeRenSingleInstanceMutex";

        [STAThread]
        static void Main()
        {
            bool createdNew;
            // The "Global\" prefix makes the name visible across all sessions on the machine, and
            // createdNew is false when another process already holds it. The using keeps the mutex
            // alive and owned for the whole run.
            using (Mutex mutex = new Mutex(true, MUTEX_ID, out createdNew))
            {
                if (!createdNew)
                {
                    MessageBox.Show("AldeRen is already running! Look for the AldeRen icon in your Windows System Tray (bottom-right of taskbar).", "AldeRen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Both calls must come before any window is created;
                // SetCompatibleTextRenderingDefault throws if a window already exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                var floatingHUD = new FloatingHudForm();
                var quickTypePad = new QuickTypeForm();
                using (var hook = new KeyboardHook())
                using (var hotkeys = new HotkeyManager())
                using (var tray = new TrayIconManager(floatingHUD, quickTypePad))
                {
                    // Event Bindings
                    hotkeys.OnConvertDevLysRequested += () => InputInjector.ConvertActiveSelection(DevLysConverter.UnicodeToDevLys, "DevLys 010");
                    hotkeys.OnConvertMangalRequested += () => InputInjector.ConvertActiveSelection(DevLysConverter.DevLysToUnicode, "Mangal");
                    hotkeys.OnToggleModeRequested += () => AppConfig.ToggleMode();
                    hotkeys.OnToggleEngineRequested += () => AppConfig.ToggleEngineStatus();
                    // Shows the pad the first time, or brings it to the front if it is already
                    // open; the HUD handler below does the same.
                    hotkeys.OnOpenPadRequested += () =>
                    {
                        if (quickTypePad.Visible) quickTypePad.BringToFront();
                        else quickTypePad.Show();
                    };

                    floatingHUD.OnOpenPadClicked += () =>
                    {
                        if (quickTypePad.Visible) quickTypePad.BringToFront();
                        else quickTypePad.Show();
                    };

                    floatingHUD.OnAboutClicked += () =>
                    {
                        // The about dialog is modal and is disposed as soon as it closes.
                        using (var about = new AboutForm()) about.ShowDialog();
                    };

                    floatingHUD.Show();

                    // Running with no form keeps the loop alive after windows close. When it
                    // returns, the using blocks dispose the tray, hotkeys and hook in reverse
                    // order, then release the mutex.
                    Application.Run();
                }
            }
        }
    }
}
