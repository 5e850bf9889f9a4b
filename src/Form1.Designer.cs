#pragma warning disable 1591

namespace ScreenshotTaker {
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using ScreenshotTaker.My;
    using ScreenshotTaker.My.Resources;
    
    
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class Form1 : System.Windows.Forms.Form {

        private System.ComponentModel.IContainer components;

        [System.Runtime.CompilerServices.AccessedThroughProperty("Popup")]
        private PopupNotifier _Popup;

        [System.Runtime.CompilerServices.AccessedThroughProperty("trayMenu")]
        private ContextMenu _trayMenu;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.Popup = new PopupNotifier();
            this.SuspendLayout();
            // 
            // Popup
            // 
            this.Popup.ContentFont = new Font("Tahoma", 8F);
            this.Popup.ContentText = null;
            this.Popup.HeaderColor = Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Popup.Image = global::ScreenshotTaker.My.Resources.Resources.Info;
            this.Popup.ImagePosition = new Point(12, 21);
            this.Popup.ImageSize = new Size(42, 45);
            this.Popup.LinkHoverColor = Color.Black;
            this.Popup.OptionsMenu = null;
            this.Popup.ShowDelay = 1000;
            this.Popup.Size = new Size(400, 100);
            this.Popup.TextPadding = new Padding(5);
            this.Popup.TitleColor = Color.Black;
            this.Popup.TitleFont = new Font("Trebuchet MS", 9.75F, FontStyle.Bold);
            this.Popup.TitleText = null;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(214, 0);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Screenshot Taker";
            this.ResumeLayout(false);
        }

        internal virtual PopupNotifier Popup {
            [System.Diagnostics.DebuggerNonUserCode()]
            get {
                return this._Popup;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                PopupNotifier.CloseEventHandler obj1 = this.Popup_Close;
                if ((this._Popup != null)) {
                    this._Popup.Close -= obj1;
                }
                this._Popup = value;
                if ((this._Popup != null)) {
                    this._Popup.Close += obj1;
                }
            }
        }
        
        private ContextMenu trayMenu {
            [System.Diagnostics.DebuggerNonUserCode()]
            get {
                return this._trayMenu;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._trayMenu = value;
            }
        }
        
        private NotifyIcon trayIcon {
            [System.Diagnostics.DebuggerNonUserCode()]
            get {
                return this._trayIcon;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                MouseEventHandler obj1 = this.takeScreenshotClick;
                if ((this._trayIcon != null)) {
                    this._trayIcon.MouseClick -= obj1;
                }
                this._trayIcon = value;
                if ((this._trayIcon != null)) {
                    this._trayIcon.MouseClick += obj1;
                }
            }
        }
    }
}

#pragma warning restore 1591
