using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// One bar item a command; a null command stands for a separator.
        /// </summary>
        public static IEnumerable<BarItem> CreateBarItems(this IEnumerable<Comando> comandos) =>
            comandos.Select(c => c == null ? new BarItemSeparator() : (BarItem)c.CrearBarItem()).ToList();

        public static PopupMenu CrearPopUpMenu(this IEnumerable<BarItem> items)
        {
            var menu = new PopupMenu();
            foreach (var i in items.EmptyIfNull()) menu.Items.Add(i);
            return menu;
        }

        public static PopupMenu CrearPopUpMenu(this IEnumerable<Comando> comandos) => comandos.CreateBarItems().CrearPopUpMenu();
    }
}
