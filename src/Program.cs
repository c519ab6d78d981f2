/*
 * Starts the Windows Forms application on a single-threaded apartment and shows Form1 as the main
 * window until it closes.
 */
using System;
using System.Media;
using System.Windows.Forms;

namespace Tatami

{
    static class Program
    {
        /// <summary>
        /// Punto di ingresso principale dell'applicazione.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, so controls draw text with GDI by default.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
