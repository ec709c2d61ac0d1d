using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Runs a program's Main as its user would, and answers the dialogs that it shows.
    /// </summary>
    public static class Driver
    {
        private static readonly List<string> Notes = new List<string>();

        /// <summary>
        /// Notes what a step saw; Run returns the notes, among them the title of each dialog shown.
        /// </summary>
        public static void Note(string text)
        {
            Notes.Add(text);
        }

        /// <summary>
        /// Runs Main of the program in a fresh AppDomain based in a copy of the test folder, as an
        /// installed copy runs. A timer on its thread takes one step at each tick. Without a
        /// program, the steps run one after the other in a fresh AppDomain of the test folder:
        /// Mono's registry is read anew in each domain, and written back when it is unloaded.
        /// </summary>
        public static string[] Run(string copy, string program, DialogResult answer, params Action[] steps)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            if (program != null)
            {
                Directory.CreateDirectory(copy);
                foreach (string file in Directory.GetFiles(folder))
                    File.Copy(file, Path.Combine(copy, Path.GetFileName(file)), true);
                folder = copy;
            }

            AppDomain domain = AppDomain.CreateDomain("run", null, new AppDomainSetup { ApplicationBase = folder });
            domain.SetData("run", new object[] { program == null ? null : Path.Combine(copy, program), answer, steps });
            domain.DoCallBack(RunInDomain);
            string[] notes = (string[])domain.GetData("notes");
            AppDomain.Unload(domain);
            return notes;
        }

        private static void RunInDomain()
        {
            object[] run = (object[])AppDomain.CurrentDomain.GetData("run");
            Queue<Action> steps = new Queue<Action>((Action[])run[2]);
            if (run[0] == null)
            {
                while (steps.Count > 0) steps.Dequeue()();
            }
            else
            {
                Application.ThreadException += (s, e) =>
                {
                    Note("error: " + e.Exception);
                    Application.Exit();
                };
                using (AnswerDialogs((DialogResult)run[1]))
                using (Timer stepper = new Timer { Interval = 300 })
                {
                    stepper.Tick += (s, e) => { if (steps.Count > 0) steps.Dequeue()(); };
                    stepper.Start();
                    Assembly.LoadFrom((string)run[0]).EntryPoint.Invoke(null, null);
                }
            }
            AppDomain.CurrentDomain.SetData("notes", Notes.ToArray());
        }

        /// <summary>
        /// Until disposed, each modal dialog on this thread is noted and closed: by its Close
        /// button where it has one, else with the answer given.
        /// </summary>
        public static IDisposable AnswerDialogs(DialogResult answer)
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    Note(dialog.Text);
                    Button close = Find<Button>(dialog, "Close");
                    if (close != null) close.PerformClick();
                    else dialog.DialogResult = answer;
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// The first control of that type on the form whose text is the one given.
        /// </summary>
        public static T Find<T>(Control parent, string text) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T found && c.Text == text) return found;
                T inner = Find<T>(c, text);
                if (inner != null) return inner;
            }
            return null;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
