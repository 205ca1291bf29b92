/*
 * Runs the main form in a Windows Forms message loop on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace ScreenMeasurer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new main());
        }
    }
}
