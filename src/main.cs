/*
 * Runs as a tray-only program whose hidden main form owns the notify icon. Double-clicking the
 * icon opens one measuring overlay per screen. The first click on any overlay records the start
 * point. The second click records the end point, closes and disposes every overlay and shows the
 * distance in a balloon tip. The click count lives in dummy's static ClickCounter, so either click
 * can come from any screen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ScreenMeasurer
{
    public partial class main : Form
    {

        /// <summary>
        /// Stays false, so main_Shown hides the form as soon as it appears.
        /// </summary>
        private bool m_shouldbevisible = false;
        /// <summary>
        /// Keeps every open overlay so the second click can close all of them.
        /// </summary>
        private List<dummy> m_dummies = new List<dummy>();

        public main()
        {
            InitializeComponent();

            this.Hide();
            this.ShowInTaskbar = false;
        }

        // on double-click
        private void notifier_DoubleClick(object sender, EventArgs e)
        {
            // A second double-click while overlays are open adds another set to the list, and the
            // second measuring click closes all of them.
            foreach (Screen s in Screen.AllScreens)
            {
                var f = new dummy(s);
                f.MouseClick += f_MouseClick;
                m_dummies.Add(f);
            }
        }

        private void f_MouseClick(object sender, MouseEventArgs e)
        {
            if (dummy.ClickCounter == 0)
            {
                // set startpoint
                dummy.Startpoint = Cursor.Position;
            }
            else if (dummy.ClickCounter == 1)
            {
                // set endpoint
                dummy.Endpoint = Cursor.Position;

                // close all measurers
                for (int i = m_dummies.Count - 1; i >= 0; i--)
                {
                    // The loop runs backwards so that RemoveAt does not shift the indices still to
                    // be visited. Dispose also brings the taskbar back.
                    m_dummies[i].Close();
                    m_dummies[i].Dispose();
                    m_dummies.RemoveAt(i);
                }

                // reset counter
                dummy.ClickCounter = -1;

                // calc diff in pixels
                double diffx = dummy.Startpoint.X - dummy.Endpoint.X;
                double diffy = dummy.Startpoint.Y - dummy.Endpoint.Y;
                // Uses the same formula as the overlay's label, so the balloon tip repeats the
                // figures last shown on screen.
                var diff = Math.Round(Math.Sqrt(diffx * diffx + diffy * diffy), 1);

                // calc diff in inch
                var g = this.CreateGraphics();
                // Dividing by DPI yields inches; at 96 DPI a 96 px offset is 1.0
                // inch and 25.4 mm.
                var inch_x = diffx / g.DpiX;
                var inch_y = diffy / g.DpiY;
                g.Dispose();
                var diff_inch = Math.Round(Math.Sqrt(inch_x * inch_x + inch_y * inch_y), 1);

                // show notification
                notifier.BalloonTipText = "Distance:\t\t" + diff.ToString() + " px\n\r("
                    + "x1=" + dummy.Startpoint.X.ToString()
                    + ",y1=" + dummy.Startpoint.Y.ToString() + ")\t" + diff_inch.ToString() + " inch\n\r("
                    + "x2=" + dummy.Endpoint.X.ToString()
                    + ",y2=" + dummy.Endpoint.Y.ToString() + ")\t" + Math.Round(Math.Sqrt(inch_x * inch_x + inch_y * inch_y) * 25.4, 1).ToString()
                    + " mm";
                // The 3000 ms timeout is passed to ShowBalloonTip.
                notifier.ShowBalloonTip(3000);
            }
            // After a first click this moves the count from 0 to 1, which makes the overlays start
            // drawing the line.
            dummy.ClickCounter++;
        }

        //Program doesn't show
        private void main_Shown(object sender, EventArgs e)
        {
            this.Visible = m_shouldbevisible;
        }

    }

}
