using System;
using System.Drawing;
using System.Windows.Forms;

namespace HindiDevTyper.UI
{
    /// <summary>
    /// The small floating bar that stays above other windows: the current mode, whether the typing
    /// assistant is ON, and buttons for the Quick Type Studio and the About box.
    /// </summary>
    public class FloatingHudForm : Form
    {
        private Label _lblStatus;

        public event Action OnOpenPadClicked;
        public event Action OnAboutClicked;

        public FloatingHudForm()
        {
            InitializeComponent();
            // User-closing the bar goes through the same handler the studio uses.
            this.FormClosing += QuickTypeForm.HideOnUserClose;

            // AppConfig events are static, so the label follows mode and assistant changes made
            // anywhere, such as the tray menu.
            AppConfig.OnModeChanged += mode => UpdateStatus();
            AppConfig.OnEngineStatusChanged += enabled => UpdateStatus();
            // Sets the text once before any change event has fired.
            UpdateStatus();
        }

        private void InitializeComponent()
        {
            this.Text = "KeertiLipi ✦";
            this.Size = new Size(360, 72);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.TopMost = true;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point(area.Right - this.Width - 20, area.Top + 20);
            this.BackColor = Color.FromArgb(24, 26, 34);
            this.ForeColor = Color.White;
            this.Font = new Font("Segoe UI", 9.5f);

            _lblStatus = new Label();
            _lblStatus.Location = new Point(10, 14);
            _lblStatus.AutoSize = true;
            _lblStatus.Font = new Font("Segoe UI", 10f, FontStyle.Bold);
            _lblStatus.ForeColor = Color.FromArgb(255, 204, 0);

            Button btnPad = AboutForm.CreateButton("✎ Studio", new Point(200, 8), new Size(80, 30));
            btnPad.Click += (s, e) => OnOpenPadClicked?.Invoke();

            Button btnAbout = AboutForm.CreateButton("ℹ About", new Point(285, 8), new Size(60, 30));
            btnAbout.Click += (s, e) => OnAboutClicked?.Invoke();

            this.Controls.Add(_lblStatus);
            this.Controls.Add(btnPad);
            this.Controls.Add(btnAbout);
        }

        private void UpdateStatus()
        {
            // Any mode other than DevLys010 is shown as Mangal.
            _lblStatus.Text = (AppConfig.CurrentMode == OutputMode.DevLys010 ? "DevLys 010" : "Mangal") +
                              " • " + (AppConfig.IsEngineEnabled ? "ON" : "OFF");
        }
    }
}
