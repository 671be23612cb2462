using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorsaVel;
using DorsaVel.Paneles;
using Sydadex.Sql;
using ValmeZo;

namespace TalteTix
{
    /// <summary>
    /// The registered jobs: run one, and (when editable) register a job file under a name or
    /// remove one.
    /// </summary>
    public class PanelRegisteredJobsManagement : PanelBase
    {
        readonly ObservableCollection<RegisteredJob> Jobs = new ObservableCollection<RegisteredJob>(JobsConfiguration.Jobs());
        readonly ListBox List = new ListBox { DisplayMemberPath = nameof(RegisteredJob.Name) };

        PanelRegisteredJobsManagement(bool allowEdit) : base(ValmeZo.Language.Literals.Jobs)
        {
            List.ItemsSource = Jobs;
            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(Boton(ValmeZo.Language.Literals.Execute, new Comando(_ => RunSelected(), _ => List.SelectedItem != null)));
            if (allowEdit)
            {
                buttons.Children.Add(Boton("+", new Comando(_ => Add())));
                buttons.Children.Add(Boton("✕", new Comando(_ => Remove(), _ => List.SelectedItem != null)));
            }
            List.MouseDoubleClick += (s, e) => RunSelected();
            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Top);
            panel.Children.Add(buttons);
            panel.Children.Add(List);
            Content = panel;
            StartSize = new Size(450, 400);
            MostrarBtnCancelar = false;
        }

        static Button Boton(string text, Comando command) => new Button { Content = text, Command = command, Margin = new Thickness(3) };

        void RunSelected()
        {
            if (List.SelectedItem is RegisteredJob job)
                PanelEjecucion.ShowDialog(job.File.SydadexDeserialize<EngineAction>(), job.File.EngineContext());
        }

        void Add()
        {
            var file = OpenFileDialog.SelectFile(new OpenFileDialogOptions { Extensions = new[] { FileExtensions.job } });
            if (file == null) return;
            var name = System.IO.Path.GetFileNameWithoutExtension(file.Name);
            Jobs.Add(new RegisteredJob { Name = name, Path = file.FullName });
            JobsConfiguration.Save(Jobs);
        }

        void Remove()
        {
            Jobs.Remove((RegisteredJob)List.SelectedItem);
            JobsConfiguration.Save(Jobs);
        }

        public static PanelRegisteredJobsManagement Create(bool allowEdit) => new PanelRegisteredJobsManagement(allowEdit);
    }
}
