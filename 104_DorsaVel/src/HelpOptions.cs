using System;
using DorsaVel.Controls;
using DorsaVel.Paneles;
using ValmeZo;

namespace DorsaVel
{
    /// <summary>
    /// The commands of the help menu: about, the global options (the interface language), the
    /// session's information and a run of the garbage collector.
    /// </summary>
    public static class HelpOptions
    {
        public static readonly Comando AboutCommand = new Comando(Common.Language.Literals.AboutSydadex, _ => AbrirAcercaDe(false));
        public static readonly Comando GlobalOptionsCommand = new Comando(Common.Language.Literals.Language, _ => GlobalOptions());
        public static readonly Comando SessionInfoCommand = new Comando(Common.Language.Literals.SessionInformation, _ => SessionInfo());
        public static readonly Comando RunGarbageCollectorCommand = new Comando("GC.Collect", _ => RunGarbageCollector());

        public static void AbrirAcercaDe(bool opcionesAvanzadas) => VentanaBase.MostrarVentana(new PanelAcercaDe(opcionesAvanzadas));

        /// <summary>
        /// Asks for the interface language and saves it in the common configuration; false when
        /// the user cancels.
        /// </summary>
        public static bool GlobalOptions()
        {
            var control = new ControlLanguage { SelectedLanguage = Config.Common.InterfaceLanguage };
            if (!VentanaBase.MostrarVentana(new PanelBase(Common.Language.Literals.Language) { Content = control, MostrarBtnCancelar = true }))
                return false;
            Config.Common.InterfaceLanguage = control.SelectedLanguage;
            Config.Common.Save();
            return true;
        }

        public static void SessionInfo() => PanelEnvironmentInformation.Show(PanelEnvironmentInformationViews.Runtime);

        static void RunGarbageCollector()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
