/*
 * Drives Form1's tray behaviour end to end. Each test builds the form around a new save folder,
 * clicks tray menu entries by their text, and checks the files written, the saved setting and the
 * notifier window. Dialog answers are set up before the click that opens the dialog. Private
 * members are reached by name, so renaming trayMenu, trayIcon, window, takeScreenshotClick or
 * OnShutdown breaks these tests. The last tests talk to the keyboard hook and to an X11 display
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.ApplicationServices;
using ScreenshotTaker.My;
using Xunit;

namespace ScreenshotTaker.Tests
{
    public class TrayTests
    {
        private static ContextMenu Menu(Form1 form) => Ui.Member<ContextMenu>(form, "trayMenu");

        /// <summary>
        /// Single throws when an entry is missing or duplicated, so any change to a menu text fails
        /// here.
        /// </summary>
        private static void Click(Form1 form, string entry) => Menu(form).MenuItems.Cast<MenuItem>().Single(m => m.Text == entry).PerformClick();

        /// <summary>
        /// The notifier's window field stays null until its first Popup.
        /// </summary>
        private static Form Window(Form1 form) => Ui.Member<Form>(form.Popup, "window");

        /// <summary>
        /// Only .bmp files count as screenshots, which lets other files in a folder be ignored.
        /// </summary>
        private static string[] Shots(string folder) => Directory.GetFiles(folder, "*.bmp");

        [Fact]
        public void Start_HidesIntoTheTrayWithItsMenuAndHook()
        {
            Ui.WithForm("", form =>
            {
                Assert.False(form.Visible);
                Assert.True(Ui.Member<NotifyIcon>(form, "trayIcon").Visible);
                Assert.Equal(new[] { "Save a Screenshot", "Save a Screenshot as...", "Change the Save Location", "View the Save Location", "About", "Close" },
                    Menu(form).MenuItems.Cast<MenuItem>().Select(m => m.Text));
                // A nonzero handle shows that the keyboard hook was installed at startup.
                Assert.NotEqual(0, form.KeyboardHandle);
                // An empty save location given to the form ends up replaced by the program's own
                // directory.
                Assert.Equal(MyProject.Application.Info.DirectoryPath, MySettings.Default.DefaultSaveLocation);
                Assert.True(Directory.Exists(MySettings.Default.DefaultSaveLocation));
            });
        }

        [Fact]
        public void SaveAScreenshot_SavesTheScreenInTheSaveFolder()
        {
            string folder = Ui.NewFolder();
            Ui.WithForm(folder, form =>
            {
                Click(form, "Save a Screenshot");
                string shot = Assert.Single(Shots(folder));
                DateTime today = DateTime.Today;
                // Year and day of year are not zero-padded, so the pattern cannot tell them apart;
                // it only requires at least 17 further digits before the extension.
                Assert.Matches("^screenshot" + today.Year + today.DayOfYear + @"\d{17,}\.bmp$", Path.GetFileName(shot));
                using (var image = Image.FromFile(shot))
                {
                    // The saved image covers the full primary screen bounds, not just the working
                    // area.
                    Assert.Equal(Screen.PrimaryScreen.Bounds.Size, image.Size);
                }
                // Same checks that it is the very same Icon instance, not just an equal one.
                Assert.Same(form.Icon, Ui.Member<NotifyIcon>(form, "trayIcon").Icon);
            });
        }

        [Fact]
        public void SaveAScreenshotAs_SavesUnderTheTypedNameAndCancelSavesNothing()
        {
            string folder = Ui.NewFolder();
            Ui.WithForm(folder, form =>
            {
                // The first answer cancels the dialog, and nothing may be saved.
                Ui.WhenDialogOpens(dialog => { Ui.PointAt(dialog); Ui.Xdo("key", "Escape"); });
                Click(form, "Save a Screenshot as...");
                Assert.Empty(Shots(folder));

                Ui.WhenDialogOpens(dialog => { Ui.PointAt(dialog); Ui.Xdo("type", "mine"); Ui.Xdo("key", "Return"); });
                Click(form, "Save a Screenshot as...");
                // The typed name gets .bmp appended and lands in the save folder.
                Assert.Equal(new[] { Path.Combine(folder, "mine.bmp") }, Shots(folder));
            });
        }

        /// <summary>Picks the folder Personal (HOME) in the folder dialog with the mouse, then OK or Cancel.</summary>
        private static void ChooseHome(string button)
        {
            Ui.WhenDialogOpens(dialog =>
            {
                var tree = Ui.Find<TreeView>(dialog);
                // Matches the exact label Personal among the children of the first root node.
                TreeNode home = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Personal");
                // Aims 5 pixels into the node's label at half its height and converts that to
                // screen coordinates for the pointer.
                Point at = tree.PointToScreen(new Point(home.Bounds.X + 5, home.Bounds.Y + home.Bounds.Height / 2));
                Ui.Xdo("mousemove", at.X, at.Y, "click", 1);
                Button pressed = dialog.Controls.OfType<Button>().Single(b => b.Text == button);
                at = pressed.PointToScreen(new Point(pressed.Width / 2, pressed.Height / 2));
                // The button is pressed only after the tree click, so an OK returns the selected
                // folder.
                Ui.Xdo("sleep", 0.3, "mousemove", at.X, at.Y, "click", 1);
            });
        }

        private static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        [Fact]
        public void ChangeTheSaveLocation_OkMovesTheSavesAndCancelChangesNothing()
        {
            string folder = Ui.NewFolder();
            Ui.WithForm(folder, form =>
            {
                ChooseHome("Cancel");
                Click(form, "Change the Save Location");
                Assert.Equal(folder, MySettings.Default.DefaultSaveLocation);
                // A null window proves Popup never ran, so Cancel shows no notice.
                Assert.Null(Ui.Member<Form>(form.Popup, "window"));

                ChooseHome("OK");
                Click(form, "Change the Save Location");
                Assert.Equal(Home, MySettings.Default.DefaultSaveLocation);
                Assert.True(Window(form).Visible);
                Assert.Equal("Success!", form.Popup.TitleText);
                Assert.EndsWith(Home, form.Popup.ContentText);

                string[] before = Shots(Home);
                Click(form, "Save a Screenshot");
                // Except(before) allows for bitmaps already in the home folder; exactly one new
                // file must appear.
                Assert.Single(Shots(Home).Except(before));
                Assert.Empty(Shots(folder));
            });
        }

        [Fact]
        public void SettingKept_TheChosenFolderIsSavedOnExit()
        {
            Ui.WithForm(Ui.NewFolder(), form =>
            {
                ChooseHome("OK");
                Click(form, "Change the Save Location");
                Click(form, "Close");
            });
            // Runs the protected OnShutdown on the application object, then reads the value
            // through a new MySettings instance instead of the cached Default, so only a persisted
            // value passes.
            typeof(WindowsFormsApplicationBase).GetMethod("OnShutdown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Ui.SavingApplication, null);
            Assert.Equal(Home, new MySettings().DefaultSaveLocation);
        }

        [Fact]
        public void ViewTheSaveLocation_PopsUpAtTheBottomRightAndHidesAfterItsDelay()
        {
            string folder = Ui.NewFolder();
            Ui.WithForm(folder, form =>
            {
                // A short delay so the automatic hide can be watched within the test.
                form.Popup.ShowDelay = 1500;
                Click(form, "View the Save Location");
                Form window = Window(form);
                Assert.True(window.Visible);
                Assert.Equal("Information:", form.Popup.TitleText);
                Assert.Equal("The default save location is: \r\n" + folder, form.Popup.ContentText);
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                // The 400 by 100 size is expected from the form's notifier setup, placed at the
                // bottom right of the working area.
                Assert.Equal(new Rectangle(area.Right - 400, area.Bottom - 100, 400, 100), window.Bounds);

                // After 1000 of the 1500 ms the notice must still show; the test then waits until
                // it is hidden.
                Ui.Wait(1000);
                Assert.True(window.Visible);
                Ui.Pump(() => !window.Visible);
            });
        }

        [Fact]
        public void About_PopsUpTheNoticeAndItsCloseCrossHidesIt()
        {
            Ui.WithForm(Ui.NewFolder(), form =>
            {
                bool closed = false;
                form.Popup.Close += () => closed = true;
                form.Popup.ShowDelay = 60000;
                Click(form, "About");
                Form window = Window(form);
                Assert.True(window.Visible);
                Assert.Equal("Screenshot Taker", form.Popup.TitleText);
                Assert.Equal("Screenshot Taker is Copyright 2006-2008 Example Vendor Corp.", form.Popup.ContentText);

                // y = Top + 8 is inside the 16-pixel header, but Right - 40 is outside the close
                // square, which covers only the last 16 pixels; Right - 8 below is inside it.
                Ui.Xdo("mousemove", window.Right - 40, window.Top + 8, "click", 1);
                Ui.Wait(500);
                Assert.False(closed);
                Assert.True(window.Visible);
                Ui.Xdo("mousemove", window.Right - 8, window.Top + 8, "click", 1);
                // With a 60-second ShowDelay, a quick hide can only come from Form1's handler for
                // Close, not from the timer.
                Ui.Pump(() => !window.Visible);
                Assert.True(closed);
            });
        }

        [Fact]
        public void TrayIconClick_LeftTakesAScreenshotOtherButtonsNone()
        {
            string folder = Ui.NewFolder();
            Ui.WithForm(folder, form =>
            {
                Ui.Call(form, "takeScreenshotClick", null, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
                Assert.Empty(Shots(folder));
                Ui.Call(form, "takeScreenshotClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Single(Shots(folder));
            });
        }

        [Fact]
        public void PrintScreen_OnePressOneScreenshotEveryKeyPassesOnToTheNextHook()
        {
            string folder = Ui.NewFolder();
            var passedOn = new List<int>();
            // Records the vkCode of every key that reaches the next hook in the chain and lets it
            // through by returning 0.
            Form1.KeyboardHookDelegate next = (int code, int wParam, ref Form1.KBDLLHOOKSTRUCT key) => { passedOn.Add(key.vkCode); return 0; };
            int nextHandle = 0;
            try
            {
                Ui.WithForm(folder, form =>
                {
                    Ui.Xdo("key", "Print");
                    // After the first file appears, a further 500 ms must pass without a second
                    // one.
                    Ui.Pump(() => Shots(folder).Length > 0);
                    Ui.Wait(500);
                    Assert.Single(Shots(folder));

                    var other = new Form1.KBDLLHOOKSTRUCT { vkCode = 65 };
                    // A direct call with another key code returns 0 and must not save anything.
                    Assert.Equal(0, form.KeyboardCallback(0, 0x100, ref other));
                    Assert.Single(Shots(folder));
                    // The pressed key reached the next hook twice and the direct call once, so the
                    // form passes every key on.
                    Assert.Equal(new[] { 44, 44, 65 }, passedOn);
                }, () => nextHandle = Form1.SetWindowsHookEx(13, next, 0, 0));
            }
            finally
            {
                Form1.UnhookWindowsHookEx(nextHandle);
                // Keeps the delegate alive until the native hook is removed, since unmanaged code
                // holds a pointer to it.
                GC.KeepAlive(next);
            }
        }

        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libX11.so.6")] private static extern int XGrabKey(IntPtr display, int keycode, uint modifiers, IntPtr window, bool ownerEvents, int pointerMode, int keyboardMode);
        [DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, bool discard);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);

        [Fact]
        public void HookRefused_ShowsTheErrorThenTheMenuWorks()
        {
            IntPtr other = XOpenDisplay(null);
            // A separate display connection grabs one key on the root window; with that grab in
            // place, the form's hook is expected to fail.
            XGrabKey(other, XKeysymToKeycode(other, (IntPtr)0xff61), 0, XDefaultRootWindow(other), false, 1, 1);
            XSync(other, false);
            string message = null;
            try
            {
                string folder = Ui.NewFolder();
                Ui.WithForm(folder, form =>
                {
                    Assert.Equal(0, form.KeyboardHandle);
                    Click(form, "Save a Screenshot");
                    Assert.Single(Shots(folder));
                }, () => Ui.WhenDialogOpens(box =>
                {
                    // Joins every private string field of the message box, so the text is found
                    // without knowing the field's name.
                    message = string.Join(" ", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box)));
                    // Dismissing the box lets the form finish starting up.
                    box.AcceptButton.PerformClick();
                }));
            }
            finally
            {
                // Closing the connection releases the key grab, even when the test fails.
                XCloseDisplay(other);
            }
            // The number after the prefix must be nonzero, because [1-9] rejects 0.
            Assert.Matches(@"Keyboard hook failed: [1-9]\d*", message);
        }
    }
}
