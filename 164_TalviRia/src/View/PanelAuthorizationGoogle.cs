/*
 * Authorization editor for Google-mode bindings. It selects users from the binding configuration's
 * user list, and Show opens it modally and returns the window result.
 */
using ValmeZo;
using Sydadex.Sql;
using DorsaVel.Paneles;
using System.Windows;
using System.Windows.Controls;

namespace TalviRia.View
{
    public class PanelAuthorizationGoogle : PanelAutorizacion
    {
        private readonly BindingConfiguration BindingConfiguration;

        private PanelAuthorizationGoogle(IAuthorization auth, BindingConfiguration binding)
            : base(auth)
        {
            BindingConfiguration = binding;
        }

        protected override void SeleccionarUsuario()
        {
            IUserBase result = PanelBindingConfigurationUserSelection.Show(BindingConfiguration);
            // A null selection leaves UserName unchanged. Otherwise the cloned data context is
            // told that properties may have changed, so bindings pick up the new name.
            if (result != null)
            {
                this.UserName = result.Name;
                ((Clon)DataContext).NotifySomePropertiesMightHaveChanged();
            }
        }

        new public static bool Show(IAuthorization auth, BindingConfiguration binding)
        {
            return VentanaBase.MostrarVentana(new PanelAuthorizationGoogle(auth, binding));
        }
    }
}
