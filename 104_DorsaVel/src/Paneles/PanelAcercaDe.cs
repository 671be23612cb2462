/*
 * Builds a fixed-size about panel without accept or cancel buttons, keeps the advanced-options
 * flag and binds the view to a Clon of the panel.
 */
namespace DorsaVel.Paneles
{
    public partial class PanelAcercaDe : PanelBase
    {
        private bool _OpcionesAvanzadas;
        public bool OpcionesAvanzadas
        {
            get
            {
                return _OpcionesAvanzadas;
            }
            set
            {
                _OpcionesAvanzadas = value;
            }
        }
        public PanelAcercaDe(bool opcionesAvanzadas) : base(Common.Language.Literals.AboutSydadex)
        {
            this.OpcionesAvanzadas = opcionesAvanzadas;
            InitializeComponent();
            this.IsWidthSizable = false;
            this.IsHeightSizable = false;
            this.MostrarBtnAceptar = false;
            this.MostrarBtnCancelar = false;
            this.DataContext = new Clon(this);
            // Holding Control and Shift while the panel is built makes the constructor throw a
            // SydadexException, so no panel is returned to the caller.
            if (Common.Device.IsControlShiftKeyDown)
            {
                throw new Sql.SydadexException(Common.Language.Literals.IntentionallyCausedError);
            }
        }
    }
}
