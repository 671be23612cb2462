using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DorsaVel;
using Sydadex.Sql;
using ValmeZo;
using static DorsaVel.Controls.ControlGestionarAutorizaciones;

namespace TalviRia.View
{
    public partial class PanelAutorizacionesCarpeta
    {
        /// <summary>
        /// The authorizations of a folder (its authorization file): their list, with the users
        /// the site's sign-in mode offers.
        /// </summary>
        public PanelAutorizacionesCarpeta(IDirectoryLocation folder, BindingConfiguration binding) : base(ValmeZo.Language.Literals.ManageFolderAuthorizations)
        {
            _AuthFile = folder.Combine(AuthorizationFile.Name);
            BindingConfiguration = binding;
            _AddCommand = new Comando(_ => AddAuthorization());
            _ModifyCommand = new Comando(a => ModifyAuthorization((IAuthorization)a), a => a is IAuthorization);
            _CheckUserPermissionCommand = new Comando(a => CheckUserPermission((CheckEventArgs)a));
            _SelectUserCommand = new Comando(a => SelectUser(a as string));
            var kept = AuthFile.Exists() ? AuthFile.ReadHeaderProperty<List<IAuthorization>>(AuthorizationFile.Header) : null;
            _Authorizations = new ObservableCollection<IAuthorization>(kept.EmptyIfNull().Select(a => binding == null ? a : new AuthorizationVM(a, binding, folder)));
            InitializeComponent();
            StartSize = new Size(600, 450);
            DataContext = new Clon(this);
        }
    }
}
