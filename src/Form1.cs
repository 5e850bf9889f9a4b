/*
 * Runs the program as a tray-only screenshot tool. On load it installs a global low-level keyboard
 * hook, builds the tray menu and minimises the form so that only the tray icon remains. A capture
 * can start from a left click on the tray icon, from the tray menu, or from the hook seeing
 * virtual-key code 44, and each of these calls takeScreenshot, which writes the primary screen to
 * a bitmap file. The save folder is held both in the defaultSaveLocation field and in the user
 * setting, and the handlers update the two together. Closing the form hides the tray icon and
 * removes the hook.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using ScreenshotTaker.My;
using ScreenshotTaker.My.Resources;

namespace ScreenshotTaker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Mirrors the native low-level keyboard event record field by field; the sequential layout
        /// keeps the field order that the native side writes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct KBDLLHOOKSTRUCT
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int dwExtraInfo;
        }

        [DllImport("user32", EntryPoint = "UnhookWindowsHookEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int UnhookWindowsHookEx(int hHook);

        [DllImport("user32", EntryPoint = "SetWindowsHookExA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SetWindowsHookEx(int idHook, KeyboardHookDelegate lpfn, int hmod, int dwThreadId);

        [DllImport("user32", EntryPoint = "GetAsyncKeyState", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int GetAsyncKeyState(int vKey);

        [DllImport("user32", EntryPoint = "CallNextHookEx", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int CallNextHookEx(int hHook, int nCode, int wParam, ref KBDLLHOOKSTRUCT lParam);

        private const int HC_ACTION = 0;
        // Bit 0: Specifies whether the key is an extended key, such as a function key or a key on the numeric keypad. The value is 1 if the key is an extended key; otherwise, it is 0.
        private const int LLKHF_EXTENDED = 1;
        // Bit 4: Specifies whether the event was injected. The value is 1 if the event was injected; otherwise, it is 0.
        private const int LLKHF_INJECTED = 16;
        // Bit 5: Specifies the context code. The value is 1 if the ALT key is pressed; otherwise, it is 0.
        private const int LLKHF_ALTDOWN = 32;
        // Bit 7: Specifies the transition state. The value is 0 if the key is pressed and 1 if it is being released.
        private const int LLKHF_UP = 128;

        public const int VK_TAB = 0x9;
        public const int VK_CONTROL = 0x11;
        public const int VK_ESCAPE = 0x1B;
        public const int VK_DELETE = 0x2E;
        private const int WH_KEYBOARD_LL = 13;

        /// <summary>
        /// Handle returned by SetWindowsHookEx; zero means no hook is installed, which Hooked,
        /// CheckHooked and UnhookKeyboard all rely on.
        /// </summary>
        public int KeyboardHandle;

        /// <summary>
        /// Holds the delegate handed to native code so it stays reachable while the hook is
        /// installed; a delegate referenced only by the native side could be garbage-collected
        /// while Windows still calls it.
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        private KeyboardHookDelegate callback;

        public delegate int KeyboardHookDelegate(int Code, int wParam, ref KBDLLHOOKSTRUCT lParam);

        private FormWindowState restoreWindowState = FormWindowState.Normal;

        /// <summary>
        /// The handlers are attached and the tray objects created before InitializeComponent, so
        /// Form1_Load can fill them in. Reading MySettings.Default also registers the handler that
        /// saves settings at shutdown.
        /// </summary>
        public Form1()
        {
            Shown += Form1_Shown;
            Load += Form1_Load;
            FormClosing += Form1_FormClosing;
            SizeChanged += Form1_SizeChanged;

            trayMenu = new ContextMenu();
            trayIcon = new NotifyIcon();
            isvisible = true;
            defaultSaveLocation = MySettings.Default.DefaultSaveLocation;
            InitializeComponent();
        }

        /// <summary>
        /// Runs however the form closes, so the hook is removed and the tray icon hidden even when
        /// the close does not come from the tray menu.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            trayIcon.Visible = false;
            UnhookKeyboard();
        }



        private void Form1_Load(object sender, EventArgs e)
        {
            // Mono raises Load again when SizeChanged recreates the handle; the first one did it all.
            if (trayMenu.MenuItems.Count > 0) return;
            // The hook is installed before the tray is built; if it fails, only a message box is
            // shown and loading goes on.
            HookKeyboard();

            string appName = "Screenshot Taker";

            // The fallback folder is also written to the setting, so the next start skips this
            // branch once the settings are saved at shutdown.
            if (string.IsNullOrEmpty(defaultSaveLocation)) // if they don't have a default save location set
            {
                defaultSaveLocation = MyProject.Application.Info.DirectoryPath; // then set it to the program files directory
                MySettings.Default.DefaultSaveLocation = defaultSaveLocation;
            }

            // The menu items added here are what the count check at the top of this method sees,
            // so a second Load returns early.
            trayMenu.MenuItems.Add("Save a Screenshot", menu_takeScreenshot);
            trayMenu.MenuItems.Add("Save a Screenshot as...", menu_takeScreenshotFull);
            trayMenu.MenuItems.Add("Change the Save Location", menu_changeSaveLocation);
            trayMenu.MenuItems.Add("View the Save Location", menu_viewSaveLocation);
            trayMenu.MenuItems.Add("About", menu_about);
            trayMenu.MenuItems.Add("Close", menu_close);

            // The icon stays hidden until the form minimises. Minimising it below triggers
            // SizeChanged, which reveals it.
            trayIcon.Visible = false;
            // The tray shows the form's own icon; takeScreenshot swaps it for the flash icon and
            // then back to this one.
            trayIcon.Icon = Icon;
            trayIcon.Text = appName;
            trayIcon.ContextMenu = trayMenu;

            WindowState = FormWindowState.Minimized;
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            // Shown fires after Load has minimised the form; hiding it keeps the window off
            // screen, so the tray icon is the only visible part.
            Hide();
        }

        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            // isvisible makes this a one-shot: the first minimise moves the app to the tray, and
            // because nothing sets the flag back to true, later size changes do nothing here.
            if (isvisible & WindowState == FormWindowState.Minimized)
            {
                isvisible = false;
                ShowInTaskbar = false;
                trayIcon.Visible = true;
            }
        }

        private bool isvisible;
        private string defaultSaveLocation;

        #region Taking a screenshot

        private void menu_takeScreenshot(object sender, EventArgs e)
        {
            takeScreenshot();
        }

        private void menu_takeScreenshotFull(object sender, EventArgs e)
        {
            // The dialog offers only .bmp and appends the extension when the typed name lacks one.
            FileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = ".bmp";
            sfd.AddExtension = true;
            sfd.Filter = "Bitmap image (*.bmp)|*.bmp";
            sfd.FilterIndex = 1;
            sfd.ValidateNames = true;
            sfd.InitialDirectory = MySettings.Default.DefaultSaveLocation; // set the save directory to be the same as the last screenshot, or default.

            var result = sfd.ShowDialog();

            // Cancel captures nothing; on OK the chosen path is passed on and takeScreenshot uses
            // it as-is instead of building a default name.
            if (result == DialogResult.OK)
            {
                takeScreenshot(sfd.FileName);
            }

            sfd.Dispose();
        }

        #endregion

        #region Menu Items for the tray

        private void menu_changeSaveLocation(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = MySettings.Default.DefaultSaveLocation;

            var result = fbd.ShowDialog();
            // folderName stays empty unless the dialog returns OK, so the check below also filters
            // out a cancel.
            string folderName = "";

            if (result == DialogResult.OK)
            {
                folderName = fbd.SelectedPath;
            }

            fbd.Dispose();
            if (!(folderName == null) & !(folderName == ""))
            {
                // Both copies are updated: the save-as dialog and the view item read the setting,
                // while automatic file names are built from the field.
                MySettings.Default.DefaultSaveLocation = folderName;
                defaultSaveLocation = folderName;

                Popup.TitleText = "Success!";
                Popup.ContentText = "You have successfully changed the default location to: " + Constants.vbCrLf + folderName;
                Popup.Popup();
            }
        }

        private void menu_viewSaveLocation(object sender, EventArgs e)
        {
            Popup.TitleText = "Information:";
            Popup.ContentText = "The default save location is: " + Constants.vbCrLf + MySettings.Default.DefaultSaveLocation;
            Popup.Popup();
        }

        private void menu_close(object sender, EventArgs e)
        {
            // Close raises FormClosing, which unhooks the keyboard; because the shutdown mode ends
            // the application after the main form closes, this exits the program.
            trayIcon.Visible = false;
            Close();
        }

        private void menu_about(object sender, EventArgs e)
        {
            Popup.TitleText = "Screenshot Taker";
            Popup.ContentText = "Screenshot Taker is Copyright 2006-2008 Example Vendor Corp.";
            Popup.Popup();
        }
        #endregion

        #region Tray Icon

        /// <summary>
        /// Only the left button captures, which leaves the right button free to open the context
        /// menu.
        /// </summary>
        private void takeScreenshotClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                takeScreenshot();
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("trayIcon")]
        private NotifyIcon _trayIcon;
        #endregion

        #region Taking the screenshot
        private void takeScreenshot(string saveLocation = null)
        {
            // The flash icon marks the capture and is swapped back to the form icon at the end, also
            // when saving fails.
            trayIcon.Icon = Resources.Camera_Flash;

            // The bitmap and the copied area both come from the primary screen's bounds, and
            // copying starts at the screen origin, so only that screen is captured; a 1920x1080
            // primary screen gives a 1920x1080 image.
            Bitmap objBitmap = new Bitmap(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);

            string tmpSaveFullLocation;

            Graphics objGraphics = Graphics.FromImage(objBitmap);
            objGraphics.CopyFromScreen(0, 0, 0, 0, new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height), CopyPixelOperation.SourceCopy);

            // A null or empty path, as passed by the hook, the tray click and the first menu item,
            // selects the automatic name: the folder, "screenshot", the year, the day of the year
            // without padding (45 for the 45th day), and the current tick count, which keeps names
            // apart within one day.
            if ((saveLocation == null) | (saveLocation == ""))
            {
                // make a default file name, since the user didn't give us one
                tmpSaveFullLocation = defaultSaveLocation + System.IO.Path.DirectorySeparatorChar + "screenshot" + DateAndTime.Today.Year + DateAndTime.Today.DayOfYear + Strings.Format(DateAndTime.Now.Ticks) + ".bmp";
            }
            else
            {
                tmpSaveFullLocation = saveLocation;
                saveLocation = null;
            }

            // A save error still reaches the caller, but only after the finally block has disposed
            // the objects and restored the icon.
            try
            {
                objBitmap.Save(tmpSaveFullLocation); // Save the bitmap
            }
            finally
            {
                // Clean up references...
                objGraphics.Dispose();
                objBitmap.Dispose();

                objGraphics = null;
                objBitmap = null;
                tmpSaveFullLocation = null;
                trayIcon.Icon = Icon;
            }
        }
        #endregion

        #region popup

        /// <summary>
        /// Attached to the popup's Close event by the Popup property setter, so closing the
        /// notifier hides it.
        /// </summary>
        private void Popup_Close()
        {
            Popup.Hide();
        }

        #endregion

        #region Windows Hook for PrtScr

        /// <summary>
        /// Starts a capture when the event's key code is 44 and GetAsyncKeyState reports that key
        /// as not held, meaning its high bit is clear and the result is not negative. It returns
        /// false in every case, so KeyboardCallback always hands the event on.
        /// </summary>
        public bool IsHooked(ref KBDLLHOOKSTRUCT Hookstruct)
        {
            if (Hookstruct.vkCode == 44 & GetAsyncKeyState(44) >= 0)
            {
                takeScreenshot();
            }
            return false;
        }

        private void HookedState(string Text)
        {
        }

        /// <summary>
        /// Windows calls this for each keyboard event system-wide. Only HC_ACTION codes are
        /// examined, and a true from IsHooked would return 1, which keeps the key from later hooks
        /// and from the target window.
        /// </summary>
        public int KeyboardCallback(int Code, int wParam, ref KBDLLHOOKSTRUCT lParam)
        {
            if (Code == HC_ACTION)
            {
                if (IsHooked(ref lParam) == true)
                {
                    return 1;
                }
            }

            // Passing the event on with the stored handle keeps the other hooks and the focused
            // window receiving keys.
            return CallNextHookEx(KeyboardHandle, Code, wParam, ref lParam); // continue on
        }

        public void HookKeyboard()
        {
            callback = KeyboardCallback;
            // WH_KEYBOARD_LL with thread id 0 installs a global low-level hook, using the module
            // handle of the running assembly's first module. A zero result means failure, which
            // CheckHooked reports.
            KeyboardHandle = SetWindowsHookEx(WH_KEYBOARD_LL, callback, Marshal.GetHINSTANCE(Assembly.GetExecutingAssembly().GetModules()[0]).ToInt32(), 0);
            CheckHooked();
        }

        public void CheckHooked()
        {
            if (Hooked())
            {
                // it's all OK
            }
            else
            {
                // Err().LastDllError returns the error code left by the last platform call
                // declared with SetLastError, which here is SetWindowsHookEx.
                Interaction.MsgBox("Keyboard hook failed: " + Information.Err().LastDllError, MsgBoxStyle.OkOnly);
            }
        }

        private bool Hooked()
        {
            return !(KeyboardHandle == 0);
        }

        public void UnhookKeyboard()
        {
            // Skips the native call when no hook was installed, so closing after a failed hook
            // makes no unhook call.
            if (Hooked())
            {
                UnhookWindowsHookEx(KeyboardHandle);
            }
        }
        #endregion
    }
}
