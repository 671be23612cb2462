using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using ValmeZo;

namespace DorsaVel.Controls
{
    /// <summary>
    /// The root node of a registered server's folder tree, from the server and the file kinds
    /// shown.
    /// </summary>
    public class ServerAccessiblePathsRootConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(values[0] is RegisteredServer server) || server.Location == null) return null;
            var kinds = values.Length > 1 ? values[1] as IEnumerable<FileExtensions> : null;
            return new NodeDirectoryLocation(server.Location, kinds, p => new NodeServerAccessiblePath(p, server.Location, kinds));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
