using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Asks the user for a text (a name).
    /// </summary>
    public class PanelCampoTexto : PanelBase
    {
        readonly TextBox Campo = new TextBox { Margin = new Thickness(3), MinWidth = 300 };

        PanelCampoTexto(string etiqueta, string titulo, string valor) : base(titulo)
        {
            Campo.Text = valor;
            Content = Formulario.Crear((etiqueta, Campo));
            Loaded += (s, e) => { Campo.Focus(); Campo.SelectAll(); };
        }

        /// <summary>
        /// The text entered; null when the user cancels.
        /// </summary>
        public static string PreguntarTexto(string etiqueta, string titulo, string valor = null)
        {
            var panel = new PanelCampoTexto(etiqueta, titulo, valor);
            return VentanaBase.MostrarVentana(panel) ? panel.Campo.Text : null;
        }
    }
}
