/*
 * Builds the notification-area icon and its right-click menu. From the menu the user can toggle
 * the typing engine, choose between the two output modes, show or hide the floating bar, open the
 * quick type window, view the about dialog or the shortcuts message, and exit. Engine and mode
 * clicks write to AppConfig through SetEngineStatus and SetMode, and AppConfig's change events
 * call UpdateMenuState, so check marks and the tooltip follow the shared configuration.
 * InitializeTray runs before the first UpdateMenuState call because that method reads the menu
 * items and the icon created there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HindiDevTyper.UI
{
    /// <summary>
    /// Manages the Windows System Tray icon and context menu of KeertiLipi.
    /// </summary>
    public class TrayIconManager : IDisposable
    {
        /// <summary>
        /// Created in InitializeTray and released by Dispose, which also nulls it so that a later
        /// Dispose call skips it.
        /// </summary>
        private NotifyIcon _notifyIcon;
        private ContextMenuStrip _contextMenu;
        private ToolStripMenuItem _itemEngineActive;
        private ToolStripMenuItem _itemModeDevlys;
        private ToolStripMenuItem _itemModeMangal;
        private ToolStripMenuItem _itemShowFloating;
        /// <summary>
        /// Both forms come from the caller; this class only shows, hides or raises them and never
        /// disposes them.
        /// </summary>
        private FloatingHudForm _hudForm;
        private QuickTypeForm _padForm;

        public TrayIconManager(FloatingHudForm hudForm, QuickTypeForm padForm)
        {
            _hudForm = hudForm;
            _padForm = padForm;

            InitializeTray();

            // Both handlers ignore their argument and re-read AppConfig, so after any change the
            // menu matches the stored state.
            AppConfig.OnModeChanged += mode => UpdateMenuState();
            AppConfig.OnEngineStatusChanged += enabled => UpdateMenuState();
            // Initial sync, because the items were created with default check states and text.
            UpdateMenuState();
        }

        private void InitializeTray()
        {
            _contextMenu = new ContextMenuStrip();
            _contextMenu.Font = new Font("Segoe UI", 9.5f);

            var itemBranding = new ToolStripMenuItem("KeertiLipi ✦");
            // Disabled, so the branding and byline rows are greyed and do nothing when clicked.
            itemBranding.Enabled = false;
            itemBranding.Font = new Font("Segoe UI", 10.0f, FontStyle.Bold);

            var itemByline = new ToolStripMenuItem("By Studio Nova with Love ❤️");
            itemByline.Enabled = false;
            itemByline.Font = new Font("Segoe UI", 8.5f, FontStyle.Italic);

            _itemEngineActive = new ToolStripMenuItem("Typing Assistant: ACTIVE");
            // CheckOnClick flips Checked before Click runs, so the handler passes the new state.
            // UpdateMenuState then writes the same value back and sets the ON/OFF text.
            _itemEngineActive.CheckOnClick = true;
            _itemEngineActive.Click += (s, e) => AppConfig.SetEngineStatus(_itemEngineActive.Checked);

            _itemModeDevlys = new ToolStripMenuItem("Mode: DevLys 010 (Legacy ANSI)");
            // The mode items are not CheckOnClick. Only UpdateMenuState sets their checks, and it
            // keeps exactly one of the two checked.
            _itemModeDevlys.Click += (s, e) => AppConfig.SetMode(OutputMode.DevLys010);

            _itemModeMangal = new ToolStripMenuItem("Mode: Mangal (Unicode)");
            _itemModeMangal.Click += (s, e) => AppConfig.SetMode(OutputMode.MangalUnicode);

            _itemShowFloating = new ToolStripMenuItem("Show Floating Bar");
            _itemShowFloating.CheckOnClick = true;
            // Starts checked. The icon's double-click handler later copies the form's actual
            // Visible value into it.
            _itemShowFloating.Checked = true;
            _itemShowFloating.Click += (s, e) =>
            {
                if (_itemShowFloating.Checked)
                    _hudForm.Show();
                else
                    _hudForm.Hide();
            };

            var itemPad = new ToolStripMenuItem("Open Quick Type Studio...");
            itemPad.Click += (s, e) =>
            {
                // A window that is already open is only brought to the front rather than shown
                // again.
                if (_padForm.Visible) { _padForm.BringToFront(); }
                else { _padForm.Show(); }
            };

            var itemAbout = new ToolStripMenuItem("ℹ About KeertiLipi & License...");
            itemAbout.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            itemAbout.Click += (s, e) =>
            {
                // ShowDialog blocks until the about window closes, and the using block then
                // disposes it, so each click builds a fresh form.
                using (var form = new AboutForm())
                {
                    form.ShowDialog();
                }
            };

            var itemShortcuts = new ToolStripMenuItem("Shortcuts Guide");
            itemShortcuts.Click += (s, e) =>
            {
                MessageBox.Show(
                    "KeertiLipi Global Shortcuts:\n\n" +
                    "• Ctrl + Alt + D : Convert selected text to DevLys 010\n" +
                    "• Ctrl + Alt + M : Convert selected text to Mangal (Unicode)\n" +
                    "• Ctrl + Alt + T : Switch Mode (Mangal <-> DevLys 010)\n" +
                    "• Ctrl + Alt + H : Turn Typing Assistant ON / OFF\n" +
                    "• Ctrl + Alt + P : Open Quick Type Studio\n\n" +
                    "Type in MS Word, Notepad or browsers in English phonetics and press Space to auto-type!",
                    "KeertiLipi Shortcuts", MessageBoxButtons.OK, MessageBoxIcon.Information);
            };

            var itemExit = new ToolStripMenuItem("Exit KeertiLipi");
            itemExit.Click += (s, e) => Application.Exit();

            // Insertion order is display order: header rows, then engine and mode controls, then
            // window commands, then Exit, with separators between the groups.
            _contextMenu.Items.Add(itemBranding);
            _contextMenu.Items.Add(itemByline);
            _contextMenu.Items.Add(new ToolStripSeparator());
            _contextMenu.Items.Add(_itemEngineActive);
            _contextMenu.Items.Add(_itemModeDevlys);
            _contextMenu.Items.Add(_itemModeMangal);
            _contextMenu.Items.Add(new ToolStripSeparator());
            _contextMenu.Items.Add(_itemShowFloating);
            _contextMenu.Items.Add(itemPad);
            _contextMenu.Items.Add(itemAbout);
            _contextMenu.Items.Add(itemShortcuts);
            _contextMenu.Items.Add(new ToolStripSeparator());
            _contextMenu.Items.Add(itemExit);

            _notifyIcon = new NotifyIcon();
            // Placeholder tooltip, which UpdateMenuState replaces with the mode and ON/OFF status
            // at the end of construction.
            _notifyIcon.Text = "KeertiLipi (Active)";
            _notifyIcon.ContextMenuStrip = _contextMenu;
            
            // Load the application icon
            _notifyIcon.Icon = LoadAppIcon();
            
            // The icon appears only once Visible is set, after its image and menu are attached.
            _notifyIcon.Visible = true;

            _notifyIcon.DoubleClick += (s, e) =>
            {
                if (_hudForm.Visible)
                    _hudForm.Hide();
                else
                    _hudForm.Show();
                // Copies the form's resulting visibility back, so the menu check matches a toggle
                // made by double-click.
                _itemShowFloating.Checked = _hudForm.Visible;
            };

            // 3000 is the requested display time in milliseconds.
            _notifyIcon.ShowBalloonTip(3000, "KeertiLipi Running ✦", "By Studio Nova. Mode: DevLys 010. Press Ctrl+Alt+T to switch modes.", ToolTipIcon.Info);
        }

        /// <summary>
        /// Tries assets\KeertiLipi.ico under the application folder first, then the same file name
        /// in that folder, then AppAssets.LogoImage scaled to 32x32. Any exception, or none of
        /// these being available, falls through to a drawn icon.
        /// </summary>
        private Icon LoadAppIcon()
        {
            try
            {
                string iconPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "assets", "KeertiLipi.ico");
                if (!System.IO.File.Exists(iconPath))
                {
                    iconPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KeertiLipi.ico");
                }
                
                if (System.IO.File.Exists(iconPath))
                {
                    return new Icon(iconPath);
                }
                else if (AppAssets.LogoImage != null)
                {
                    // The scaled bitmap is disposed when the using block exits, and the icon built
                    // from its HICON handle is returned.
                    using (var bmp = new Bitmap(AppAssets.LogoImage, new Size(32, 32)))
                    {
                        IntPtr hIcon = bmp.GetHicon();
                        return Icon.FromHandle(hIcon);
                    }
                }
            }
            catch { }

            // Fallback icon: a 32x32 orange circle with a white Devanagari letter in the middle.
            using (var fallbackBmp = new Bitmap(32, 32))
            using (Graphics g = Graphics.FromImage(fallbackBmp))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                using (Brush bg = new SolidBrush(Color.FromArgb(235, 110, 30))) 
                    g.FillEllipse(bg, 1, 1, 30, 30);
                    
                using (Font font = new Font("Arial", 16, FontStyle.Bold))
                using (Brush fg = new SolidBrush(Color.White))
                {
                    // Centering on both axes inside the full 32x32 rectangle puts the glyph in the
                    // middle of the circle drawn at (1,1) with size 30.
                    var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                    g.DrawString("क", font, fg, new RectangleF(0, 0, 32, 32), sf);
                }
                
                IntPtr hIcon = fallbackBmp.GetHicon();
                return Icon.FromHandle(hIcon);
            }
        }

        /// <summary>
        /// Reads only AppConfig, so either change event can call it to resync. Any mode other than
        /// DevLys010 counts as Mangal. Example: with mode DevLys010 and the engine off, the tooltip
        /// ends in "[DevLys 010] [OFF]".
        /// </summary>
        private void UpdateMenuState()
        {
            _itemEngineActive.Checked = AppConfig.IsEngineEnabled;
            _itemEngineActive.Text = AppConfig.IsEngineEnabled ? "Typing Assistant: ACTIVE (ON)" : "Typing Assistant: PAUSED (OFF)";

            bool isDevLys = AppConfig.CurrentMode == OutputMode.DevLys010;
            _itemModeDevlys.Checked = isDevLys;
            _itemModeMangal.Checked = !isDevLys;

            _notifyIcon.Text = $"KeertiLipi - [{(isDevLys ? "DevLys 010" : "Mangal")}] [{(AppConfig.IsEngineEnabled ? "ON" : "OFF")}]";
        }

        public void Dispose()
        {
            // The null check and reset make repeated Dispose calls harmless. Hiding the icon first
            // removes it from the notification area.
            if (_notifyIcon != null)
            {
                _notifyIcon.Visible = false;
                _notifyIcon.Dispose();
                _notifyIcon = null;
            }
        }
    }
}
