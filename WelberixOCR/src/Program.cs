/*
 * Starts the Windows Forms application with visual styles and GDI+ text rendering, creates one
 * Main window, keeps it in a static field and runs the message loop on it until it closes.
 */
using System;
using System.Windows.Forms;
using Welberix.Search.UI;
using Welberix.Search.Core;
using Welberix.OCR.UI;


namespace Welberix.OCR
{
    static class Program
    {
        private static Main m_mainWnd;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            m_mainWnd = new Main();
            Application.Run(m_mainWnd);
        }

        /// <summary>
        /// Returns the window created in Main, or null before startup has reached that point.
        /// </summary>
        public static Main MainWindow
        {
            get { return m_mainWnd; }
        }

    }
}
