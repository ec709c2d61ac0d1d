using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HindiDevTyper.UI;
using Xunit;

namespace Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Single throws unless exactly one open form of that type exists, so each lookup also
        /// checks no duplicate window was opened.
        /// </summary>
        private static Form Open<T>() => Application.OpenForms.OfType<T>().Cast<Form>().Single();

        private static void Click(Form form, string button) => Driver.Find<Button>(form, button).PerformClick();

        [Fact]
        public void StartsWithTheBarOpensTheStudioAgainAndExits()
        {
            // The steps run in order, and the notes they record are compared as a whole below.
            string[] notes = Driver.Run(Path.Combine(Path.GetTempPath(), "AldeRenProgram"), "AldeRen.exe", DialogResult.OK,
                () => Driver.Note("bar " + Open<FloatingHudForm>().Visible),
                // A second start is refused with a message.
                () => AppDomain.CurrentDomain.ExecuteAssembly(typeof(FloatingHudForm).Assembly.Location),
                () => Click(Open<FloatingHudForm>(), "✎ Studio"),
                () => Open<QuickTypeForm>().Close(),
                () => Driver.Note("studio closed " + Open<QuickTypeForm>().Visible),
                () => Click(Open<FloatingHudForm>(), "✎ Studio"),
                () => Driver.Note("studio " + Open<QuickTypeForm>().Visible),
                () => Click(Open<FloatingHudForm>(), "ℹ About"),
                () => Application.Exit());

            // "studio closed False" shows that Close hides the studio rather than removing it,
            // because the later lookup still finds exactly one.
            Assert.Equal(new[] { "bar True", "AldeRen", "studio closed False", "studio True",
                "About KeertiLipi - Designed & Developed by Cyber Quaretia" }, notes);
        }
    }
}
