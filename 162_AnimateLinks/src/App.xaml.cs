/*
 * Starts the app with MainPage as its root visual. Outside a debugger, it marks unhandled
 * exceptions as handled and rethrows their text as a JavaScript error in the hosting page.
 */
using System;
using System.Windows;

namespace AnimateLinks
{
  public partial class App : Application
  {
    public App()
    {
      Startup += new StartupEventHandler(this.Application_Startup);
      Exit += new EventHandler(this.Application_Exit);
      UnhandledException += new EventHandler<ApplicationUnhandledExceptionEventArgs>(this.Application_UnhandledException);
      this.InitializeComponent();
    }
                
    private void Application_Startup(object sender, StartupEventArgs e)
    {
      this.RootVisual = (UIElement) new MainPage();
    }
    
    private void Application_Exit(object sender, EventArgs e)
    {
    }
    
    private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
    {
      if (!System.Diagnostics.Debugger.IsAttached)
      {
        e.Handled = true;
        // Reporting is queued on the dispatcher instead of running inside the handler.
        Deployment.Current.Dispatcher.BeginInvoke((Action) (() => this.ReportErrorToDOM(e)));
      }
    }
    
    private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
    {
      try
      {
        string error = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
        // Swapping double quotes for single quotes and CRLF for a literal \n keeps the text valid
        // inside the double-quoted JavaScript string below.
        error = error.Replace('"', '\'').Replace("\r\n", @"\n");
        System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + error + "\");");
      }
      catch (Exception)
      {
      }
    }
  }
}
