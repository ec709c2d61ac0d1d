/*
 * Builds a fixed-size, dark-themed dialog entirely in code, with a logo, title labels, link
 * labels, a read-only license text box and three buttons. The logo image is assigned only when
 * AppAssets supplies one. Both link labels and two of the buttons route their clicks through
 * OpenUrl, which tries a shell launch first and falls back to cmd's start command. The Close
 * button only closes the form.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace HindiDevTyper.UI
{
    public class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every control is placed at absolute pixel coordinates, so moving or resizing one may
        /// require shifting the controls below it by hand.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "About KeertiLipi - Designed & Developed by Cyber Quaretia";
            this.Size = new Size(540, 560);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.FromArgb(24, 26, 34);
            this.ForeColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Font = new Font("Segoe UI", 9.5f);

            PictureBox picLogo = new PictureBox();
            picLogo.Location = new Point(20, 20);
            picLogo.Size = new Size(110, 110);
            picLogo.SizeMode = PictureBoxSizeMode.Zoom;
            if (AppAssets.LogoImage != null)
            {
                picLogo.Image = AppAssets.LogoImage;
            }
            picLogo.BackColor = Color.Transparent;

            Label lblTitle = new Label();
            lblTitle.Text = "KeertiLipi ✦";
            lblTitle.Font = new Font("Segoe UI", 18, FontStyle.Bold);
            lblTitle.ForeColor = Color.FromArgb(255, 204, 0);
            lblTitle.Location = new Point(145, 20);
            lblTitle.AutoSize = true;

            Label lblSub = new Label();
            lblSub.Text = "Type in Unicode • Get in Devlys 010 / Mangal";
            lblSub.Font = new Font("Segoe UI", 10.5f, FontStyle.Regular);
            lblSub.ForeColor = Color.FromArgb(90, 200, 250);
            lblSub.Location = new Point(148, 58);
            lblSub.AutoSize = true;

            Label lblVersion = new Label();
            lblVersion.Text = "Version 1.0 (Production Release)";
            lblVersion.Font = new Font("Segoe UI", 9, FontStyle.Italic);
            lblVersion.ForeColor = Color.FromArgb(160, 170, 190);
            lblVersion.Location = new Point(148, 85);
            lblVersion.AutoSize = true;

            Label lblDeveloper = new Label();
            lblDeveloper.Text = "Designed & Developed by Cyber Quaretia with Love ❤️";
            lblDeveloper.Font = new Font("Segoe UI", 10.5f, FontStyle.Bold);
            lblDeveloper.ForeColor = Color.White;
            lblDeveloper.Location = new Point(148, 108);
            lblDeveloper.AutoSize = true;

            Panel divider = new Panel();
            divider.Location = new Point(20, 145);
            divider.Size = new Size(485, 1);
            divider.BackColor = Color.FromArgb(60, 66, 84);

            Label lblLinksHeader = new Label();
            lblLinksHeader.Text = "Official Links & Connect:";
            lblLinksHeader.Font = new Font("Segoe UI", 10, FontStyle.Bold);
            lblLinksHeader.Location = new Point(20, 160);
            lblLinksHeader.AutoSize = true;

            LinkLabel lnkInsta = new LinkLabel();
            lnkInsta.Text = "📸 Instagram: @cyber.quaretia (https://instagram.com/cyber.quaretia)";
            lnkInsta.LinkColor = Color.FromArgb(255, 120, 180);
            lnkInsta.ActiveLinkColor = Color.FromArgb(255, 160, 210);
            lnkInsta.Location = new Point(25, 190);
            lnkInsta.AutoSize = true;
            lnkInsta.LinkClicked += (s, e) => OpenUrl("https://instagram.com/cyber.quaretia");

            LinkLabel lnkWeb = new LinkLabel();
            lnkWeb.Text = "🌐 Website: https://brinonia.example";
            lnkWeb.LinkColor = Color.FromArgb(90, 200, 250);
            lnkWeb.ActiveLinkColor = Color.FromArgb(140, 220, 255);
            lnkWeb.Location = new Point(25, 220);
            lnkWeb.AutoSize = true;
            lnkWeb.LinkClicked += (s, e) => OpenUrl("https://brinonia.example");

            Label lblLoc = new Label();
            lblLoc.Text = "📁 Source Code Location:\nC:\\Users\\Cyber Quaretia\\.gemini\\antigravity\\scratch\\HindiDevTyper";
            lblLoc.Font = new Font("Segoe UI", 9);
            lblLoc.ForeColor = Color.FromArgb(170, 180, 200);
            lblLoc.Location = new Point(25, 250);
            lblLoc.Size = new Size(480, 36);

            Label lblLicenseHeader = new Label();
            lblLicenseHeader.Text = "⚖️ License & Legal Notice:";
            lblLicenseHeader.Font = new Font("Segoe UI", 10, FontStyle.Bold);
            lblLicenseHeader.ForeColor = Color.FromArgb(255, 204, 0);
            lblLicenseHeader.Location = new Point(20, 300);
            lblLicenseHeader.AutoSize = true;

            TextBox txtLicense = new TextBox();
            txtLicense.Location = new Point(20, 325);
            txtLicense.Size = new Size(485, 130);
            txtLicense.Multiline = true;
            txtLicense.ReadOnly = true;
            txtLicense.ScrollBars = ScrollBars.Vertical;
            txtLicense.BackColor = Color.FromArgb(32, 35, 45);
            txtLicense.ForeColor = Color.FromArgb(210, 220, 240);
            txtLicense.Font = new Font("Segoe UI", 8.8f);
            txtLicense.BorderStyle = BorderStyle.FixedSingle;
            txtLicense.Text =
@"FREE SOFTWARE LICENSE & COPYRIGHT NOTICE
-----------------------------------------------------------
KeertiLipi is free software created and owned by Cyber Quaretia for personal, educational, and industrial production use.

LEGAL NOTICE ON SOURCE CODE & MODIFICATIONS:
The underlying algorithms, UI architecture, and implementation are the proprietary work of Cyber Quaretia. Any unauthorized modification, tampering, decompilation, redistribution, or commercial resale of the source code without prior written authorization from Cyber Quaretia is strictly prohibited and can cause legal action under the Indian Copyright Act, 1957, IT Act 2000, and international intellectual property conventions.

For official updates, source code inquiries, and business collaboration:
Website: https://brinonia.example
Instagram: https://instagram.com/cyber.quaretia";

            Button btnWeb = CreateButton("🌐 Visit Website", new Point(20, 470), new Size(140, 34));
            btnWeb.Click += (s, e) => OpenUrl("https://brinonia.example");

            Button btnInsta = CreateButton("📸 Instagram", new Point(170, 470), new Size(140, 34));
            btnInsta.Click += (s, e) => OpenUrl("https://instagram.com/cyber.quaretia");

            Button btnClose = CreateButton("Close", new Point(365, 470), new Size(140, 34));
            btnClose.Click += (s, e) => this.Close();

            this.Controls.Add(picLogo);
            this.Controls.Add(lblTitle);
            this.Controls.Add(lblSub);
            this.Controls.Add(lblVersion);
            this.Controls.Add(lblDeveloper);
            this.Controls.Add(divider);
            this.Controls.Add(lblLinksHeader);
            this.Controls.Add(lnkInsta);
            this.Controls.Add(lnkWeb);
            this.Controls.Add(lblLoc);
            this.Controls.Add(lblLicenseHeader);
            this.Controls.Add(txtLicense);
            this.Controls.Add(btnWeb);
            this.Controls.Add(btnInsta);
            this.Controls.Add(btnClose);
        }

        /// <summary>
        /// The hover handlers capture btn itself, so each button created here recolours only itself
        /// when the mouse enters or leaves.
        /// </summary>
        internal static Button CreateButton(string text, Point loc, Size size)
        {
            Button btn = new Button();
            btn.Text = text;
            btn.Location = loc;
            btn.Size = size;
            btn.FlatStyle = FlatStyle.Flat;
            btn.FlatAppearance.BorderSize = 0;
            btn.BackColor = Color.FromArgb(48, 54, 72);
            btn.ForeColor = Color.White;
            btn.Cursor = Cursors.Hand;
            btn.Font = new Font("Segoe UI", 9, FontStyle.Bold);
            btn.MouseEnter += (s, e) => btn.BackColor = Color.FromArgb(70, 80, 105);
            // Must restore the same base colour set in CreateButton.
            btn.MouseLeave += (s, e) => btn.BackColor = Color.FromArgb(48, 54, 72);
            return btn;
        }

        private void OpenUrl(string url)
        {
            try
            {
                // UseShellExecute lets the shell hand the URL to the default browser.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch
            {
                // Fallback if the shell launch throws. The empty "" is start's window-title
                // argument, so the quoted URL isn't taken as the title. Quotes are stripped so the
                // URL can't end its own quoted argument, and null becomes empty.
                Process.Start("cmd.exe", $"/c start \"\" \"{(url ?? string.Empty).Replace("\"", string.Empty)}\"");
            }
        }
    }
}
