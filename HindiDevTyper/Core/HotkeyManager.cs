using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace HindiDevTyper.Core
{
    /// <summary>
    /// Registers the global Ctrl+Alt shortcuts on a hidden window and raises one event for each.
    /// </summary>
    public class HotkeyManager : NativeWindow, IDisposable
    {
        private const int WM_HOTKEY = 0x0312;
        private const uint MOD_ALT = 0x0001;
        private const uint MOD_CONTROL = 0x0002;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        public event Action OnConvertDevLysRequested;
        public event Action OnConvertMangalRequested;
        public event Action OnToggleModeRequested;
        public event Action OnToggleEngineRequested;
        public event Action OnOpenPadRequested;

        // The key of each shortcut; its index is the id it is registered under.
        private static readonly Keys[] ShortcutKeys = { Keys.D, Keys.M, Keys.T, Keys.H, Keys.P };

        public HotkeyManager()
        {
            CreateHandle(new CreateParams { Caption = string.Empty });
            for (int id = 0; id < ShortcutKeys.Length; id++)
            {
                RegisterHotKey(Handle, id, MOD_CONTROL | MOD_ALT, (uint)ShortcutKeys[id]);
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_HOTKEY)
            {
                switch (m.WParam.ToInt32())
                {
                    case 0: OnConvertDevLysRequested?.Invoke(); break;
                    case 1: OnConvertMangalRequested?.Invoke(); break;
                    case 2: OnToggleModeRequested?.Invoke(); break;
                    case 3: OnToggleEngineRequested?.Invoke(); break;
                    case 4: OnOpenPadRequested?.Invoke(); break;
                }
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Releases the shortcuts. The hidden window itself goes with the process.
        /// </summary>
        public void Dispose()
        {
            for (int id = 0; id < ShortcutKeys.Length; id++)
            {
                UnregisterHotKey(Handle, id);
            }
        }
    }
}
