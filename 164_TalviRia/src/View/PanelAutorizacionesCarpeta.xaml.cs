/*
 * Code-behind for a panel that edits the authorization list kept in one folder's auth file. Adding
 * or modifying an entry opens a Google editor when the binding uses Google authentication, and an
 * Active Directory editor otherwise. A permission check resolves a user's effective authorization
 * against this list, then against the grandparent folder when the list yields nothing.
 * GuardarCambios writes the list as the file's "Auth" header property, or deletes the file when
 * the list is empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ValmeZo;
using Sydadex.Sql;
using DorsaVel.Paneles;
using DorsaVel;
using Microsoft.VisualBasic;
using static DorsaVel.Controls.ControlGestionarAutorizaciones;
using ValmeZo.Language;
using static MyCommonExtensions;
namespace TalviRia.View
{
    /// <summary>
    /// Lógica de interacción para PanelAutorizacionesCarpeta.xaml
    /// </summary>
    public partial class PanelAutorizacionesCarpeta : PanelBase
    {
        /// <summary>
        /// New entries and the permission fallback both locate their folders through this file's
        /// ParentDirectory.
        /// </summary>
        private readonly IFileLocation _AuthFile;
        public IFileLocation AuthFile
        {
            get
            {
                return this._AuthFile;
            }
        }
        public string DirectoryLocalizator
        {
            get
            {
                return this.AuthFile.ParentDirectory().Localizator;
            }
        }

        private string _CheckUserName;
        public string CheckUserName
        {
            get
            {
                return this._CheckUserName;
            }
            set
            {
                this._CheckUserName = value;
            }
        }

        private ObservableCollection<IAuthorization> _Authorizations;
        public ObservableCollection<IAuthorization> Authorizations
        {
            get
            {
                return this._Authorizations;
            }
            set
            {
                this._Authorizations = value;
            }
        }

        /// <summary>
        /// May be null. Every mode check tests for null first, and null selects the Active
        /// Directory path.
        /// </summary>
        private readonly BindingConfiguration BindingConfiguration;

        private void CheckIfModificado()
        {
        }

        private Comando _AddCommand;
        public Comando AddCommand
        {
            get
            {
                return this._AddCommand;
            }
            set
            {
                this._AddCommand = value;
            }
        }
        /// <summary>
        /// Only an authorization accepted by its editor is appended, wrapped with the binding and
        /// the auth file's folder. If the editor returns false, the list is left unchanged.
        /// </summary>
        private void AddAuthorization()
        {
            IAuthorization a = new Sql.Authorization();
            if (this.EditAuthorization(a))
            {
                this.Authorizations.Add(new AuthorizationVM(a,BindingConfiguration, AuthFile.ParentDirectory()));
            }
        }

        private Comando _ModifyCommand;
        public Comando ModifyCommand
        {
            get
            {
                return this._ModifyCommand;
            }
            set
            {
                this._ModifyCommand = value;
            }
        }
        /// <summary>
        /// The entry is edited in place, so the list itself is not touched here.
        /// </summary>
        private void ModifyAuthorization(IAuthorization auth)
        {
            if (this.EditAuthorization(auth))
            {
                this.CheckIfModificado();
            }
        }

        private bool EditAuthorization(IAuthorization auth)
        {
            bool resultado;
            if (BindingConfiguration is object && BindingConfiguration.AuthenticationMode == SydadexAuthenticationMode.Google)
            {
                resultado = PanelAuthorizationGoogle.Show(auth, BindingConfiguration);
            }
            else
            {
                resultado = VentanaBase.MostrarVentana(new PanelAutorizacionDesdeActiveDirectory(auth));
            }
            return resultado;
        }

        private Comando _CheckUserPermissionCommand;
        public Comando CheckUserPermissionCommand
        {
            get
            {
                return this._CheckUserPermissionCommand;
            }
            set
            {
                this._CheckUserPermissionCommand = value;
            }
        }

        private void CheckUserPermission(CheckEventArgs checkEvent)
        {
            ActiveDirectoryGroup root = null;
            // In Google mode the root group comes from the binding's Users, cast to
            // ActiveDirectoryGroup. Otherwise it is the current user's Active Directory root.
            if (BindingConfiguration is object && BindingConfiguration.AuthenticationMode == SydadexAuthenticationMode.Google)
            {
                root = (ActiveDirectoryGroup)BindingConfiguration.Properties.Users;
            }
            else
            {
                root = ActiveDirectory.CurrentUserRootGroup;
            }
            // The checked user is built in Windows mode regardless of the binding's mode.
            AuthenticatedUser user = new AuthenticatedUser(SydadexAuthenticationMode.Windows, checkEvent.CheckedName, root);
            checkEvent.Result = user.AutorizacionEfectiva(Authorizations);
            // Null means this list grants the user nothing, so the lookup falls back to the
            // grandparent. For an auth file at /a/b/f, its folder is /a/b and the fallback checks
            // /a.
            if (checkEvent.Result is null)
            {
                IDirectoryLocation grandpa = AuthFile.ParentDirectory().ParentDirectory();
                checkEvent.Result = user.AutorizacionEfectiva(grandpa);
            }
        }

        private Comando _SelectUserCommand;
        public Comando SelectUserCommand
        {
            get
            {
                return this._SelectUserCommand;
            }
            set
            {
                this._SelectUserCommand = value;
            }
        }
        private void SelectUser(string currentUser)
        {
            // CheckUserName keeps its old value when selection is cancelled, but the data context
            // is notified in either case.
            if (BindingConfiguration is object && BindingConfiguration.AuthenticationMode == SydadexAuthenticationMode.Google)
            {
                IUserBase user = PanelBindingConfigurationUserSelection.Show(BindingConfiguration);
                if (user is object)
                {
                    this.CheckUserName = user.Name;
                }
            }
            else
            {
                PanelActiveDirectory modal = new PanelActiveDirectory(null);
                if (VentanaBase.MostrarVentana(modal))
                {
                    this.CheckUserName = modal.Name;
                }
            }
            ((Clon)this.DataContext).NotifySomePropertiesMightHaveChanged();
        }

        /// <summary>
        /// Always returns true. An empty list removes any existing auth file instead of writing an
        /// empty one.
        /// </summary>
        public override bool GuardarCambios()
        {
            //Se supone que solo se llegara a guardar si hay cambios
            if (this.Authorizations.Count > 0)
            {
                this.AuthFile.CreateIfNotExists();
                this.AuthFile.WriteHeaderProperty<IEnumerable<IAuthorization>>("Auth", this.Authorizations);
            }
            else
            {
                if (this.AuthFile.Exists())
                {
                    this.AuthFile.Delete();
                }
            }
            return true;
        }
    }
}
