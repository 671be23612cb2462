using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Asks the user for a password; an empty one is refused.
    /// </summary>
    public class PanelPasswordField : PanelBase
    {
        protected readonly PasswordBox Campo = new PasswordBox { Margin = new Thickness(3), MinWidth = 200 };

        protected PanelPasswordField(string titulo, string informacion) : base(titulo ?? string.Empty)
        {
            Content = Formulario.Crear((informacion, Campo));
            Loaded += (s, e) => Campo.Focus();
        }

        public override bool GuardarCambios() => Campo.Password.Length > 0 && base.GuardarCambios();

        protected static PanelResult<string> Show(PanelPasswordField panel) =>
            VentanaBase.MostrarVentana(panel) ? new PanelResult<string>(true, panel.Campo.Password) : new PanelResult<string>(false, null);

        public static PanelResult<string> Show(PanelPasswordFieldOptions options) =>
            Show(new PanelPasswordField(options.WindowTitle, options.Information) { StartSize = options.StartSize });
    }
}
