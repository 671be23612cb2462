using System;
using System.Windows;
using System.Windows.Media;
using DorsaVel;

namespace QuanoRex
{
    /// <summary>
    /// App de QuanoRex
    /// </summary>
    public class Application : SydadexApplication
    {

        #region "Constructor"

        private static Application _Singleton;

        public Application() : base() { }

        /// <summary>
        /// Instancia unica
        /// </summary>
        /// <returns>Instancia única de Aplicación</returns>
        public static Application Singleton
        {
            get
            {
                // This lazy creation is not synchronized; it assumes a single UI thread.
                if (_Singleton == null)
                    _Singleton = new Application();

                return _Singleton;
            }
        }

        /// <summary>
        /// Nombre de la paleta del tema que se le ha de asociar.
        /// </summary>
        /// <returns>Nombre de la paleta del tema que se le ha de asociar.</returns>
        public override string ThemePaleteName => DevExpress.Xpf.Core.PredefinedThemePalettes.SpruceLeaves.Name;

        #endregion

        #region "Heredados"

        /// <summary>
        /// Devuelve la ventana main de Excel
        /// </summary>
        /// <returns>Ventana main de Excel, nula por ahora, no existe.</returns>
        public override Window NewMainWindow()
        {
            // A main window is never created here; the host spreadsheet provides the window.
            return null;
        }

        /// <summary>
        /// Devuelve el icono de la aplicación
        /// </summary>
        /// <returns>Icono de la aplicación</returns>
        public override ImageSource Icono()
        {
            return System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(string.Format("pack://application:,,,/QuanoRex;component/Resources/favicon.ico")));
        }

        #endregion

    }
}
