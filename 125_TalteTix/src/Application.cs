/*
 * Starts either the normal application or a single job run. The first argument is taken as a path
 * to a .job file or as a configured job name. If a job resolves, its action is deserialized and
 * shown in an execution panel. Otherwise the standard startup shows the jobs management window
 * with the RedWine palette.
 */
using ValmeZo;
using Sydadex.Sql;
using DorsaVel.Paneles;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.VisualBasic;
using DorsaVel;
using DevExpress.Xpf.Core;
using System;
namespace TalteTix
{
    public partial class Application : SydadexApplication
    {
        public Application() : base()
        {
            // The process ends once the last open window closes.
            ShutdownMode = ShutdownMode.OnLastWindowClose;
        }

        public override Window NewMainWindow()
        {
            return VentanaBase.Create(PanelRegisteredJobsManagement.Create(true));
        }

        public override string ThemePaletteName
        {
            get { return PredefinedThemePalettes.RedWine.Name; }
        }

        public override System.Windows.Media.ImageSource Icono() => Recursos.BitmapImage("/Resources/img/blank.png");
    }
}

namespace TalteTix
{
    internal static class Start
    {
        [STAThread]
        public static void Main(string[] @params)
        {
            FileInfo oJob = null;

            if (@params.Length > 0)
            {
                if (@params.First().IsFileInfo() && @params.First().ToFileInfo().FileExtension() == FileExtensions.job)
                    oJob = @params.First().ToFileInfo();
                else
                    oJob = JobsConfiguration.GetJobByName(@params.First())?.File;
            }

            if (oJob is object)
            {
                var App = new Application();

                var oContext = oJob.EngineContext();

                var oAction = oJob.SydadexDeserialize<EngineAction>();

                // Only the last argument is checked, case-insensitively; for example "TalteTix
                // backup -I" matches "-i", so the panel starts on load and closes when finished.
                var oMostrarInmediato = System.Environment.GetCommandLineArgs().Last().ToLower().IsIn(new[] { @"\i", @"\inmediate", @"/i", @"/inmediate", @"-i", @"-inmediate" });
                VentanaBase.MostrarVentana(new PanelEjecucion(oAction, oContext) { StartOnLoad = oMostrarInmediato, CloseOnFinish = oMostrarInmediato });
            }
            else
                Wpf.Start.Main<Application>();
        }
    }
}
