using System.Windows.Forms;
using HindiDevTyper;
using HindiDevTyper.UI;
using Xunit;

namespace Tests
{
    public class StudioTests
    {
        private static void Click(object form, string button)
        {
            // Dialogs are answered OK so a click that raises a message box cannot block the test.
            using (Driver.AnswerDialogs(DialogResult.OK)) Driver.Field<Button>(form, button).PerformClick();
        }

        [Fact]
        public void LiveTabShowsMangalAndDevLysAndCopiesThem()
        {
            var studio = new QuickTypeForm();
            studio.Show();
            Driver.Field<TextBox>(studio, "_txtLiveInput").Text = "namaste bharat";
            // Setting the input text converts at once, with no button.
            Assert.Equal("नमस्ते भारत", Driver.Field<TextBox>(studio, "_txtMangalOutput").Text);
            Assert.Equal("ueLrs Hkkjr", Driver.Field<TextBox>(studio, "_txtDevlysOutput").Text);

            Click(studio, "_btnCopyDevlysRtf");
            Assert.Equal(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil DevLys 010;}}\f0 ueLrs Hkkjr}", Clipboard.GetData(DataFormats.Rtf));
            // The DevLys copy also puts the plain text on the clipboard.
            Assert.Equal("ueLrs Hkkjr", Clipboard.GetText());

            Click(studio, "_btnCopyMangalRtf");
            Assert.Equal(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil Mangal;}}\f0 \u2344?\u2350?\u2360?\u2381?\u2340?\u2375? \u2349?\u2366?\u2352?\u2340?}",
                Clipboard.GetData(DataFormats.Rtf));

            Click(studio, "_btnCopyMangalPlain");
            Assert.Equal("नमस्ते भारत", Clipboard.GetText());

            // With an empty box nothing is copied.
            Driver.Field<TextBox>(studio, "_txtLiveInput").Text = "";
            Click(studio, "_btnCopyDevlysRtf");
            // The clipboard still holds the previous Mangal copy.
            Assert.Equal("नमस्ते भारत", Clipboard.GetText());
        }

        [Fact]
        public void BatchTabConvertsAParagraphBothWaysAndCopiesItAsDevLys()
        {
            var studio = new QuickTypeForm();
            studio.Show();
            // Index 1 is the batch tab.
            Driver.Field<TabControl>(studio, "_tabControl").SelectedIndex = 1;
            TextBox input = Driver.Field<TextBox>(studio, "_txtBatchInput");
            TextBox output = Driver.Field<TextBox>(studio, "_txtBatchOutput");
            string paragraph = "नमस्ते भारत।\r\nशिक्षा और कर्म";

            input.Text = paragraph;
            Click(studio, "_btnUniToDev");
            // "।" maps to "A" and the line break is kept.
            Assert.Equal("ueLrs HkkjrA\r\nf'k{kk vkSj deZ", output.Text);

            Click(studio, "_btnCopyBatchRtfDevlys");
            // The line break becomes \par and '{' is escaped as \{ inside the RTF.
            Assert.Equal(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil DevLys 010;}}\f0 ueLrs HkkjrA\par f'k\{kk vkSj deZ}", Clipboard.GetData(DataFormats.Rtf));

            input.Text = output.Text;
            Click(studio, "_btnDevToUni");
            // Converting back returns exactly the original paragraph.
            Assert.Equal(paragraph, output.Text);
        }

        [Fact]
        public void TrayMenuSetsModeAndAssistantThatTheBarAndTooltipFollow()
        {
            var bar = new FloatingHudForm();
            bar.Show();
            var tray = new TrayIconManager(bar, new QuickTypeForm());
            // AppConfig is static and shared across tests, so a known starting state is set before
            // the menu items toggle it.
            AppConfig.SetMode(OutputMode.DevLys010);
            AppConfig.SetEngineStatus(true);

            Driver.Field<ToolStripMenuItem>(tray, "_itemModeMangal").PerformClick();
            Driver.Field<ToolStripMenuItem>(tray, "_itemEngineActive").PerformClick();
            Assert.Equal(OutputMode.MangalUnicode, AppConfig.CurrentMode);
            Assert.False(AppConfig.IsEngineEnabled);
            Assert.Equal("KeertiLipi - [Mangal] [OFF]", Driver.Field<NotifyIcon>(tray, "_notifyIcon").Text);
            Assert.Equal("Mangal • OFF", Driver.Field<Label>(bar, "_lblStatus").Text);

            Driver.Field<ToolStripMenuItem>(tray, "_itemShowFloating").PerformClick();
            // The floating-bar item hides the bar when it is shown.
            Assert.False(bar.Visible);
        }
    }
}
