/*
 * Starts the Windows Forms application, applying the visual-style and text-rendering settings
 * before any window exists, then runs the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace N_BrileVia
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
          
            Application.Run(new CMainForm());
        }
    }
}
