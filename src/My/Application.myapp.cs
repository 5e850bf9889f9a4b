/*
 * Sets up the application model: single instance, visual styles, settings saved on exit, and
 * shutdown once the main form closes, with Form1 as the main form.
 */
namespace ScreenshotTaker.My
{
    internal partial class MyApplication
    {
        [System.Diagnostics.DebuggerStepThrough()]
        public MyApplication() : 
                base(Microsoft.VisualBasic.ApplicationServices.AuthenticationMode.Windows)
        {
            this.IsSingleInstance = true;
            this.EnableVisualStyles = true;
            this.SaveMySettingsOnExit = true;
            this.ShutdownStyle = Microsoft.VisualBasic.ApplicationServices.ShutdownMode.AfterMainFormCloses;
        }
        [System.Diagnostics.DebuggerStepThrough()]
        protected override void OnCreateMainForm()
        {
            // Reading Forms.Form1 creates the form through MyForms on first access.
            this.MainForm = global::ScreenshotTaker.My.MyProject.Forms.Form1;
        }
    }
}
