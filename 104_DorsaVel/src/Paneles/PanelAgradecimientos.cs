/*
 * Shows a fixed 365 by 385 acknowledgment panel with no buttons and no resizing, and passes any
 * link the user follows to the Start extension on its Uri.
 */
using System.Windows;
using ValmeZo;

namespace DorsaVel.Paneles
{
    public partial class PanelAgradecimientos : PanelBase
    {
        public PanelAgradecimientos() : base(Common.Language.Literals.Acknowledgment)
        {

            InitializeComponent();
            this.StartSize = new Size(365, 385);
            this.AcceptIconVisible = false;
            this.MostrarBtnCancelar = false;
            this.MostrarBtnAceptar = false;
            this.IsHeightSizable = false;
            this.IsWidthSizable = false;
        }

        private void OpenWeb(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            e.Uri.Start();
        }
    }
}
