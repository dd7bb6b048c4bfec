/*
 * Starts the WinForms application. It sends unhandled exceptions from the UI thread and from other
 * threads to the error-reporting dialog, applies an optional culture override from settings, then
 * builds the main form and passes it the command-line arguments before running it. A single
 * existing .annk file becomes the activation file and forces a normal window. Otherwise each
 * argument naming an existing file becomes a startup path. Temporary files are purged once the
 * main form's message loop returns.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;
using Annotate.Core.Util;
using System.Threading;
using System.Globalization;
using System.IO;

namespace Annotate.WinForms
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The handlers are attached before the main form is created, so exceptions raised
            // while it is built or run reach one of them.
            Application.ThreadException +=
            new ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException +=
            new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.EnableVisualStyles();
            // This must run before any window is created, which is why it comes ahead of the
            // MainForm construction.
            Application.SetCompatibleTextRenderingDefault(false);

            bool minimized = GetRunMinimized(args);

            if (!string.IsNullOrEmpty(AnnotateSettings.Default.OverrideCulture))
                OverrideCulture(AnnotateSettings.Default.OverrideCulture);

            var main = new MainForm();
            main.RunMinimized = minimized;

            // The extension check is case-sensitive, so a file ending in .ANNK falls through to
            // the startup-path branch.
            if (args != null && args.Length == 1 && Path.GetExtension(args[0]) == ".annk" && File.Exists(args[0]))
            {
                main.RunMinimized = false;
                main.ActivationFile = args[0];
            }
            else
            {
                foreach (var arg in args)
                {
                    if (IsFile(arg))
                        main.AddStartupPath(arg);
                }
            }

            Application.Run(main);


            TemporaryFile.Purge();
        }

        /// <summary>
        /// Returns false rather than throwing for any argument whose existence cannot be checked.
        /// </summary>
        private static bool IsFile(string path)
        {
            try
            {
                return File.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void OverrideCulture(string culture)
        {
            // CreateSpecificCulture turns a neutral name such as "fr" into a specific culture such
            // as fr-FR, so it can serve as CurrentCulture for formatting.
            var uiCulture = CultureInfo.CreateSpecificCulture(culture);
            Thread.CurrentThread.CurrentCulture = uiCulture;
            Thread.CurrentThread.CurrentUICulture = uiCulture;
        }

        static bool GetRunMinimized(string[] args)
        {
            bool minimized = false;

            if (args == null)
                Trace.WriteLine("Args were null");
            else
                Trace.WriteLine("Args: " + string.Join(",", args));

            // Only a lone, exactly matching "/minimized" argument counts. The switch is ignored if
            // it appears alongside any other argument.
            if (args != null && args.Length == 1)
            {
                string arg1 = args[0];
                if (arg1 == "/minimized")
                {
                    minimized = true;
                }
            }

            return minimized;
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, and in that case null is passed to the
            // dialog.
            ApplicationWorkflow.ShowErrorReportingDialog(e.ExceptionObject as Exception);

        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ApplicationWorkflow.ShowErrorReportingDialog(e.Exception);
        }
    }
}
