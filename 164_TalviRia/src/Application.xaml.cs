using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;

namespace TalviRia
{
    public partial class Application : DorsaVel.SydadexApplication
    {
        /// <summary>
        /// Instances are created by DorsaVel.Start.Main; the theme, icon and main window come
        /// from the overrides below.
        /// </summary>
        public Application()
        {
        }

        public override string ThemePaleteName
        {
            get
            {
                return PredefinedThemePalettes.CobaltBlue.Name;
            }
        }

        /// <summary>
        /// Loaded from the assembly's embedded resources, so the icon file must be built as a
        /// Resource in the TalviRia assembly.
        /// </summary>
        public override ImageSource Icono()
        {
            return BitmapFrame.Create(new Uri("pack://application:,,,/TalviRia;component/Resources/favicon.ico"));
        }

        public override System.Windows.Window NewMainWindow()
        {
            return new View.MainWindow();
        }
    }
}
