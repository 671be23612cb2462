using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using DevExpress.Xpf.Bars;

namespace DorsaVel
{
    public static class ExtensionesDeComando
    {
        /// <summary>
        /// A bar button that runs the command, with its caption and icon; a submenu for a command of
        /// subcommands; for a command with a check source, a check item checked while the source's property holds its value. With
        /// BindVisibility the item is shown only while the command can run.
        /// </summary>
        public static BarItem CrearBarItem(this Comando comando)
        {
            BarItem item;
            if (comando.SubComandos != null)
            {
                var subItem = new BarSubItem();
                foreach (var subItemItem in comando.SubComandos.CreateBarItems())
                    subItem.Items.Add(subItemItem);
                item = subItem;
            }
            else if (comando.CheckSource == null)
                item = new BarButtonItem();
            else
            {
                item = new BarCheckItem();
                BindingOperations.SetBinding(item, BarCheckItem.IsCheckedProperty, new Binding(comando.CheckProperty)
                {
                    Source = comando.CheckSource,
                    Converter = Converters.AreEqualConverter.Singleton,
                    ConverterParameter = comando.CheckValue,
                    Mode = BindingMode.OneWay
                });
            }
            item.Content = comando.Name;
            item.Glyph = comando.Icono;
            item.Command = comando;
            if (comando.BindVisibility)
            {
                item.IsVisible = comando.CanExecute(null);
                comando.CanExecuteChanged += (s, e) => item.IsVisible = comando.CanExecute(null);
            }
            return item;
        }

        /// <summary>
        /// The command as an extra button of a message box, which closes the box when asked to.
        /// </summary>
        public static DorsaVelMessageBoxComandInfo ToDorsaVelMessageBoxComandInfo(this Comando comando, bool closeMessageBoxOnExecute = false) =>
            new DorsaVelMessageBoxComandInfo(comando) { CloseMessageBoxOnExecute = closeMessageBoxOnExecute };

        /// <summary>
        /// One bar item a command; a null command stands for a separator, or, with skipNulls (a
        /// list read before its commands are made), for nothing.
        /// </summary>
        public static IEnumerable<BarItem> CreateBarItems(this IEnumerable<Comando> comandos, bool skipNulls = false) =>
            comandos.Where(c => c != null || !skipNulls).Select(c => c == null ? new BarItemSeparator() : c.CrearBarItem()).ToList();

        public static PopupMenu CrearPopUpMenu(this IEnumerable<BarItem> items)
        {
            var menu = new PopupMenu();
            foreach (var i in items.EmptyIfNull()) menu.Items.Add(i);
            return menu;
        }

        public static PopupMenu CrearPopUpMenu(this IEnumerable<Comando> comandos) => comandos.CreateBarItems().CrearPopUpMenu();
    }
}
