/*
 * Draws a small notice in the bottom right corner of the primary screen's working area and hides
 * it again after a delay. Popup creates the window once, hooks its paint and mouse events, places
 * it from Size, restarts the hide timer with ShowDelay and shows it; the timer's Tick calls Hide.
 * Painting and mouse hit tests use the same window-relative rectangles (CloseBounds,
 * ContentBounds), so a layout change moves both together. A left click on the cross only raises
 * Close, and the notifier does not hide itself on that click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ScreenshotTaker.My.Resources;

namespace ScreenshotTaker
{
    /// <summary>
    /// A small notice window at the bottom right of the primary screen's working area. It shows a
    /// title and a text beside an image, hides itself ShowDelay milliseconds after it appears, and
    /// raises Close when its close cross is clicked.
    /// </summary>
    public class PopupNotifier : Component
    {
        public delegate void CloseEventHandler();

        public event CloseEventHandler Close;

        public Font ContentFont { get; set; }
        public string ContentText { get; set; }
        public Color HeaderColor { get; set; }
        public Image Image { get; set; }
        public Point ImagePosition { get; set; }
        public Size ImageSize { get; set; }
        public Color LinkHoverColor { get; set; }
        public ContextMenu OptionsMenu { get; set; }
        public int ShowDelay { get; set; }
        public Size Size { get; set; }
        public Padding TextPadding { get; set; }
        public Color TitleColor { get; set; }
        public Font TitleFont { get; set; }
        public string TitleText { get; set; }

        private const int HeaderHeight = 16;

        /// <summary>
        /// A Windows Forms timer, so Tick and the Hide it calls run on the UI thread that owns the
        /// window.
        /// </summary>
        private readonly Timer hideTimer = new Timer();
        /// <summary>
        /// Null until the first Popup, then reused for every later popup; Hide and Dispose both
        /// tolerate null.
        /// </summary>
        private NoticeWindow window;
        /// <summary>
        /// Chooses the content text colour and is kept current by the mouse handlers.
        /// </summary>
        private bool mouseOverContent;

        public PopupNotifier()
        {
            // Hide stops the timer, so each Popup leads to at most one automatic hide.
            hideTimer.Tick += (sender, e) => Hide();
        }

        /// <summary>
        /// Shows the window with the current texts. Called again while it shows, it repaints the
        /// texts and starts the time to hiding again.
        /// </summary>
        public void Popup()
        {
            // Handlers are attached only when the window is created, so repeated popups never
            // subscribe twice.
            if (window == null)
            {
                window = new NoticeWindow();
                window.Paint += Window_Paint;
                window.MouseMove += Window_MouseMove;
                window.MouseLeave += Window_MouseLeave;
                window.MouseClick += Window_MouseClick;
            }

            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Example: a working area with Right 1920 and Bottom 1040 and a Size of 400 by 100
            // give bounds (1520, 940, 400, 100).
            window.Bounds = new Rectangle(area.Right - Size.Width, area.Bottom - Size.Height, Size.Width, Size.Height);
            // Forces a repaint so changed title or content text shows even if the window is
            // already visible.
            window.Invalidate();

            // Stopping before restarting makes a repeated Popup count the full ShowDelay again;
            // ShowDelay must be at least 1, because a Windows Forms Timer rejects a smaller
            // Interval.
            hideTimer.Stop();
            hideTimer.Interval = ShowDelay;
            hideTimer.Start();
            window.Show();
        }

        public void Hide()
        {
            // Stopping first keeps an earlier countdown from firing after an outside Hide.
            hideTimer.Stop();
            if (window != null)
            {
                window.Hide();
            }
        }

        private Rectangle CloseBounds
        {
            // A header-high square at the right end of the header; with a width of 400 it spans x
            // 384 to 399 and y 0 to 15.
            get { return new Rectangle(Size.Width - HeaderHeight, 0, HeaderHeight, HeaderHeight); }
        }

        private int TextLeft
        {
            // Text starts after the image's right edge. Example: ImagePosition.X 10, ImageSize
            // width 48 and left padding 5 give 63; with no image it is just 5.
            get { return (Image == null ? 0 : ImagePosition.X + ImageSize.Width) + TextPadding.Left; }
        }

        private int ContentTop
        {
            // TextPadding.Top is added twice, above the title and between title and content.
            // Example: 16 + 5 + a title font height of 15 + 5 = 41.
            get { return HeaderHeight + TextPadding.Top + TitleFont.Height + TextPadding.Top; }
        }

        private Rectangle ContentBounds
        {
            // Used both as the wrapping rectangle for the content text and as the hover test area.
            get { return Rectangle.FromLTRB(TextLeft, ContentTop, Size.Width - TextPadding.Right, Size.Height - TextPadding.Bottom); }
        }

        private void Window_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            using (var header = new SolidBrush(HeaderColor))
            {
                g.FillRectangle(header, 0, 0, Size.Width, HeaderHeight);
            }
            Bitmap grip = Resources.grip;
            // Integer division centres the grip, so an odd leftover pixel goes to the right or
            // bottom.
            g.DrawImage(grip, (Size.Width - grip.Width) / 2, (HeaderHeight - grip.Height) / 2);

            Rectangle cross = CloseBounds;
            // Shrinks the 16 by 16 close square by 4 on each side, so the cross is drawn in an 8
            // by 8 box.
            cross.Inflate(-4, -4);
            g.DrawLine(Pens.White, cross.Left, cross.Top, cross.Right, cross.Bottom);
            g.DrawLine(Pens.White, cross.Left, cross.Bottom, cross.Right, cross.Top);

            if (Image != null)
            {
                g.DrawImage(Image, new Rectangle(ImagePosition, ImageSize));
            }

            using (var title = new SolidBrush(TitleColor))
            {
                g.DrawString(TitleText, TitleFont, title, TextLeft, HeaderHeight + TextPadding.Top);
            }
            using (var content = new SolidBrush(mouseOverContent ? LinkHoverColor : SystemColors.ControlDarkDark))
            {
                g.DrawString(ContentText, ContentFont, content, ContentBounds);
            }
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            SetMouseOverContent(ContentBounds.Contains(e.Location));
        }

        private void Window_MouseLeave(object sender, EventArgs e)
        {
            SetMouseOverContent(false);
        }

        private void SetMouseOverContent(bool over)
        {
            // Repaints only when the hover state changes, not on every mouse move.
            if (over != mouseOverContent)
            {
                mouseOverContent = over;
                window.Invalidate();
            }
        }

        private void Window_MouseClick(object sender, MouseEventArgs e)
        {
            // Left clicks outside the cross and clicks with other buttons do nothing; a right
            // click shows OptionsMenu at the pointer if one is set.
            if (e.Button == MouseButtons.Left && CloseBounds.Contains(e.Location))
            {
                Close?.Invoke();
            }
            else if (e.Button == MouseButtons.Right && OptionsMenu != null)
            {
                OptionsMenu.Show(window, e.Location);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                hideTimer.Dispose();
                // The window exists only if Popup ever ran.
                window?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The borderless, top-most window that the notice is painted on. It takes no taskbar
        /// button and does not take the focus from the program the user is in.
        /// </summary>
        private sealed class NoticeWindow : Form
        {
            public NoticeWindow()
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                TopMost = true;
                DoubleBuffered = true;
            }

            protected override bool ShowWithoutActivation
            {
                get { return true; }
            }
        }
    }
}
