/*
 * Builds a fixed-size dark window with three tabs: a live box that turns typed phonetic words into
 * Unicode Hindi and then, from that result, into the DevLys encoding; a batch area that converts
 * pasted text in either direction through DevLysConverter; and a read-only help page. Results
 * leave the window in one of three ways: as plain clipboard text, through InputInjector with a
 * font name attached, or as keystrokes sent after the window is minimized. The constructor builds
 * every control once in InitializeComponent, and the event handlers then read and write those
 * fields. Because user closes are cancelled, the same instance can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using HindiDevTyper.Core;

namespace HindiDevTyper.UI
{
    public class QuickTypeForm : Form
    {
        private TabControl _tabControl;
        private TabPage _tabLive;
        private TabPage _tabBatch;
        private TabPage _tabHelp;
        private PictureBox _pbLogo;
        private Label _lblHeaderTitle;
        private Label _lblHeaderCredits;
        private Button _btnHeaderAbout;

        // Live tab
        private TextBox _txtLiveInput;
        /// <summary>
        /// Written only by OnLiveInputChanged; the two Mangal copy buttons read its text at click
        /// time.
        /// </summary>
        private TextBox _txtMangalOutput;
        /// <summary>
        /// Written only by OnLiveInputChanged. Its text feeds the DevLys copy buttons and the
        /// button that types into the active window.
        /// </summary>
        private TextBox _txtDevlysOutput;
        private Button _btnCopyMangalPlain;
        private Button _btnCopyMangalRtf;
        private Button _btnCopyDevlysPlain;
        private Button _btnCopyDevlysRtf;
        private Button _btnTypeMangal;
        private Button _btnTypeDevlys;

        // Batch tab
        private TextBox _txtBatchInput;
        /// <summary>
        /// Read-only for the user; only the two conversion buttons overwrite it, and each click
        /// replaces the previous result completely.
        /// </summary>
        private TextBox _txtBatchOutput;
        private Button _btnUniToDev;
        private Button _btnDevToUni;
        private Button _btnCopyBatchPlain;
        private Button _btnCopyBatchRtfDevlys;
        private Button _btnCopyBatchRtfMangal;

        public QuickTypeForm()
        {
            InitializeComponent();
            // Registered after InitializeComponent so that closing the window hides it rather than
            // disposing the controls that the handlers keep referring to.
            this.FormClosing += HideOnUserClose;
        }

        /// <summary>
        /// A user's close hides the form instead, so that it can be shown again; Application.Exit
        /// still closes it.
        /// </summary>
        internal static void HideOnUserClose(object sender, FormClosingEventArgs e)
        {
            // Any other close reason (for example Application.Exit or a system shutdown) passes
            // through untouched, so the form can still really close.
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            ((Form)sender).Hide();
        }

        /// <summary>
        /// Order matters for docking: the tab control is added before the header, and WinForms
        /// docks children in reverse z-order. The header, added last, therefore claims its 64-pixel
        /// strip at the top first, and the Fill-docked tabs take the remaining area. The About
        /// dialog is created per click inside a using block, so it is disposed as soon as its modal
        /// session ends.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "KeertiLipi - Dual Font Studio & Converter";
            this.Size = new Size(720, 620);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.FromArgb(20, 22, 28);
            this.ForeColor = Color.White;
            this.Font = new Font("Segoe UI", 9.5F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;

            // Header panel
            Panel headerPanel = new Panel();
            headerPanel.Dock = DockStyle.Top;
            headerPanel.Height = 64;
            headerPanel.BackColor = Color.FromArgb(28, 31, 40);

            _pbLogo = new PictureBox();
            _pbLogo.Location = new Point(14, 8);
            _pbLogo.Size = new Size(48, 48);
            _pbLogo.SizeMode = PictureBoxSizeMode.Zoom;
            if (AppAssets.LogoImage != null) _pbLogo.Image = AppAssets.LogoImage;
            _pbLogo.BackColor = Color.Transparent;

            _lblHeaderTitle = new Label();
            _lblHeaderTitle.Text = "KeertiLipi ✦";
            _lblHeaderTitle.Font = new Font("Segoe UI", 13.0F, FontStyle.Bold);
            _lblHeaderTitle.ForeColor = Color.FromArgb(255, 204, 0);
            _lblHeaderTitle.Location = new Point(70, 10);
            _lblHeaderTitle.AutoSize = true;

            _lblHeaderCredits = new Label();
            _lblHeaderCredits.Text = "Type in Unicode • Get in Devlys 010 / Mangal | By Sample Developer";
            _lblHeaderCredits.Font = new Font("Segoe UI", 9.0F);
            _lblHeaderCredits.ForeColor = Color.FromArgb(170, 185, 215);
            _lblHeaderCredits.Location = new Point(72, 34);
            _lblHeaderCredits.AutoSize = true;

            _btnHeaderAbout = CreateButton("ℹ About & License", new Point(560, 15), new Size(130, 34));
            _btnHeaderAbout.Click += (s, e) => {
                using (var about = new AboutForm()) about.ShowDialog(this);
            };

            headerPanel.Controls.Add(_pbLogo);
            headerPanel.Controls.Add(_lblHeaderTitle);
            headerPanel.Controls.Add(_lblHeaderCredits);
            headerPanel.Controls.Add(_btnHeaderAbout);

            // Tabs
            _tabControl = new TabControl();
            _tabControl.Dock = DockStyle.Fill;
            _tabControl.Padding = new Point(16, 8);

            _tabLive = new TabPage("⚡ Live Dual Typer");
            _tabLive.BackColor = Color.FromArgb(30, 32, 40);
            SetupLiveTab(_tabLive);

            _tabBatch = new TabPage("🔄 Batch Text Converter");
            _tabBatch.BackColor = Color.FromArgb(30, 32, 40);
            SetupBatchTab(_tabBatch);

            _tabHelp = new TabPage("⌨ Shortcuts & Help");
            _tabHelp.BackColor = Color.FromArgb(30, 32, 40);
            SetupHelpTab(_tabHelp);

            _tabControl.TabPages.Add(_tabLive);
            _tabControl.TabPages.Add(_tabBatch);
            _tabControl.TabPages.Add(_tabHelp);

            this.Controls.Add(_tabControl);
            this.Controls.Add(headerPanel);
        }

        /// <summary>
        /// Lays out the live tab at fixed pixel positions. The single-line input sits on top, and
        /// each of the two read-only outputs has a column of action buttons at x=520 to its right.
        /// </summary>
        private void SetupLiveTab(TabPage tab)
        {
            Label lblInput = new Label();
            lblInput.Text = "Type in English / Hinglish or Hindi (Live dual conversion):";
            lblInput.Location = new Point(15, 12);
            lblInput.AutoSize = true;
            lblInput.Font = new Font("Segoe UI", 10.0F, FontStyle.Bold);
            lblInput.ForeColor = Color.FromArgb(220, 230, 250);

            _txtLiveInput = new TextBox();
            _txtLiveInput.Location = new Point(15, 38);
            _txtLiveInput.Size = new Size(675, 32);
            _txtLiveInput.Font = new Font("Segoe UI", 11.0F);
            _txtLiveInput.BackColor = Color.FromArgb(45, 48, 62);
            _txtLiveInput.ForeColor = Color.White;
            // Fires on every keystroke, so both outputs are recomputed from the whole input each
            // time rather than updated incrementally.
            _txtLiveInput.TextChanged += OnLiveInputChanged;

            Label lblMangal = new Label();
            lblMangal.Text = "1. Mangal (Unicode - for Word, Notepad, Web, WhatsApp):";
            lblMangal.Location = new Point(15, 82);
            lblMangal.AutoSize = true;
            lblMangal.ForeColor = Color.FromArgb(90, 200, 250);

            _txtMangalOutput = new TextBox();
            _txtMangalOutput.Location = new Point(15, 105);
            _txtMangalOutput.Size = new Size(495, 75);
            _txtMangalOutput.Multiline = true;
            _txtMangalOutput.ReadOnly = true;
            _txtMangalOutput.Font = new Font("Segoe UI", 12.0F);
            _txtMangalOutput.BackColor = Color.FromArgb(38, 41, 52);
            _txtMangalOutput.ForeColor = Color.White;

            _btnCopyMangalPlain = CreateButton("📋 Copy Plain", new Point(520, 105), new Size(170, 32));
            // The lambdas read the box's Text when clicked, not when wired, so they always copy
            // the current conversion.
            _btnCopyMangalPlain.Click += (s, e) => CopyPlain(_txtMangalOutput.Text, "Mangal Plain");

            _btnCopyMangalRtf = CreateButton("📄 Copy Word-Ready", new Point(520, 145), new Size(170, 32));
            _btnCopyMangalRtf.Click += (s, e) => CopyRtf(_txtMangalOutput.Text, "Mangal");

            Label lblDevlys = new Label();
            lblDevlys.Text = "2. DevLys 010 (Legacy ANSI - for MS Word, SSC, CPCT exams, PageMaker):";
            lblDevlys.Location = new Point(15, 195);
            lblDevlys.AutoSize = true;
            lblDevlys.ForeColor = Color.FromArgb(255, 204, 0);

            _txtDevlysOutput = new TextBox();
            _txtDevlysOutput.Location = new Point(15, 218);
            _txtDevlysOutput.Size = new Size(495, 75);
            _txtDevlysOutput.Multiline = true;
            _txtDevlysOutput.ReadOnly = true;
            _txtDevlysOutput.Font = new Font("Segoe UI", 12.0F);
            _txtDevlysOutput.BackColor = Color.FromArgb(38, 41, 52);
            _txtDevlysOutput.ForeColor = Color.White;

            _btnCopyDevlysPlain = CreateButton("📋 Copy Plain", new Point(520, 218), new Size(170, 32));
            _btnCopyDevlysPlain.Click += (s, e) => CopyPlain(_txtDevlysOutput.Text, "DevLys 010 Plain");

            _btnCopyDevlysRtf = CreateButton("📄 Copy Word-Ready", new Point(520, 258), new Size(170, 32));
            _btnCopyDevlysRtf.Click += (s, e) => CopyRtf(_txtDevlysOutput.Text, "DevLys 010");

            _btnTypeDevlys = CreateButton("➔ Type in Active Window", new Point(520, 305), new Size(170, 35));
            _btnTypeDevlys.BackColor = Color.FromArgb(40, 90, 60);
            // Only the DevLys result has a typing button; it passes the text shown in the box, not
            // the raw input.
            _btnTypeDevlys.Click += (s, e) => TypeIntoActiveApp(_txtDevlysOutput.Text);

            Label hint = new Label();
            hint.Text = "💡 NIRMALA UI FIX:\n" +
                        "In MS Word, pasting raw Unicode often causes Word to automatically switch the font to 'Nirmala UI'.\n" +
                        "Click 'Copy Word-Ready' or use 'Ctrl+Alt+D' in-place conversion—KeertiLipi embeds the exact 'DevLys 010' or 'Mangal' font tags so Word never overrides your font!";
            hint.Location = new Point(15, 360);
            hint.Size = new Size(675, 60);
            hint.Font = new Font("Segoe UI", 8.8F);
            hint.ForeColor = Color.FromArgb(170, 185, 210);

            tab.Controls.Add(lblInput);
            tab.Controls.Add(_txtLiveInput);
            tab.Controls.Add(lblMangal);
            tab.Controls.Add(_txtMangalOutput);
            tab.Controls.Add(_btnCopyMangalPlain);
            tab.Controls.Add(_btnCopyMangalRtf);
            tab.Controls.Add(lblDevlys);
            tab.Controls.Add(_txtDevlysOutput);
            tab.Controls.Add(_btnCopyDevlysPlain);
            tab.Controls.Add(_btnCopyDevlysRtf);
            tab.Controls.Add(_btnTypeDevlys);
            tab.Controls.Add(hint);
        }

        private void SetupBatchTab(TabPage tab)
        {
            Label lblIn = new Label();
            lblIn.Text = "Paste Source Text below (Paragraphs / Full Articles):";
            lblIn.Location = new Point(15, 12);
            lblIn.AutoSize = true;

            _txtBatchInput = new TextBox();
            _txtBatchInput.Location = new Point(15, 35);
            _txtBatchInput.Size = new Size(675, 120);
            _txtBatchInput.Multiline = true;
            _txtBatchInput.ScrollBars = ScrollBars.Vertical;
            _txtBatchInput.Font = new Font("Segoe UI", 11.0F);
            _txtBatchInput.BackColor = Color.FromArgb(45, 48, 62);
            _txtBatchInput.ForeColor = Color.White;

            _btnUniToDev = CreateButton("Unicode ➔ DevLys 010", new Point(15, 165), new Size(180, 36));
            // This lambda refers to _txtBatchOutput, which is not created until further down. That
            // is fine because the body runs only on click, by which time the field is assigned.
            _btnUniToDev.Click += (s, e) => {
                _txtBatchOutput.Text = DevLysConverter.UnicodeToDevLys(_txtBatchInput.Text);
            };

            _btnDevToUni = CreateButton("DevLys 010 ➔ Unicode", new Point(205, 165), new Size(180, 36));
            _btnDevToUni.Click += (s, e) => {
                // Both directions read the same input box and write the same output box, so the
                // last button pressed decides what the copy buttons see.
                _txtBatchOutput.Text = DevLysConverter.DevLysToUnicode(_txtBatchInput.Text);
            };

            _btnCopyBatchPlain = CreateButton("📋 Copy Plain", new Point(395, 165), new Size(135, 36));
            _btnCopyBatchPlain.Click += (s, e) => CopyPlain(_txtBatchOutput.Text, "Converted Text");

            _btnCopyBatchRtfDevlys = CreateButton("📄 Copy as DevLys (Word)", new Point(538, 165), new Size(152, 36));
            // The batch output is always tagged as DevLys here, whichever direction produced it.
            _btnCopyBatchRtfDevlys.Click += (s, e) => CopyRtf(_txtBatchOutput.Text, "DevLys 010");

            Label lblOut = new Label();
            lblOut.Text = "Conversion Result:";
            lblOut.Location = new Point(15, 212);
            lblOut.AutoSize = true;

            _txtBatchOutput = new TextBox();
            _txtBatchOutput.Location = new Point(15, 235);
            _txtBatchOutput.Size = new Size(675, 175);
            _txtBatchOutput.Multiline = true;
            _txtBatchOutput.ScrollBars = ScrollBars.Vertical;
            _txtBatchOutput.ReadOnly = true;
            _txtBatchOutput.Font = new Font("Segoe UI", 11.0F);
            _txtBatchOutput.BackColor = Color.FromArgb(38, 41, 52);
            _txtBatchOutput.ForeColor = Color.White;

            tab.Controls.Add(lblIn);
            tab.Controls.Add(_txtBatchInput);
            tab.Controls.Add(_btnUniToDev);
            tab.Controls.Add(_btnDevToUni);
            tab.Controls.Add(_btnCopyBatchPlain);
            tab.Controls.Add(_btnCopyBatchRtfDevlys);
            tab.Controls.Add(lblOut);
            tab.Controls.Add(_txtBatchOutput);
        }

        /// <summary>
        /// The help page is one borderless, read-only, scrollable text box in a monospaced font, so
        /// the ruled lines and indents in the text stay aligned.
        /// </summary>
        private void SetupHelpTab(TabPage tab)
        {
            TextBox txtHelp = new TextBox();
            txtHelp.Location = new Point(15, 15);
            txtHelp.Size = new Size(675, 410);
            txtHelp.Multiline = true;
            txtHelp.ReadOnly = true;
            txtHelp.ScrollBars = ScrollBars.Vertical;
            txtHelp.BackColor = Color.FromArgb(30, 32, 40);
            txtHelp.ForeColor = Color.FromArgb(220, 230, 245);
            txtHelp.Font = new Font("Consolas", 10.0F);
            txtHelp.BorderStyle = BorderStyle.None;
            txtHelp.Text = @"===========================================================
  KeertiLipi ✦ Universal Windows Typing Assistant
  Designed & Developed by Sample Developer with Love ❤️
===========================================================

1. REAL-TIME DIRECT TYPING EVERYWHERE (Word, Notepad, Browser)
-----------------------------------------------------------
• Keep KeertiLipi running (in background or floating HUD).
• Open MS Word, Notepad, or any software.
• If typing in DevLys 010 mode:
    - Select 'DevLys 010' or 'Kruti Dev 010' font in MS Word.
    - Type words phonetically in English (e.g., 'namaste', 'bharat').
    - Press SPACE: word automatically converts to DevLys 010!
• If typing in Mangal mode:
    - Keep standard font (Mangal / Nirmala UI).
    - Type phonetically and press SPACE: outputs real Hindi Unicode!

2. GLOBAL KEYBOARD SHORTCUTS (Works in ANY Application)
-----------------------------------------------------------
• Ctrl + Alt + D : Convert selected text to DevLys 010 in-place.
• Ctrl + Alt + M : Convert selected text to Mangal (Unicode) in-place.
• Ctrl + Alt + T : Switch Mode (DevLys 010 ⇄ Mangal).
• Ctrl + Alt + H : Turn Typing Assistant ON or OFF.
• Ctrl + Alt + P : Open or Close this Quick Type Studio.

3. PREVENTING MS WORD 'NIRMALA UI' AUTO-SWITCH
-----------------------------------------------------------
In MS Word on Windows 10/11, when Unicode Hindi is pasted, Word
automatically changes font to 'Nirmala UI'.
To prevent this:
  - In KeertiLipi Studio, use 'Copy Word-Ready'. It embeds the exact
    DevLys 010 or Mangal font table into the clipboard.
  - Or use 'Ctrl + Alt + D' directly inside MS Word!

4. CONNECT & SUPPORT
-----------------------------------------------------------
• Instagram : https://instagram.com/sample.developer
• Website   : https://sampledeveloper.example
• Developed by Sample Developer
===========================================================";
            tab.Controls.Add(txtHelp);
        }

        /// <summary>
        /// Every button shares this style. Leaving a button restores the BackColor it had when the
        /// mouse entered, so a caller may set its own afterwards, as the type button does.
        /// </summary>
        private Button CreateButton(string text, Point loc, Size size)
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
            btn.Font = new Font("Segoe UI", 9.0F, FontStyle.Bold);
            // restColor is captured by both closures below and shared between them. MouseEnter
            // refreshes it from the button's BackColor at that moment, so a colour set after
            // creation survives hovering.
            Color restColor = btn.BackColor;
            // Example: the type button is recoloured to (40,90,60) after creation. Entering stores
            // (40,90,60) and shows (70,80,105); leaving puts back (40,90,60), not the default
            // (48,54,72).
            btn.MouseEnter += (s, e) => { restColor = btn.BackColor; btn.BackColor = Color.FromArgb(70, 80, 105); };
            btn.MouseLeave += (s, e) => btn.BackColor = restColor;
            return btn;
        }

        private void OnLiveInputChanged(object sender, EventArgs e)
        {
            string input = _txtLiveInput.Text;
            // Empty input clears both outputs and returns early, so the engine is never called on
            // an empty string.
            if (string.IsNullOrEmpty(input))
            {
                _txtMangalOutput.Text = "";
                _txtDevlysOutput.Text = "";
                return;
            }

            // Splits only on single spaces and keeps empty entries. "ram  sita" gives
            // ["ram","","sita"]; the empty entry maps to "", and the Join below restores the two
            // spaces, so the output spacing matches the input exactly.
            string[] words = input.Split(new[] { ' ' });
            string[] transliteratedWords = new string[words.Length];
            for (int i = 0; i < words.Length; i++)
            {
                transliteratedWords[i] = string.IsNullOrEmpty(words[i]) ? "" : PhoneticEngine.Transliterate(words[i], true);
            }

            string mangalText = string.Join(" ", transliteratedWords);
            _txtMangalOutput.Text = mangalText;
            // The DevLys text is derived from the Unicode result rather than from the raw input,
            // so the two boxes always show the same words in the two encodings.
            _txtDevlysOutput.Text = DevLysConverter.UnicodeToDevLys(mangalText);
        }

        private void CopyPlain(string text, string label)
        {
            // Clipboard.SetText throws on a null or empty string, so empty output is silently
            // ignored and no confirmation box appears.
            if (string.IsNullOrEmpty(text)) return;
            Clipboard.SetText(text);
            MessageBox.Show(label + " copied to clipboard as Plain Text!", "Copied", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void CopyRtf(string text, string fontName)
        {
            if (string.IsNullOrEmpty(text)) return;
            // fontName is handed to InputInjector as the font to attach to the clipboard text. The
            // same string is shown back to the user in the message below.
            InputInjector.SetClipboardWithFont(text, fontName);
            MessageBox.Show("Copied with '" + fontName + "' font tagging!\nPaste into MS Word with Ctrl+V—Word will retain '" + fontName + "' font without switching to Nirmala UI.", "Word-Ready Copied", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void TypeIntoActiveApp(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            // Minimizing lets another window take focus before keystrokes are sent. The 200 ms
            // sleep gives that switch time to happen, and since it runs on the UI thread, the form
            // is unresponsive during the wait.
            this.WindowState = FormWindowState.Minimized;
            System.Threading.Thread.Sleep(200);
            InputInjector.TypeText(text);
        }
    }
}
