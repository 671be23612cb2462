/*
 * Sets up the application's startup, exit and unhandled-exception handlers, and shows a MainPage
 * as the root visual at startup. When no debugger is attached, an unhandled exception is marked
 * handled and reported later through the dispatcher to the hosting web page as a JavaScript error
 * carrying the message and stack trace.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace DragDrop
{
    public partial class App : Application
    {

        public App()
        {
            Exit += Application_Exit;
            Startup += Application_Startup;
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
        }

        private void Application_Startup(object o, StartupEventArgs e)
        {
            RootVisual = new MainPage();
        }

        private void Application_Exit(object o, EventArgs e)
        {
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached the exception is left unhandled so the debugger can break
            // on it.
            if (!Debugger.IsAttached)
            {
                {
                    e.Handled = true;
                    Deployment.Current.Dispatcher.BeginInvoke(new Action<ApplicationUnhandledExceptionEventArgs>(ReportErrorToDOM), e);
                }
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal backslash-n so the
                // text can sit inside the double-quoted script string below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", "\\n");

                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
