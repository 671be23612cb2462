/*
 * A WPF user control for editing an ordered list of authorizations and checking which one applies
 * to a given user. The host supplies the collection and optional commands through dependency
 * properties. The control builds its own commands for modify, delete, move up, move down, select
 * user and check permission. Changing the selection re-evaluates which commands are enabled.
 * Selecting and checking a user use the host's commands when they are set. Otherwise checking
 * falls back to an Active Directory lookup, and selecting opens a picker dialog when
 * UseWithActiveDirectory is on.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel.Controls
{

    public partial class ControlGestionarAutorizaciones : UserControl
    {

        /// <summary>
        /// Holds the host's collection itself, so Remove and Move in this control change the host's
        /// list directly.
        /// </summary>
        public static readonly DependencyProperty AuthorizationsProperty = DependencyProperty.Register("Authorizations", typeof(ObservableCollection<IAuthorization>), typeof(ControlGestionarAutorizaciones));

        /// <summary>
        /// The commands are created before InitializeComponent because the SelectedAuthorization
        /// setter dereferences them, and these plain properties raise no change notification for
        /// later bindings.
        /// </summary>
        public ControlGestionarAutorizaciones()
        {
            // Modify needs a host ModifyAuthCommand as well as a selection, since
            // ModifyAuthorization calls it without a null check.
            ModifyCommand = new Comando(_ => ModifyAuthorization(), _ => SelectedAuthorization != null && ModifyAuthCommand != null);
            DeleteCommand = new Comando(_ => DeleteAuthorization(), _ => SelectedAuthorization != null);
            // For the list [A, B, C], selecting A disables up and selecting C disables down, which
            // keeps the index arithmetic in the move methods inside the list.
            MoveUpCommand = new Comando(_ => MoveUpAuthorization(), _ => SelectedAuthorization != null && SelectedAuthorization != Authorizations.FirstOrDefault());
            MoveDownCommand = new Comando(_ => MoveDownAuthorization(), _ => SelectedAuthorization != null && SelectedAuthorization != Authorizations.LastOrDefault());
            // These two commands are always enabled; their methods check the user name and the
            // host commands themselves.
            CheckUserPermissionCommand = new Comando(_ => CheckUserPermission());
            SelectUserNameCommand = new Comando(_ => SelectUserName());
            InitializeComponent();
        }

        public ObservableCollection<IAuthorization> Authorizations
        {
            get { return (ObservableCollection<IAuthorization>)GetValue(AuthorizationsProperty); }
            set { SetValue(AuthorizationsProperty, value); }
        }

        /// <summary>
        /// Only gates the picker dialog in SelectUserName; CheckUserPermission's Active Directory
        /// fallback does not read it.
        /// </summary>
        public static readonly DependencyProperty UseWithActiveDirectoryProperty = DependencyProperty.Register("UseWithActiveDirectory", typeof(bool), typeof(ControlGestionarAutorizaciones));

        public bool UseWithActiveDirectory
        {
            get { return (bool)GetValue(UseWithActiveDirectoryProperty); }
            set { SetValue(UseWithActiveDirectoryProperty, value); }
        }

        public static readonly DependencyProperty AddAuthCommandProperty = DependencyProperty.Register("AddAuthCommand", typeof(ICommand), typeof(ControlGestionarAutorizaciones));
        public ICommand AddAuthCommand
        {
            get { return (ICommand)GetValue(AddAuthCommandProperty); }
            set { SetValue(AddAuthCommandProperty, value); }
        }

        public static readonly DependencyProperty ModifyAuthCommandProperty = DependencyProperty.Register("ModifyAuthCommand", typeof(ICommand), typeof(ControlGestionarAutorizaciones));
        public ICommand ModifyAuthCommand
        {
            get { return (ICommand)GetValue(ModifyAuthCommandProperty); }
            set { SetValue(ModifyAuthCommandProperty, value); }
        }

        /// <summary>
        /// Optional override for choosing a user; when null, SelectUserName falls back to the
        /// Active Directory dialog.
        /// </summary>
        public static readonly DependencyProperty SelectUserCommandProperty = DependencyProperty.Register("SelectUserCommand", typeof(ICommand), typeof(ControlGestionarAutorizaciones));
        public ICommand SelectUserCommand
        {
            get { return (ICommand)GetValue(SelectUserCommandProperty); }
            set { SetValue(SelectUserCommandProperty, value); }
        }

        /// <summary>
        /// Optional override for computing a user's authorization; when null, CheckUserPermission
        /// resolves it locally.
        /// </summary>
        public static readonly DependencyProperty CheckUserCommandProperty = DependencyProperty.Register("CheckUserCommand", typeof(ICommand), typeof(ControlGestionarAutorizaciones));
        public ICommand CheckUserCommand
        {
            get { return (ICommand)GetValue(CheckUserCommandProperty); }
            set { SetValue(CheckUserCommandProperty, value); }
        }

        public static readonly DependencyProperty CheckUserNameProperty = DependencyProperty.Register("CheckUserName", typeof(string), typeof(ControlGestionarAutorizaciones));

        public string CheckUserName
        {
            get { return (string)GetValue(CheckUserNameProperty); }
            set { SetValue(CheckUserNameProperty, value); }
        }

        /// <summary>
        /// Read-only outside the class because only the private setter holds the key; it stores the
        /// outcome of the last permission check.
        /// </summary>
        public static readonly DependencyPropertyKey CheckedAuthorizationPropertyKey = DependencyProperty.RegisterReadOnly("CheckedAuthorization", typeof(IAuthorization), typeof(ControlGestionarAutorizaciones), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty CheckedAuthorizationProperty = CheckedAuthorizationPropertyKey.DependencyProperty;
        public IAuthorization CheckedAuthorization
        {
            get { return (IAuthorization)GetValue(CheckedAuthorizationProperty); }
            private set { SetValue(CheckedAuthorizationPropertyKey, value); }
        }

        private IAuthorization _SelectedAuthorization;
        /// <summary>
        /// A plain CLR property with no change notification; its setter only refreshes the enabled
        /// state of the modify, delete and move commands.
        /// </summary>
        public IAuthorization SelectedAuthorization
        {
            get { return _SelectedAuthorization; }
            set
            {
                _SelectedAuthorization = value;
                ModifyCommand.RaiseCanExecuteChanged();
                DeleteCommand.RaiseCanExecuteChanged();
                MoveCommandsCanExecute();
            }
        }

        /// <summary>
        /// Also called after every move, because a move can change which item is first or last
        /// while the selection stays the same.
        /// </summary>
        private void MoveCommandsCanExecute()
        {
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();

        }

        private Comando _ModifyCommand;
        public Comando ModifyCommand
        {
            get { return _ModifyCommand; }
            set { _ModifyCommand = value; }
        }

        /// <summary>
        /// The host command edits the selected item, and Items.Refresh redraws the list so that
        /// edit shows up.
        /// </summary>
        private void ModifyAuthorization()
        {
            ModifyAuthCommand.Execute(SelectedAuthorization);
            ListViewPermisos.Items.Refresh();
        }

        /// <summary>
        /// Double-click bypasses ModifyCommand, so it repeats that command's CanExecute guard.
        /// </summary>
        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (SelectedAuthorization != null && ModifyAuthCommand != null)
                ModifyAuthorization();
        }

        private Comando _DeleteCommand;
        public Comando DeleteCommand
        {
            get { return _DeleteCommand; }
            set { _DeleteCommand = value; }
        }

        private void DeleteAuthorization()
        {
            Authorizations.Remove(SelectedAuthorization);

        }

        private Comando _MoveUpCommand;
        public Comando MoveUpCommand
        {
            get { return _MoveUpCommand; }
            set { _MoveUpCommand = value; }
        }

        /// <summary>
        /// With the selection at index 2, Move(2, 1) swaps it with the item above; CanExecute
        /// prevents index 0, so newIndex never becomes -1.
        /// </summary>
        private void MoveUpAuthorization()
        {
            var oldIndex = Authorizations.IndexOf(SelectedAuthorization);
            var newIndex = oldIndex - 1;

            Authorizations.Move(oldIndex, newIndex);
            MoveCommandsCanExecute();

        }

        private Comando _MoveDownCommand;
        public Comando MoveDownCommand
        {
            get { return _MoveDownCommand; }
            set { _MoveDownCommand = value; }
        }

        /// <summary>
        /// In a three-item list with the selection at index 1, Move(1, 2) puts it last; CanExecute
        /// excludes the last item, so newIndex stays in range.
        /// </summary>
        private void MoveDownAuthorization()
        {
            var oldIndex = Authorizations.IndexOf(SelectedAuthorization);
            var newIndex = oldIndex + 1;

            Authorizations.Move(oldIndex, newIndex);
            MoveCommandsCanExecute();

        }

        private Comando _CheckUserPermissionCommand;
        public Comando CheckUserPermissionCommand
        {
            get { return _CheckUserPermissionCommand; }
            set { _CheckUserPermissionCommand = value; }
        }

        /// <summary>
        /// Does nothing while no name is entered. A host command receives a CheckEventArgs and
        /// fills in Result. Otherwise the user's root group is looked up and the effective
        /// authorization is computed over the current list in Windows mode. The permission area is
        /// shown afterwards in either case.
        /// </summary>
        private void CheckUserPermission()
        {

            if (!string.IsNullOrEmpty(CheckUserName))
            {

                if (CheckUserCommand != null)
                {
                    var args = new CheckEventArgs(CheckUserName);
                    CheckUserCommand.Execute(args);

                    CheckedAuthorization = args.Result;

                }
                else
                {

                    var group = ActiveDirectory.GetUserRootGroup(CheckUserName);
                    var user = new AuthenticatedUser(SydadexAuthenticationMode.Windows, CheckUserName, group);
                    CheckedAuthorization = user.AutorizacionEfectiva(Authorizations);

                }


                zonaPermiso.Visibility = Visibility.Visible;

            }
        }

        private Comando _SelectUserNameCommand;
        public Comando SelectUserNameCommand
        {
            get { return _SelectUserNameCommand; }
            set { _SelectUserNameCommand = value; }
        }

        /// <summary>
        /// The host command receives the current name as its parameter, and this branch writes
        /// nothing back. The dialog branch copies the chosen name into CheckUserName only when the
        /// window returns success. If neither condition holds, nothing happens.
        /// </summary>
        private void SelectUserName()
        {
            if (SelectUserCommand != null)
            {
                SelectUserCommand.Execute(CheckUserName);

            }
            else if (UseWithActiveDirectory)
            {
                var ventana = new Paneles.PanelActiveDirectory(null);
                if (Paneles.VentanaBase.MostrarVentana(ventana))
                {
                    CheckUserName = ventana.Name;
                }

            }
        }


        /// <summary>
        /// Carries the name being checked, fixed at construction, to CheckUserCommand and returns
        /// the host's answer through the writable Result.
        /// </summary>
        public class CheckEventArgs
        {
            private string _CheckedName;
            public string CheckedName
            {
                get { return _CheckedName; }
            }

            private IAuthorization _Result;
            public IAuthorization Result
            {
                get { return _Result; }
                set { _Result = value; }
            }

            public CheckEventArgs(string checkedName)
            {
                _CheckedName = checkedName;

            }

        }

    }

}
