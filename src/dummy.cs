/*
 * Covers one screen with a borderless, topmost form that shows a frozen screenshot of that screen
 * and, once a start point is picked, draws a red line to the cursor with a yellow label giving the
 * distance in pixels, inches and millimetres. The click count and both points are static, so every
 * instance on every screen shares them. The click handler in main sets them, and each form reads
 * them while painting. On the primary screen the constructor hides the taskbar and Dispose shows
 * it again, so each form must be disposed to restore it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ScreenMeasurer
{
    class dummy : Form
    {

        private const int SW_HIDE = 0;
        private const int SW_SHOW = 1;

        /// <summary>
        /// 0 means no point is picked yet and 1 means the start point is set and the line is drawn.
        /// Being static, it is shared by the forms on all screens.
        /// </summary>
        private static int m_clickcounter = 0;
        private static Point m_startpoint;
        private static Point m_endpoint;
        /// <summary>
        /// Lets OnMouseMove skip Refresh while a paint is still running. Being static, the flag is
        /// shared across all instances.
        /// </summary>
        private static bool m_ispainting = false;

        private Screen m_screen;
        private Bitmap m_bitmap;

        [DllImport("user32.dll")]
        private static extern int FindWindow(string className, string windowText);

        [DllImport("user32.dll")]
        private static extern int ShowWindow(int hwnd, int command);

        /// <summary>
        /// The public setter lets the click handler in main advance the count and reset it.
        /// </summary>
        public static int ClickCounter { get { return m_clickcounter; } set { m_clickcounter = value; } }
        public static Point Endpoint { get { return m_endpoint; } set { m_endpoint = value; } }
        public static Point Startpoint { get { return m_startpoint; } set { m_startpoint = value; } }

        public dummy(Screen s)
        {

            this.SuspendLayout();
            this.m_screen = s;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ShowInTaskbar = false;
            // Setting Visible here shows the form as soon as it is constructed, so the caller
            // never has to call Show.
            this.Visible = true;
            this.ResumeLayout(false);

            if (s.Primary)
            {
                // hide taskbar
                var taskbar = FindWindow("Shell_TrayWnd", "");
                ShowWindow(taskbar, SW_HIDE);
            }

            // get screenshot
            m_bitmap = new Bitmap(m_screen.Bounds.Width, m_screen.Bounds.Height);
            var graph = Graphics.FromImage(m_bitmap);
            // Copies the screen's rectangle, starting at its Bounds offset, into the bitmap at
            // 0,0. That offset is negative for screens placed left of or above the primary one.
            graph.CopyFromScreen(m_screen.Bounds.Left, m_screen.Bounds.Top, 0, 0, m_screen.Bounds.Size, CopyPixelOperation.SourceCopy);
            graph.Dispose();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Refresh repaints at once, so the line follows the cursor. The flag stops a new
            // repaint from starting while one is in progress.
            if (!m_ispainting) this.Refresh();
            base.OnMouseMove(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            m_ispainting = true;
            // Drawing the whole screenshot first covers the previous frame's line and label.
            e.Graphics.DrawImageUnscaled(m_bitmap, new Point(0, 0));
            if (m_clickcounter == 1)
            {
                // draw rectangle from startpoint to cursor location
                e.Graphics.DrawLine(Pens.Red, m_startpoint, Cursor.Position);

                double diffx = Startpoint.X - Cursor.Position.X;
                double diffy = Startpoint.Y - Cursor.Position.Y;
                // Example: start (100,100) and cursor (400,500) give diffx -300 and diffy -400, so
                // diff is 500.0 px. The signs drop out when the values are squared.
                var diff = Math.Round(Math.Sqrt(diffx * diffx + diffy * diffy), 1);

                // calc diff in inch
                var g = this.CreateGraphics();
                var inch_x = diffx / g.DpiX;
                var inch_y = diffy / g.DpiY;
                g.Dispose();
                // At 96 DPI, -300/96 and -400/96 give about 5.208, which rounds to 5.2 inch. The
                // mm figure below is computed from the unrounded inches: 5.208 × 25.4 rounds to
                // 132.3 mm.
                var diff_inch = Math.Round(Math.Sqrt(inch_x * inch_x + inch_y * inch_y), 1);

                var message = "Distance:\t\t" + diff.ToString() + " px\n\r("
                    + "x1=" + Startpoint.X.ToString()
                    + ",y1=" + Startpoint.Y.ToString() + ")\t" + diff_inch.ToString() + " inch\n\r("
                    + "x2=" + Cursor.Position.X.ToString()
                    + ",y2=" + Cursor.Position.Y.ToString() + ")\t" + Math.Round(Math.Sqrt(inch_x * inch_x + inch_y * inch_y) * 25.4, 1).ToString()
                    + " mm";
                var size = e.Graphics.MeasureString(message, this.Font);
                var msg_x = Cursor.Position.X - (int)size.Width;
                var msg_y = Cursor.Position.Y - (int)size.Height;
                // The label normally sits above and left of the cursor. If that would give a
                // negative coordinate, that axis switches to the cursor itself, moving the label
                // right of or below it.
                if (msg_x < 0)
                {
                    msg_x = Cursor.Position.X;
                }
                if (msg_y < 0)
                {
                    msg_y = Cursor.Position.Y;
                }
                e.Graphics.FillRectangle(Brushes.Yellow, new Rectangle(msg_x, msg_y, (int)size.Width, (int)size.Height));
                e.Graphics.DrawString(message, this.Font, Brushes.Black, new Point(msg_x, msg_y));
            }

            base.OnPaint(e);
            // Cleared only after the base paint, so the next mouse move can trigger a repaint.
            m_ispainting = false;
        }

        // resize form to screen if on another screen / virtual desktop
        protected override void OnResize(System.EventArgs e)
        {
            // Any resize snaps the form back to its screen's bounds and keeps it above other
            // windows.
            this.Location = m_screen.Bounds.Location;
            this.ClientSize = m_screen.Bounds.Size;
            this.TopMost = true;
            base.OnResize(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The taskbar is restored whether or not disposing is true. The bitmap is released
            // only on the disposing path.
            if (m_screen.Primary)
            {
                var taskbar = FindWindow("Shell_TrayWnd", "");
                ShowWindow(taskbar, SW_SHOW);
            }
            if (disposing)
            {
                m_bitmap.Dispose();
            }
            base.Dispose(disposing);
        }

    }

}
