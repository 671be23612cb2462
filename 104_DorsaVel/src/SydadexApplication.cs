/*
 * Base WPF application for the Sydadex programs; subclasses supply the main window and icon. The
 * constructor builds theme colour resources from the entry assembly's main colour and selects the
 * DevExpress theme. It also hooks the dispatcher and app-domain unhandled-exception events and
 * registers a licence with LicenseManager. Shutdown is explicit: it follows from closing the main
 * window, from the exception path once nothing is pending, or from another running instance taking
 * over. The static helpers coordinate the current document's file lock and a list of other running
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using ValmeZo;
using Sydadex.Sql;
using DevExpress.Xpf.Core;
using IxvoTran.Licensing;

namespace DorsaVel
{
    public abstract class SydadexApplication : Application
    {
        /// <summary>
        /// Key handed to the IxvoTran licence manager at the end of the constructor.
        /// </summary>
        private const string IxvoTranLicenceKey = "YOUR_IXVOTRAN_LICENSE_KEY";
        /// <summary>
        /// Fallback returned by PixelsPerDip when there is no main window or the DPI query throws.
        /// </summary>
        private const double DEFAULT_PIXELS_PER_DIP = 1.25;
        private DateTime _CreationDatetime;
        /// <summary>
        /// ExceptionsNotified only grows and ExceptionsPendingToNotify tracks exceptions still
        /// being handled; both are read and written only under ExceptionsLock, since the handlers
        /// can run on different threads.
        /// </summary>
        private int ExceptionsNotified;
        private List<Exception> ExceptionsPendingToNotify;
        private readonly object ExceptionsLock = new object();

        /// <summary>
        /// Subtracted from the main colour to give the hover colour.
        /// </summary>
        internal static NamedColor DifColor = new NamedColor("#002B6582");
        public new static SydadexApplication Current => Application.Current as SydadexApplication;

        public virtual Boolean IsAnyDocumentOpened => MainWindow is MainWindowBase && ((MainWindowBase)MainWindow).IsAnyDocumentOpened;

        public static double PixelsPerDip
        {
            get
            {
                if (Current?.MainWindow == null)
                    return DEFAULT_PIXELS_PER_DIP;

                try
                {
                    var dpi = VisualTreeHelper.GetDpi(Current.MainWindow);
                    return dpi.PixelsPerDip;
                }
                catch (Exception ex)
                {
                    return DEFAULT_PIXELS_PER_DIP;
                }
            }
        }

        public abstract Window NewMainWindow();

        public virtual DocumentInfo GetDocumentInfo()
        {
            return null;
        }

        public DateTime CreationDatetime => _CreationDatetime;

        public SydadexApplication()
        {
            this.DispatcherUnhandledException += Application_UnhandledExceptions;
            this.Exit += this.BeforeShutDown;
            _CreationDatetime = DateTime.Now;
            this.ExceptionsPendingToNotify = new List<Exception>();
            Assembly entryAssembly = System.Reflection.Assembly.GetEntryAssembly();
            // GetEntryAssembly can return null, for example when the process was started from
            // unmanaged code, so EntryAssembly.Assembly supplies the colour source instead.
            if (entryAssembly == null)
            {
                entryAssembly = EntryAssembly.Assembly;
            }

            var mainColor = entryAssembly.MainColor().ToMediaColor();
            var mainSolidColorBrush = new SolidColorBrush(mainColor);
            var mainHoverSolidColorBrush = new SolidColorBrush(mainColor.Subtract(DifColor.ToMediaColor()));
            // The brushes are frozen before they go into application resources, so every window
            // and thread can share them.
            mainSolidColorBrush.Freeze();
            mainHoverSolidColorBrush.Freeze();
            this.Resources.Add("Theme.MainColor", mainColor);
            this.Resources.Add("Theme.MainColorBrush", mainSolidColorBrush);
            this.Resources.Add("Theme.MainColorHover", mainHoverSolidColorBrush.Color);
            this.Resources.Add("Theme.MainColorHoverBrush", mainHoverSolidColorBrush);
            // With an empty palette name, no palette themes are registered and the theme name is
            // just Office2019White's name.
            if (ThemePaletteName.IsNotNullOrEmpty())
                Theme.RegisterPredefinedPaletteThemes();
            ApplicationThemeHelper.ApplicationThemeName = ThemePaletteName + Theme.Office2019White.Name;
            DevExpress.Xpf.Bars.BarManager.CheckBarItemNames = false;
            // Closing windows does not end the process; OnMainWindowClosed and the exception
            // handler call Shutdown themselves.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            System.AppDomain.CurrentDomain.UnhandledException += Domain_UnhandledExceptions;
            LicenseManager.AddLicense(IxvoTranLicenceKey);
        }


        /// <summary>
        /// The document the application shows (SetCurrentDocument), null when none.
        /// </summary>
        public static ISaveable CurrentDocument { get; private set; }

        public static void SetCurrentDocument(ISaveable doc)
        {
            CurrentDocument = doc;
            // In test runs only the property is set, with no file locking or instance changes.
            if (CurrentDomain.IsTesting)
                return;

            var location = doc != null ? doc.ActualLocation() : null;
            // The previous location is unlocked before the new one is stored and locked, so two
            // locks are never held at once.
            Instances.Current.Location.UnLockFileIfIsLocal();
            Instances.Current.Location = location;
            // Clearing the document may shut this application down if another instance is running.
            if (doc == null)
                CloseCurrentApplicationIfOtherOpened();
            else if (location != null)
                location.LockFileIfIsLocal();
        }

        protected virtual void OnMainWindowClosed(object sender, EventArgs e)
        {
            Audit.Session.EndDate = DateTime.Now;
            // The audit session gets its end date before posting, and Shutdown runs last.
            Audit.TryPostSession();
            this.Shutdown();
        }

        /// <summary>
        /// VentanaBase windows close first, with the active one last because false sorts before
        /// true; if one refuses to close, nothing else is closed. Then every window with content
        /// closes in the same order, stopping at the first refusal.
        /// </summary>
        public static void CloseAllWindowsInAOrderedWay()
        {
            //Primero mandamos cerrar las ventanas modales, y si no se cierran ninguna, cerramos la princial
            foreach (var w in Application.Current.Windows.Cast<Window>().Where(w => w is DorsaVel.Paneles.VentanaBase).OrderBy(w => w.IsActive))
                if (!CloseWindow(w))
                    return;
            foreach (var w in Application.Current.Windows.Cast<Window>().Where(w => w.Content != null).OrderBy(w => w.IsActive))
                if (!CloseWindow(w))
                    break;
        }

        static private Boolean CloseWindow(Window window)
        {
            window.Close();
            // Closing can be cancelled by a Closing handler, so success means the window has left
            // the application's window list.
            return !Application.Current.Windows.Contains(window);
        }

        public Window CreateMainWindow()
        {
            // The web token is read before NewMainWindow runs.
            WebToken.ReadToken(NorterenUserPool.DesktopApplicationClient);
            MainWindow = NewMainWindow();
            MainWindow.Closed += OnMainWindowClosed;
            return MainWindow;
        }
        public virtual string ThemePaleteName => string.Empty;
        /// <summary>
        /// The palette name the theme is made from; programs override it under this name or under
        /// <see cref="ThemePaleteName"/>.
        /// </summary>
        public virtual string ThemePaletteName => ThemePaleteName;
        public abstract ImageSource Icono();
        /// <summary>
        /// Returns true only when an instance with that location is found and AppActivate succeeds.
        /// </summary>
        public static Boolean TryActivateExistingInstance(IFileLocation activeLocation)
        {
            var instanceInfo = Instances.Find(activeLocation);
            if (instanceInfo != null)
                try
                {
                    Microsoft.VisualBasic.Interaction.AppActivate(instanceInfo.ProcessId);
                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            return false;
        }

        public static void CloseCurrentApplicationIfOtherOpened()
        {
            // The last of the other instances gets focus before this one shuts down.
            var instanceInfo = Instances.Others.LastOrDefault();
            if (instanceInfo == null)
                return;
            CoreModule.Try(() => Microsoft.VisualBasic.Interaction.AppActivate(instanceInfo.ProcessId));
            SydadexApplication.Current.Shutdown();
        }

        /// <summary>
        /// True while any unhandled exception is still being processed by
        /// NotifyExceptionAndCloseApplication.
        /// </summary>
        public Boolean IsCrashing => ExceptionsPendingToNotify.Count > 0;

        private void Application_UnhandledExceptions(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled stops the dispatcher from ending the process straight
            // away; NotifyExceptionAndCloseApplication decides when to shut down.
            e.Handled = true;
            this.NotifyExceptionAndCloseApplication(e.Exception);
        }

        private void Domain_UnhandledExceptions(object sender, UnhandledExceptionEventArgs e)
        {
            this.NotifyExceptionAndCloseApplication((Exception)e.ExceptionObject);
        }

        /// <summary>
        /// Only the first exception is shown to the user; notifications 2 to 4 are logged and later
        /// ones ignored. Example: if a second exception arrives while the first box is up, it is
        /// logged and removed, leaving one pending, so no shutdown; when the first box returns,
        /// finally empties the list and calls Shutdown.
        /// </summary>
        private void NotifyExceptionAndCloseApplication(Exception ex)
        {
            bool first;
            int notified;
            lock (ExceptionsLock)
            {
                this.ExceptionsPendingToNotify.Add(ex);
                first = this.ExceptionsNotified == 0;
                this.ExceptionsNotified += 1;
                notified = this.ExceptionsNotified;
            }
            try
            {
                if (first)
                {
                    UserInteraction.Box(Language.Literals.AnErrorOccurredInTheApplicationAndWillNowClose, ex);
                    // The return still passes through finally, so the first exception's cleanup
                    // and shutdown check run once UserInteraction.Box returns.
                    return;
                }
                else if (notified < 5)
                    ex.LogException();
            }
            finally
            {
                bool nothingPending;
                lock (ExceptionsLock)
                {
                    ExceptionsPendingToNotify.Remove(ex);
                    nothingPending = ExceptionsPendingToNotify.Count == 0;
                }
                if (nothingPending)
                    Shutdown();
            }
        }

        protected void BeforeShutDown(object sender, ExitEventArgs e)
        {
            // Runs on the Exit event, so the list of other instances is saved on every shutdown
            // path.
            Instances.SaveOthers();
        }

    }
}
