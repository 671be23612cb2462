using DevExpress.Xpf.Bars;

namespace DorsaVel
{
    public static class ExtensionesDeComando
    {
        /// <summary>
        /// A bar button that runs the command, with its caption and icon.
        /// </summary>
        public static BarButtonItem CrearBarItem(this Comando comando) =>
            new BarButtonItem { Content = comando.Name, Glyph = comando.Icono, Command = comando };
    }
}
