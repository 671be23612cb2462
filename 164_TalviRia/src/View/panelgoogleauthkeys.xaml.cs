/*
 * Edits the ClientId and ClientSecret of a GoogleAuthKeys object in a dialog, and Show returns
 * whether the dialog was accepted.
 */
using ValmeZo;
using DorsaVel;
using DorsaVel.Paneles;

namespace TalviRia.View
{
    public partial class PanelGoogleAuthKeys
    {
        #region Propiedades
        private string _ClientId = null;
        [ModelProperty()]
        public string ClientId
        {
            get { return _ClientId; }
            set { _ClientId = value; }
        }

        private string _ClientSecret = null;
        [ModelProperty()]
        public string ClientSecret
        {
            get { return _ClientSecret; }
            set { _ClientSecret = value; }
        }
        #endregion
        #region Constructor

        private PanelGoogleAuthKeys(GoogleAuthKeys props)
            : base(ValmeZo.Language.Literals.GoogleAuthenticationKeys)
        {

            // This call is required by the designer.
            InitializeComponent();
            // Only the width is set freely; the height is fixed at MinHeight and cannot be
            // resized.
            StartSize = new System.Windows.Size(500, MinHeight);
            IsHeightSizable = false;

            // The given keys object becomes the view model for the two model properties.
            EstablecerViewModel(props, false);
        }
        #endregion
        #region Mostrar
        public static bool Show(GoogleAuthKeys props)
        {
            return VentanaBase.MostrarVentana(new PanelGoogleAuthKeys(props));
        }
        #endregion
    }
}
