/*
 * Starts the WPF app from a command-line argument that names an XML file, then builds a Unity
 * container and runs a BootStrapper on that file. Without the argument it shows a message and
 * shuts down. Exceptions from startup, the UI dispatcher and the AppDomain all go through
 * HandleException, which applies the Enterprise Library global policy and rethrows only when the
 * policy asks for it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.Unity;
using Drarotro.Look;
using Drarotro.Look.ExceptionHandler;

namespace P6Look
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Path taken from the "/xmlfile:" argument; bootstrapping runs only when it is non-empty.
        /// </summary>
        public static string xmlfileName;        
        /// <summary>
        /// Shared container; reused if already assigned, otherwise created during startup.
        /// </summary>
        public static IUnityContainer aContainer;

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            AppDomainUnhandledException(sender,
                                        new UnhandledExceptionEventArgs(e.Exception,false));
            // Marking the exception handled keeps the UI thread running instead of ending the app.
            e.Handled = true;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {           
            AppDomain.CurrentDomain.UnhandledException +=
                AppDomainUnhandledException;

            if (e.Args.Count() > 0 && e.Args[0].Contains("/xmlfile:"))
            {
                // The first colon is used, so "/xmlfile:C:\a.xml" yields "C:\a.xml".
                int index = e.Args[0].ToString().IndexOf(':');
                xmlfileName = e.Args[0].ToString().Substring(index + 1);
            }
            else
            {
                MessageBox.Show("Drarotro Timescaled Logic Diagram cannot be launched outside P6 Professional. " + Environment.NewLine + Environment.NewLine +
                    "Refer to the P6 Professional Help for details.", "Timescaled Logic Diagram", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Shutdown does not end this method, so the empty-name check below prevents
                // bootstrapping.
                Shutdown();
            }

            if (string.IsNullOrEmpty(xmlfileName))
                return;
            try
            {
                RunApplicationStartup();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public void RunApplicationStartup()
        {

            if (aContainer == null)
                aContainer = new UnityContainer();
            var bootStrapper = new BootStrapper(aContainer);
            bootStrapper.InitModules();
            bootStrapper.Run(xmlfileName);
        }

        private static void HandleException(Exception ex)
        {
            if (ex == null)
                return;
            var rethrow = ExceptionPolicy.HandleException(ex,
                                                          ExceptionPolicyNames
                                                          .GlobalPolicy);
            if (rethrow)
                throw ex;
        }

        private static void AppDomainUnhandledException(object sender,
                                                        UnhandledExceptionEventArgs
                                                        e)
        {
            // A thrown object that is not an Exception becomes null and is ignored.
            HandleException(e.ExceptionObject as Exception);
        }
    }
}
