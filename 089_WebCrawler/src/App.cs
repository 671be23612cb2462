/*
 * Sets up the application object: the constructor attaches the startup, exit and
 * unhandled-exception handlers and then loads the XAML markup. Startup installs the main page as
 * the root visual. When no debugger is attached, an unhandled error is marked handled and later
 * raised as a JavaScript error in the hosting browser page.
 */
namespace WebCrawler {
    using System;
    using System.Windows;
    using System.Diagnostics;
    using System.Windows.Automation;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Windows.Markup;
    using Microsoft.VisualBasic.CompilerServices;
    
    
    [Microsoft.VisualBasic.CompilerServices.DesignerGeneratedAttribute()]
    public class App : System.Windows.Application {
        private bool _contentLoaded;
        
        public App() {
            this.Exit += this.Application_Exit;
            this.Startup += this.Application_Startup;
            this.UnhandledException += this.Application_UnhandledException;
            this.InitializeComponent();
        }
        
        private void Application_Startup(object o, StartupEventArgs e) {
            base.RootVisual = new MainPage();
        }
        
        private void Application_Exit(object o, EventArgs e) {
        }
        
        private void Application_UnhandledException(object sender, System.Windows.ApplicationUnhandledExceptionEventArgs e) {
            // With a debugger attached, the exception stays unhandled so the debugger sees it.
            // Otherwise it is marked handled, and reporting is queued on the dispatcher instead of
            // running inside the event.
            if ((Debugger.IsAttached == false)) {
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(new Action<System.Windows.ApplicationUnhandledExceptionEventArgs>(this.ReportErrorToDOM), e);
            }
        }
        
        private void ReportErrorToDOM(System.Windows.ApplicationUnhandledExceptionEventArgs e) {
            try {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes the two characters backslash
                // and n, so the text fits inside the double-quoted JavaScript literal built below;
                // for example, say "x" becomes say 'x'.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (System.Exception ex) {
                // A failure while reporting is recorded and then cleared at once, so it goes no
                // further.
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }
        
        /// <summary>
        /// The _contentLoaded flag makes repeat calls do nothing, so the markup loads at most once
        /// per instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/WebCrawler;component/App.xaml", System.UriKind.Relative));
        }
    }
}
