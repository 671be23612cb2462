/*
 * Lets the user pick one user or group from a binding's user group in a dialog. Show returns the
 * selected entry when the dialog is accepted and null otherwise, and GuardarCambios refuses to
 * accept while nothing is selected.
 */
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Paneles;

namespace TalviRia.View
{
    public partial class PanelBindingConfigurationUserSelection
    {
        #region Propiedades
        private IUserGroup _Users = null;
        public IUserGroup Users
        {
            get { return _Users; }
            set { _Users = value; }
        }

        private IUserBase _SelectedUser = null;
        public IUserBase SelectedUser
        {
            get { return _SelectedUser; }
            set { _SelectedUser = value; }
        }

        /// <summary>
        /// Has no setter, so it keeps its initial false.
        /// </summary>
        private bool _AllowEditUsers = false;
        public bool AllowEditUsers
        {
            get { return _AllowEditUsers; }
        }
        #endregion
        #region Constructor
        public PanelBindingConfigurationUserSelection(BindingConfiguration binding) : base(ValmeZo.Language.Literals.UserSelection)
        {

            // This call is required by the designer.
            InitializeComponent();

            // Users is taken from the binding's properties before the view model is set.
            Users = binding.Properties.Users;


            EstablecerViewModel(binding, false);
        }
        #endregion
        #region GuardarCambios
        public override bool GuardarCambios()
        {
            // With no selection a message is shown and the dialog stays open.
            if (SelectedUser == null)
            {
                UserInteraction.Box(ValmeZo.Language.Literals.NoUserOrGroupHasBeenSelected);
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
        #region Mostrar
        public static IUserBase Show(BindingConfiguration binding)
        {
            PanelBindingConfigurationUserSelection p = new PanelBindingConfigurationUserSelection(binding);
            // Returns the selection only if the dialog was accepted; cancelling yields null even
            // when an entry was selected.
            return VentanaBase.MostrarVentana(p) ? p.SelectedUser : null;
        }
        #endregion
    }
}
