using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CalcLetter.Tests
{
    /// <summary>
    /// CalcLetterGUI keeps setting.ini, tmp\ and sample\ in Application.StartupPath, the folder of
    /// the running exe, and the test host runs from the SDK's folder. So a GUI test's body runs in
    /// a child process of this exe, started from the test output folder beside CalcLetter.exe.
    /// </summary>
    public static class Child
    {
        static bool in_child;

        public static void Run(object test, Action body, [CallerMemberName] string method = "")
        {
            if (in_child)
            {
                body();
                return;
            }
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "CalcLetter.Tests.exe") + "\" " + test.GetType().FullName + " " + method)
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process p = Process.Start(psi))
            {
                var error = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                bool exited = p.WaitForExit(120000);
                if (!exited) p.Kill();
                Assert.True(exited && p.ExitCode == 0, output + error.Result);
            }
        }

        [STAThread]
        static int Main(string[] args)
        {
            in_child = true;
            // Each test starts as a first start of the program.
            File.Delete("setting.ini");
            Type type = Type.GetType(args[0]);
            try
            {
                type.GetMethod(args[1]).Invoke(Activator.CreateInstance(type), null);
                return 0;
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
                return 1;
            }
        }
    }

    /// <summary>
    /// Starts the main window as Program.Main does and reaches its private members.
    /// </summary>
    public static class Gui
    {
        const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Each modal dialog that showed, as "type: label texts", in order. The dialogs are closed
        /// with Cancel, as a user who only reads them would.
        /// </summary>
        public static List<string> Dialogs = new List<string>();

        static System.Windows.Forms.Timer closer;

        public static CalcLetterGUI Start()
        {
            if (closer == null)
            {
                closer = new System.Windows.Forms.Timer { Interval = 50 };
                closer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray())
                    {
                        Dialogs.Add(f.GetType().Name + ": " + string.Join("|", f.Controls.OfType<Label>().Select(l => l.Text)));
                        f.DialogResult = DialogResult.Cancel;
                    }
                };
                closer.Start();
            }
            var gui = new CalcLetterGUI();
            gui.Show();
            Pump(() => gui.Text.EndsWith("試用版"));
            return gui;
        }

        /// <summary>
        /// Runs the message loop until done() holds.
        /// </summary>
        public static void Pump(Func<bool> done, int timeout_ms = 20000)
        {
            var sw = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(sw.ElapsedMilliseconds < timeout_ms, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Types text into the input box and waits for its conversion and display.
        /// </summary>
        public static void Type(CalcLetterGUI gui, string text)
        {
            gui.TextBox_Input.Text = text;
            Pump(() => !Get<System.Windows.Forms.Timer>(gui, "Timer_InputUpdate").Enabled);
        }

        /// <summary>
        /// Clicks CALC and waits for the answer to be drawn.
        /// </summary>
        public static string Calc(CalcLetterGUI gui)
        {
            Get<Button>(gui, "Button_Calculate").PerformClick();
            Pump(() => !Get<System.Windows.Forms.Timer>(gui, "Timer_Calc").Enabled);
            return Get<string>(gui, "tex_answer");
        }

        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, ANY).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, ANY).Invoke(o, args);
        }

        public static string Ini(string section, string key)
        {
            var sb = new System.Text.StringBuilder(1024);
            CalcLetterGUI.GetPrivateProfileString(section, key, "", sb, 1024, ".\\setting.ini");
            return sb.ToString();
        }
    }
}
