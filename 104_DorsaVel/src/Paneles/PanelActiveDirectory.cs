/*
 * Lets the user pick a user, with FullName and Name exposed as model properties, and refuses to
 * save until Name holds text. Given a user, the panel edits it through EstablecerViewModel; given
 * null, it binds to a Clon of itself.
 */
using System.Windows;

namespace DorsaVel.Paneles
{
    public partial class PanelActiveDirectory : PanelBase
    {

        private string _FullName;
        [ModelProperty]
        public string FullName
        {
            get
            {
                return _FullName;
            }
            set
            {
                _FullName = value;
            }
        }

        private string _Name;
        /// <summary>
        /// Name hides the inherited Name member, so code must hold a PanelActiveDirectory reference
        /// to reach this value.
        /// </summary>
        [ModelProperty]
        public new string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        private readonly Common.IUser User;

        public PanelActiveDirectory(Common.IUser usu) : base(Common.Language.Literals.UserSelection)
        {
            InitializeComponent();

            if (usu != null)
            {
                this.User = usu;
                EstablecerViewModel(usu, false);
            }
            else
            {
                DataContext = new Clon(this);
            }

            StartSize = new Size(700, 500);
            AcceptIconVisible = false;
        }

        public override bool GuardarCambios()
        {
            bool guardarCambios;
            // Null and empty names both fail: a message is shown and false is returned without
            // calling the base save.
            if (!string.IsNullOrEmpty(Name))
            {
                guardarCambios = base.GuardarCambios();
            }
            else
            {
                Common.UserInteraction.Box(Common.Language.Literals.YouMustSelectAUser);
                guardarCambios = false;
            }
            return guardarCambios;
        }
    }
}
