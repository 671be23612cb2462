using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Runs an action (a job) in a context and shows its log as it goes; with StartOnLoad it runs
    /// as soon as it is shown, with CloseOnFinish its window closes when the action ends well.
    /// </summary>
    public class PanelEjecucion : PanelBase
    {
        readonly EngineAction Action;
        readonly EngineContext Context;
        readonly ListBox Log = new ListBox { FontFamily = new FontFamily("Consolas, Courier New") };
        readonly Button Run = new Button { Content = Common.Language.Literals.Execute, Margin = new Thickness(3) };
        readonly Button Errors = new Button { Content = Common.Language.Literals.Log, Margin = new Thickness(3) };

        public bool StartOnLoad { get; set; }
        public bool CloseOnFinish { get; set; }
        public bool IsRunning { get; private set; }

        public PanelEjecucion(EngineAction action, EngineContext context) : base(action?.ToString() ?? string.Empty)
        {
            Action = action;
            Context = context;
            Run.Click += async (s, e) => await Ejecutar();
            Errors.Click += (s, e) => PanelActionLog.Show(Action);
            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(Run);
            buttons.Children.Add(Errors);
            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Top);
            panel.Children.Add(buttons);
            panel.Children.Add(Log);
            Content = panel;
            StartSize = new Size(700, 450);
            MostrarBtnCancelar = false;
            Loaded += async (s, e) => { if (StartOnLoad) await Ejecutar(); };
        }

        /// <summary>
        /// Runs the action on a worker thread; its errors are kept in its log.
        /// </summary>
        public async Task Ejecutar()
        {
            if (IsRunning) return;
            IsRunning = true;
            Run.IsEnabled = false;
            try
            {
                await Task.Run(() => Action.Invoke(Context));
            }
            catch (Exception ex)
            {
                Action.AddException(ex);
            }
            finally
            {
                IsRunning = false;
                Run.IsEnabled = true;
                Log.ItemsSource = null;
                Log.ItemsSource = Action.AllLogMessages;
            }
            if (CloseOnFinish && !System.Linq.Enumerable.Any(Action.AllExceptions())) Close();
        }

        public static bool ShowDialog(EngineAction action, EngineContext context) => VentanaBase.MostrarVentana(new PanelEjecucion(action, context));

        /// <summary>
        /// Opens the action of a file (a job) in its own window, in the file's context.
        /// </summary>
        public static void Show(FileInfo actionFile) =>
            VentanaBase.Create(new PanelEjecucion(actionFile.SydadexDeserialize<EngineAction>(), actionFile.EngineContext())).Show();
    }
}
