/*
 * Backstage tab item whose content is built from its XAML.
 */
using DevExpress.Xpf.Ribbon;

namespace DorsaVel.Controls
{
    public partial class PanelArchivoInformacion : BackstageTabItem
    {
        public PanelArchivoInformacion()
        {
            InitializeComponent();
        }
    }
}
