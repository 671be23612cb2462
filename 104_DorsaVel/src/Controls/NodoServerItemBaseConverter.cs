using System;
using System.Globalization;
using System.Windows.Data;
using ValmeZo;

namespace DorsaVel.Controls
{
    /// <summary>
    /// Makes the root node of a server's list (for TreeViewExtendido.NodoPadre).
    /// </summary>
    public class NodoServerItemBaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is ServerFileDefinition d ? new NodoServerItemBase(d) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
