/*
 * Edits an authorization's user name and access type in a panel whose look comes from a
 * ControlTemplate loaded from a resource dictionary in the assembly. Its SelectionCommand calls
 * SeleccionarUsuario, which does nothing here, so subclasses supply the actual user picker. Saving
 * is refused until a user name is set and the access type is something other than None.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DorsaVel.Paneles
{
    public class PanelAutorizacion : PanelBase
    {
        /// <summary>
        /// The property is registered read-only, so only code holding the key can assign the
        /// command: this class and its subclasses, through the protected setter.
        /// </summary>
        private static readonly DependencyPropertyKey SelectionCommandPropertyKey = DependencyProperty.RegisterReadOnly(nameof(SelectionCommand), typeof(ICommand), typeof(PanelAutorizacion), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty SelectionCommandProperty = SelectionCommandPropertyKey.DependencyProperty;
        public ICommand SelectionCommand
        {
            get
            {
                return (ICommand)GetValue(SelectionCommandProperty);
            }
            protected set
            {
                SetValue(SelectionCommandPropertyKey, value);
            }
        }

        private Sql.AccessType _Access;
        [ModelProperty]
        public Sql.AccessType Access
        {
            get
            {
                return _Access;
            }
            set
            {
                _Access = value;
            }
        }

        private string _UserName;
        [ModelProperty]
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                _UserName = value;
            }
        }

        private readonly Sydadex.Sql.IAuthorization Authorization;
        public PanelAutorizacion(Sql.IAuthorization auth) : base(Common.Language.Literals.Authorization)
        {
            this.SelectionCommand = new Comando(a => SeleccionarUsuario());
            this.Authorization = auth;

            // The dictionary is merged into the panel's resources, and its entry keyed template
            // replaces the panel's control template.
            ResourceDictionary res = new ResourceDictionary() { Source = new Uri("pack://application:,,,/DorsaVel;component/Themes/PanelAutorizacionTemplate.xaml") };
            Resources.MergedDictionaries.Add(res);
            this.Template = (ControlTemplate)res["template"];

            this.IsHeightSizable = false;
            this.Padding = new Thickness(10);
            this.StartSize = new Size(395, 160);

            EstablecerViewModel(auth, false);

            AcceptIconVisible = false;
        }

        public override bool GuardarCambios()
        {
            // The user name is checked before the access type, so a panel missing both reports
            // only the missing user.
            if (string.IsNullOrEmpty(UserName))
            {
                ValmeZo.UserInteraction.Box(Common.Language.Literals.YouMustSpecifyUserOrGroup);
                return false;
            }
            else
            {
                if (Access == Sql.AccessType.None)
                {
                    ValmeZo.UserInteraction.Box(Common.Language.Literals.YouMustSelectAnAuthorizationType);
                    return false;
                }
                else
                {
                    return base.GuardarCambios();
                }
            }
        }

        /// <summary>
        /// This method is left empty, so running SelectionCommand on this class changes nothing;
        /// subclasses override it to fill in UserName.
        /// </summary>
        protected virtual void SeleccionarUsuario()
        {
        }
    }
}
