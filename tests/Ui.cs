using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ScreenshotTaker.My;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScreenshotTaker.Tests
{
    /// <summary>
    /// Runs a test as the program runs Form1: on a UI thread of its own, with the form that
    /// My.Forms creates, shown, hidden into the tray and closed at the end.
    /// </summary>
    internal static class Ui
    {
        /// <summary>My.Application of the thread that first read My.Settings: its Shutdown saves them.</summary>
        internal static readonly MyApplication SavingApplication = FirstApplication();

        private static MyApplication FirstApplication()
        {
            MyApplication application = MyProject.Application;
            Assert.NotNull(MySettings.Default);
            return application;
        }

        internal static void WithForm(string saveFolder, Action<Form1> test, Action beforeShow = null)
        {
            MyApplication unused = SavingApplication;
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    MySettings.Default.DefaultSaveLocation = saveFolder;
                    Form1 form = MyProject.Forms.Form1;
                    beforeShow?.Invoke();
                    form.Show();
                    Pump(() => !form.Visible);
                    // The tray takes the icon a moment after it shows, and lets it go a moment after it goes.
                    Wait(300);
                    try { test(form); }
                    finally
                    {
                        form.Close();
                        form.Dispose();
                        form.Popup.Dispose();
                        Member<NotifyIcon>(form, "trayIcon").Dispose();
                        Wait(300);
                    }
                }
                catch (Exception e) { failure = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(60000), "the form's thread hangs");
            if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
        }

        internal static void Pump(Func<bool> until, int milliseconds = 5000)
        {
            var clock = Stopwatch.StartNew();
            while (!until() && clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(until(), "timed out");
        }

        internal static void Wait(int milliseconds)
        {
            var clock = Stopwatch.StartNew();
            Pump(() => clock.ElapsedMilliseconds >= milliseconds, milliseconds + 1000);
        }

        /// <summary>Once a modal window opens on this thread, hands it to act, inside its own loop.</summary>
        internal static void WhenDialogOpens(Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (dialog == null) return;
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        internal static T Find<T>(Control parent) where T : Control
        {
            return parent.Controls.Cast<Control>()
                .Select(c => c as T ?? Find<T>(c)).FirstOrDefault(c => c != null);
        }

        /// <summary>The user's own input, through the X server; true when xdotool succeeds.</summary>
        internal static bool Xdo(params object[] args)
        {
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", string.Join(" ", args)) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                xdotool.StandardOutput.ReadToEnd();
                xdotool.WaitForExit();
                return xdotool.ExitCode == 0;
            }
        }

        /// <summary>Points at the middle of a window, so that the keys typed go to it.</summary>
        internal static void PointAt(Control window)
        {
            var middle = window.PointToScreen(new System.Drawing.Point(window.Width / 2, window.Height / 2));
            Xdo("mousemove", middle.X, middle.Y);
        }

        internal static T Member<T>(object owner, string name)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo property = owner.GetType().GetProperty(name, any);
            return (T)(property != null ? property.GetValue(owner) : owner.GetType().GetField(name, any).GetValue(owner));
        }

        internal static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "shots-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
