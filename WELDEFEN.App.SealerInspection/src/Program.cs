/*
 * Entry point: it exits at once if another instance is already running, then installs the
 * unhandled-exception handler, logs the start and sets the WinForms rendering defaults and the
 * registry application name. Finally it runs FormMain behind a splash screen.
 */
using LotusAPI;
using Abeo.Controls.Dialogs;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WELDEFEN.App.SealerInspection.UI;

namespace WELDEFEN.App.SealerInspection
{
    static class Program
    {
        // Define a new Mutex variable 
        static System.Threading.Mutex mutex;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (ThreadUtils.IsAppRunning())
            {
                return;
            }

            AppUtils.RegisterUnhandledExceptionHandler();
            EventLog.Info("Starting app");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            Registry.SetApplicationName(@"WELDEFEN\SealerInspection");

            // The splash image is read from the Resources folder under the startup path, so a
            // missing file makes Image.FromFile throw before any window appears.
            Application.Run(SplashWindow.CreateForm_<FormMain>(Image.FromFile(Path.Combine(Application.StartupPath + "/Resources/splash.png")), "", false, 2000));
        }
    }
}
