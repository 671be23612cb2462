/*
 * Edits a user's Name and FullName in a fixed-size dialog. Show returns whether it was accepted,
 * and GuardarCambios refuses an empty name before running the base save.
 */
using ValmeZo;
using DorsaVel;
using DorsaVel.Paneles;

namespace TalviRia.View
{
    /// <summary>
    /// Interaction logic for PanelUser.xaml
    /// </summary>
    public partial class PanelUser
    {
        #region Propiedades

        private string _Name = null;
        [ModelProperty()]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _FullName = null;
        [ModelProperty()]
        public string FullName
        {
            get { return _FullName; }
            set { _FullName = value; }
        }

        #endregion
        #region Constructor
        private PanelUser(IUser user)
            : base(ValmeZo.Language.Literals.ManageAuthorizations)
        {
            // This call is required by the designer.
            InitializeComponent();

            // Both dimensions start at their minimums and neither can be resized.
            StartSize = new System.Windows.Size(MinWidth, MinHeight);
            IsHeightSizable = false;
            IsWidthSizable = false;

            // The given user becomes the view model for Name and FullName.
            EstablecerViewModel( user, false);
            AcceptIconVisible = true;
        }
        #endregion
        #region GuardarCambios
        public override bool GuardarCambios()
        {
            // An empty or null name shows a message and returns false without calling the base
            // save; otherwise the base save decides the result.
            if (Name.IsNullOrEmpty())
            {
                UserInteraction.Box(ValmeZo.Language.Literals.TheUserNameMustBeEntered);
                return false;
            }
            else
            {
                return base.GuardarCambios();
            }
        }
        #endregion
        #region Mostrar
        public static bool Show(IUser user)
        {
            return VentanaBase.MostrarVentana(new PanelUser(user));
        }
        #endregion

    }
}
