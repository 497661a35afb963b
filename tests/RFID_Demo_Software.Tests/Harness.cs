/*
 * Runs each test against a real pseudo-terminal: Reader starts socat, which links a PTY at a fixed
 * path to ReaderStandIn.exe or another command and gathers stderr into a log, and Ui drives Form1
 * on its own STA thread through reflection on its private fields. A test builds the Reader before
 * calling WithForm, so the port exists when the form searches. Disposing the Reader waits until
 * the link is gone, and because every test uses the same port path, the assembly attribute turns
 * off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RFID_Demo_Software;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RFID_Demo_Software.Tests
{
    /// <summary>
    /// The reader stand-in behind socat on /dev/ttyUSB0, fresh for each test; its stderr is the log.
    /// </summary>
    public sealed class Reader : IDisposable
    {
        public const string Port = "/dev/ttyUSB0";
        private readonly Process socat;
        private readonly StringBuilder log = new StringBuilder();

        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "RFID_Demo_Software.slnx")))
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return dir;
            }
        }

        /// <param name="device">the command behind the port; by default the reader stand-in</param>
        /// <param name="replies">a sed script that the stand-in's replies pass through</param>
        public Reader(string device = null, string replies = null)
        {
            string exe = Path.Combine(Root, "stubs", "ReaderStandIn", "bin", "ReaderStandIn.exe");
            if (replies != null)
            {
                string script = Path.GetTempFileName();
                // sed -u hands on each reply line at once instead of holding it in a buffer.
                File.WriteAllText(script, "mono " + exe + " | sed -u '" + replies + "'\n");
                device = "sh " + script;
            }
            // raw and echo=0 keep the PTY from altering bytes or sending written bytes back to
            // whoever reads the port; link= creates the fixed path Form1 lists.
            var start = new ProcessStartInfo("socat", "PTY,link=" + Port + ",raw,echo=0 \"EXEC:" + (device ?? "mono " + exe) + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            socat = Process.Start(start);
            // Lines arrive on another thread, so writes and reads of log share a lock; stderr
            // lines of the EXEC child, such as "ready" and the logged frames tests search, land
            // here too.
            socat.ErrorDataReceived += (sender, e) => { lock (log) log.AppendLine(e.Data); };
            socat.BeginErrorReadLine();
            // && binds before ||: a custom device without a sed script only needs the link to
            // exist, while ReaderStandIn, piped or not, must also have logged "ready"; new
            // Reader("sleep 60") returns once the link appears.
            WaitFor(() => (device != null && replies == null || Log.Contains("ready")) && File.Exists(Port));
        }

        public string Log
        {
            get { lock (log) return log.ToString(); }
        }

        public static void WaitFor(Func<bool> condition)
        {
            // Up to 100 polls 50 ms apart, about five seconds, then a final assert fails the test
            // if the condition still doesn't hold.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        public void Dispose()
        {
            Process.Start("kill", socat.Id.ToString()).WaitForExit();
            socat.WaitForExit();
            // Waiting for the link to vanish keeps the next constructor from seeing a stale link
            // and returning early.
            WaitFor(() => !File.Exists(Port));
        }
    }

    public static class Ui
    {
        /// <summary>
        /// Shows Form1 as the program does, on a thread of its own, and runs the body on it.
        /// </summary>
        public static void WithForm(Action<Form1> body, bool autoSearch = true)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                var form = new Form1();
                try
                {
                    Get<CheckBox>(form, "AutoCOMSearch_Checkbox").Checked = autoSearch;
                    form.Show();
                    Application.DoEvents();
                    body(form);
                }
                catch (Exception e)
                {
                    // Kept and rethrown on the test thread with its original stack; otherwise a
                    // failure on the form thread would not fail the test.
                    failure = e;
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                }
            });
            thread.IsBackground = true;
            // WinForms controls need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A modal box nobody closes keeps the thread busy, and this limit turns that into a
            // failure.
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the form did not finish (a message box?)");
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>
        /// Runs the action and closes each message box that it shows; returns their captions and texts.
        /// </summary>
        public static List<string> Dismissing(Form1 form, Action action)
        {
            var shown = new List<string>();
            // A forms timer ticks on this thread, and a modal box pumps messages, so ticks still
            // run while the action waits inside the box.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms)
                    if (box != form)
                    {
                        shown.Add(box.Text + " | " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.Close();
                        // Closing removes the box from OpenForms, so the loop stops after one box
                        // per tick; entries read "caption | msgbox_text".
                        return;
                    }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return shown;
        }

        public static T Get<T>(Form1 form, string name)
        {
            // A wrong field name makes GetField return null and this call throw.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static string Text(Form1 form, string name)
        {
            return Get<Control>(form, name).Text;
        }

        public static void Set(Form1 form, string name, string text)
        {
            Get<Control>(form, name).Text = text;
        }

        public static void Click(Form1 form, string button)
        {
            // PerformClick skips a button that can't be selected, such as one on a tab page that
            // isn't shown, so callers switch tabs first; DoEvents then runs what the handler
            // queued.
            Get<Button>(form, button).PerformClick();
            Application.DoEvents();
        }

        public static void Tab(Form1 form, string page)
        {
            Get<TabControl>(form, "tabControl1").SelectedTab = Get<TabPage>(form, page);
            Application.DoEvents();
        }

        public static string[] Data(Form1 form)
        {
            var data = new string[6];
            for (int i = 0; i < 6; i++)
                data[i] = Text(form, "U_Dat" + (i + 1) + "_textBox");
            return data;
        }
    }
}
