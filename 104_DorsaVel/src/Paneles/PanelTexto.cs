using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// A window that shows a long text (read only) that can be selected and copied.
    /// </summary>
    public class PanelTexto : PanelBase
    {
        public PanelTexto(string text, PanelTextOptions options) : base(options.Title ?? string.Empty)
        {
            Content = new TextBox
            {
                Text = text ?? string.Empty,
                IsReadOnly = true,
                TextWrapping = options.UseTextWrap ? TextWrapping.Wrap : TextWrapping.NoWrap,
                HorizontalScrollBarVisibility = options.ShowHorizontalScrollBar ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                FontFamily = options.Monospaced ? new FontFamily("Consolas, Courier New") : SystemFonts.MessageFontFamily
            };
            StartSize = new Size(700, 500);
            MostrarBtnCancelar = false;
        }

        public static void Show(string text, PanelTextOptions options) => VentanaBase.MostrarVentana(new PanelTexto(text, options));

        /// <summary>
        /// Shows a text; monospaced is for code, logs and stack traces.
        /// </summary>
        public static void Show(string text, bool monospaced) => Show(text, new PanelTextOptions { Monospaced = monospaced });
    }
}
