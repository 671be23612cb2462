using System.Windows;
using System.Windows.Controls;
using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Registers the user of the product with the licence server.
    /// </summary>
    public class PanelRegistro : PanelBase
    {
        readonly TextBox Company = new TextBox { Margin = new Thickness(3), MinWidth = 300 };
        readonly TextBox UserName = new TextBox { Margin = new Thickness(3) };
        readonly TextBox Mail = new TextBox { Margin = new Thickness(3) };

        PanelRegistro() : base(Common.Language.Literals.Register)
        {
            Content = Formulario.Crear((Common.Language.Literals.Organization, Company), (Common.Language.Literals.Contact, UserName), (Common.Language.Literals.Email, Mail));
        }

        public override bool GuardarCambios()
        {
            if (LicenceServer.Register(Company.Text, UserName.Text, Mail.Text)) return true;
            UserInteraction.BoxError(Common.Language.Literals.TheRegistrationCouldNotBeCompleted);
            return false;
        }

        /// <summary>
        /// Whether the user was registered.
        /// </summary>
        public static bool Abrir() => VentanaBase.MostrarVentana(new PanelRegistro());
    }
}
