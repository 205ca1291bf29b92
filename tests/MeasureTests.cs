/*
 * Drives the tray application through reflection instead of real input. Private fields are read by
 * name, and protected On... handlers are called directly. Each test builds its own main form and
 * opens the overlays by raising the tray icon's double-click. It then clicks or moves the cursor
 * and checks the resulting state, the balloon text or the rendered pixels. Overlay clicks are
 * counted in a static field, so a test that leaves a measurement half-done must reset that field
 * and dispose the overlays itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace ScreenMeasurer.Tests
{
    public class MeasureTests
    {
        [DllImport("user32.dll")]
        private static extern int FindWindow(string className, string windowText);

        [DllImport("user32.dll")]
        private static extern int ShowWindow(int hwnd, int command);

        /// <summary>
        /// Selects private instance fields and protected instance handlers, which public lookups
        /// would not return.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// Reads a private field by name. A wrong name makes GetField return null, and the call
        /// then throws.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Private).GetValue(o);
        }

        /// <summary>
        /// Calls a protected On... method so the control reacts as if the event had fired, with no
        /// real mouse or shell input.
        /// </summary>
        private static void Raise(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, Private).Invoke(o, args);
        }

        private static void ClickAt(dummy overlay, int x, int y)
        {
            // The real cursor is moved as well, so code that reads Cursor.Position sees the same
            // point as code that reads the event args.
            Cursor.Position = new Point(x, y);
            Raise(overlay, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        [Fact]
        public void StartShowsTrayIconAndHidesForm()
        {
            using (var form = new main())
            {
                var notifier = Field<NotifyIcon>(form, "notifier");
                Assert.NotNull(notifier.Icon);
                Assert.True(notifier.Visible);
                Assert.Equal("Screen measurer", notifier.Text);

                form.Show();
                Application.DoEvents();
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void TwoClicksMeasureOnEveryScreenAndShowTheBalloon()
        {
            using (var form = new main())
            {
                var notifier = Field<NotifyIcon>(form, "notifier");
                var overlays = Field<List<dummy>>(form, "m_dummies");
                Raise(notifier, "OnDoubleClick", EventArgs.Empty);
                // Copied because the list itself is emptied once a measurement completes.
                var opened = overlays.ToArray();
                Assert.Equal(Screen.AllScreens.Length, opened.Length);
                var overlay = opened[0];

                ClickAt(overlay, 100, 100);
                Assert.Equal(1, dummy.ClickCounter);
                ClickAt(overlay, 130, 140);

                Assert.Empty(overlays);
                Assert.All(opened, o => Assert.True(o.IsDisposed));
                Assert.Equal(0, dummy.ClickCounter);
                // the primary screen's overlay gave the taskbar back: it was shown before this call
                Assert.Equal(1, ShowWindow(FindWindow("Shell_TrayWnd", ""), 1));
                // 50 px is the hypotenuse of the 30 by 40 offset. 50/96 inch shows as 0.5 inch and
                // 13.2 mm, the same 96 px per inch that makes 36 px 0.375 inch below.
                Assert.Equal("Distance:\t\t50 px\n\r(x1=100,y1=100)\t0.5 inch\n\r(x2=130,y2=140)\t13.2 mm",
                    notifier.BalloonTipText);
            }
        }

        [Fact]
        public void LiveReadoutFollowsTheCursor()
        {
            using (var form = new main())
            {
                var overlays = Field<List<dummy>>(form, "m_dummies");
                Raise(Field<NotifyIcon>(form, "notifier"), "OnDoubleClick", EventArgs.Empty);
                var overlay = overlays[0];
                try
                {
                    ClickAt(overlay, 100, 100);

                    // label above and left of the cursor, ending at it
                    Cursor.Position = new Point(400, 300);
                    using (var bitmap = Draw(overlay))
                    {
                        var label = Label(bitmap);
                        Assert.Equal(400, label.Right);
                        Assert.Equal(300, label.Bottom);
                        // (250,200) is the midpoint between the click at (100,100) and the cursor
                        // at (400,300), so the red line must pass through it.
                        Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(250, 200).ToArgb());
                    }

                    // near the top-left edge it starts at the cursor instead
                    Cursor.Position = new Point(20, 10);
                    using (var bitmap = Draw(overlay))
                        Assert.Equal(new Point(20, 10), Label(bitmap).Location);

                    // mm come from the exact inches: 36 px is 0.375 inch, so 9.5 mm and not 10.2
                    Cursor.Position = new Point(136, 100);
                    using (var bitmap = Draw(overlay))
                    using (var g = Graphics.FromImage(bitmap))
                        Assert.Equal((int)g.MeasureString("Distance:\t\t36 px\n\r(x1=100,y1=100)\t0.4 inch\n\r(x2=136,y2=100)\t9.5 mm",
                            overlay.Font).Width, Label(bitmap).Width);
                }
                finally
                {
                    // Only one click happened, so the overlays are still open and the static
                    // counter is still 1. Both are undone here so that later tests start clean.
                    dummy.ClickCounter = 0;
                    foreach (var f in overlays) f.Dispose();
                }
            }
        }

        /// <summary>
        /// Renders the overlay's own painting into a bitmap of the overlay's size. The caller
        /// disposes the bitmap.
        /// </summary>
        private static Bitmap Draw(dummy overlay)
        {
            var bitmap = new Bitmap(overlay.Width, overlay.Height);
            overlay.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
            return bitmap;
        }

        // the bounds of the yellow label
        private static Rectangle Label(Bitmap bitmap)
        {
            // The edges start inverted so the first yellow pixel sets all four. With no yellow
            // pixel, the result has a negative width and height.
            int left = bitmap.Width, top = bitmap.Height, right = 0, bottom = 0;
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).ToArgb() == Color.Yellow.ToArgb())
                    {
                        left = Math.Min(left, x); top = Math.Min(top, y);
                        // Right and bottom are one past the last yellow pixel. This is why a label
                        // ending at the cursor column 400 has Right equal to 400.
                        right = Math.Max(right, x + 1); bottom = Math.Max(bottom, y + 1);
                    }
            return Rectangle.FromLTRB(left, top, right, bottom);
        }
    }
}
