using System.Windows;
using System.Windows.Controls;
using ValmeZo;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Enters a licence key: the licence server checks it and grants the licence, which is then
    /// kept in the configuration.
    /// </summary>
    public class PanelLicencia : PanelBase
    {
        readonly TextBox Key = new TextBox { Margin = new Thickness(3), MinWidth = 300 };
        readonly TextBox Company = new TextBox { Margin = new Thickness(3) };
        readonly TextBox UserName = new TextBox { Margin = new Thickness(3) };
        readonly TextBox Mail = new TextBox { Margin = new Thickness(3) };

        public Licence Licence { get; private set; }

        PanelLicencia() : base(Common.Language.Literals.Licence)
        {
            var licence = LicenceConfiguration.Licence;
            Company.Text = licence?.Company;
            UserName.Text = licence?.Name;
            Mail.Text = licence?.Mail;
            Content = Formulario.Crear((Common.Language.Literals.LicenceKey, Key), (Common.Language.Literals.Organization, Company), (Common.Language.Literals.Contact, UserName), (Common.Language.Literals.Email, Mail));
        }

        public override bool GuardarCambios()
        {
            Licence = LicenceServer.Activate(Key.Text, Company.Text, UserName.Text, Mail.Text);
            if (Licence == null)
            {
                UserInteraction.BoxError(Common.Language.Literals.TheLicenceCouldNotBeActivated);
                return false;
            }
            LicenceConfiguration.Save(Licence);
            return true;
        }

        /// <summary>
        /// The licence granted; null when none was.
        /// </summary>
        public static Licence Abrir()
        {
            var panel = new PanelLicencia();
            return VentanaBase.MostrarVentana(panel) ? panel.Licence : null;
        }
    }
}
